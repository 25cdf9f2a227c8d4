/*
 * Stores pairs of an original MD5 and a transcoded MD5 in one table of the shared transcode
 * database, looked up by the original value. The base static constructor runs first, so the
 * database file exists before the table is created when missing. Each method opens and disposes
 * its own connection, binds values as parameters, turns null arguments into empty strings, and
 * logs failures instead of throwing.
 */
using DrareRa.Helper;
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;

namespace DrareRa.DataBase
{
    public class VideoTransCodeMD5:VideoTransCodeBase
    {
		private static string tableName = "VideoTransCodeMD5";

		private static string createTableSql;

		static VideoTransCodeMD5()
		{
			// CHAR(32) matches the 32 hex characters of an MD5 string.
			createTableSql = string.Format(@"CREATE TABLE {0}([id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
[originalmd5] CHAR(32),[transcodemd5] CHAR(32))", tableName);
            SQLiteHelper.InitTable(dataBasePath, tableName, createTableSql);
        }

        public static void InsertTranscodeMD5(string originalmd5, string transcodemd5)
        {
            try
            {
                using (var cnn = SQLiteHelper.GetConnencotion(dataBasePath))
                {
                    cnn.Open();
                    System.Data.Common.DbCommand cmd = cnn.CreateCommand();

                    // Passing NULL to the autoincrement primary key makes SQLite assign the next
                    // id. Nothing prevents a second row with the same original MD5.
                    cmd.CommandText = string.Format(@"INSERT INTO {0}(id,originalmd5,transcodemd5) VALUES(NULL,@originalmd5,@transcodemd5)", tableName);
                    AddParameter(cmd, "@originalmd5", originalmd5 ?? "");
                    AddParameter(cmd, "@transcodemd5", transcodemd5 ?? "");
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(nameof(InsertTranscodeMD5), ex);
            }
        }

        public static void DeleteTranscodeMD5(string originalmd5)
        {
            try
            {
                using (var cnn = SQLiteHelper.GetConnencotion(dataBasePath))
                {
                    cnn.Open();
                    System.Data.Common.DbCommand cmd = cnn.CreateCommand();

                    // Deletes every row with that original MD5, including duplicates left by
                    // repeated inserts.
                    cmd.CommandText = string.Format(@"DELETE FROM {0} WHERE originalmd5=@originalmd5", tableName);
                    AddParameter(cmd, "@originalmd5", originalmd5 ?? "");
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(nameof(DeleteTranscodeMD5), ex);
            }
        }

        public static string GetTranscodeMD5(string originalMD5)
        {
            try
            {
                using (var cnn = SQLiteHelper.GetConnencotion(dataBasePath))
                {
                    cnn.Open();
                    System.Data.Common.DbCommand cmd = cnn.CreateCommand();
                    // SQLite column names are case-insensitive, so originalMD5 matches the
                    // originalmd5 column. ExecuteScalar returns only the first matching row, and
                    // with no ORDER BY, which duplicate that is is not fixed.
                    cmd.CommandText = string.Format(@"select transcodemd5 from {0} where originalMD5=@originalMD5", tableName);
                    AddParameter(cmd, "@originalMD5", originalMD5 ?? "");
                    var result = cmd.ExecuteScalar();
                    if (result != null)
                        return result.ToString();
                }
                // A missing row and a failed query both return null, so callers cannot tell the
                // two cases apart.
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(nameof(GetTranscodeMD5), ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the parameter through the command's own factory, so this helper works with the
        /// base DbCommand type.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            cmd.Parameters.Add(parameter);
        }
    }
}
