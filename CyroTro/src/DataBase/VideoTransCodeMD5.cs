/*
 * Stores pairs of MD5 strings in one SQLite table: an original and its transcoded counterpart. The
 * static constructor reads the inherited dataBasePath, which first runs the base constructor that
 * creates the file. It then makes sure the table exists. Each public method opens its own pooled
 * connection, runs one parameterized statement, and logs failures rather than throwing them.
 */
using CyroTro.Helper;
using System;
using System.Data.SQLite;

namespace CyroTro.DataBase
{
    public class VideoTransCodeMD5 : VideoTransCodeBase
    {
        private static string tableName;
        private static string createTableSql;

        static VideoTransCodeMD5()
        {
            tableName = "VideoTransCodeMD5";
            // InitTable runs this only when the table is absent, so an existing table keeps its
            // old schema even if this text changes.
            createTableSql = "CREATE TABLE " + tableName + "(" +
                        "[id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                        "[originalmd5] CHAR(32)," +
                        "[transcodemd5] CHAR(32)" +
                        ")";
            SQLiteHelper.InitTable(dataBasePath, tableName, createTableSql);
        }

        public static void InsertTranscodeMD5(string originalmd5, string transcodemd5)
        {
            try
            {
                using (var sQLiteConnection = SQLiteHelper.GetConnection(dataBasePath))
                {
                    sQLiteConnection.Open();
                    SQLiteCommand cmd = sQLiteConnection.CreateCommand();
                    // Passing NULL for id lets AUTOINCREMENT assign the next key. Nothing makes
                    // originalmd5 unique, so inserting the same original twice stores two rows.
                    cmd.CommandText = "INSERT INTO " + tableName + "(id,originalmd5,transcodemd5) VALUES(NULL,@originalmd5,@transcodemd5)";
                    cmd.Parameters.AddWithValue("@originalmd5", originalmd5);
                    cmd.Parameters.AddWithValue("@transcodemd5", transcodemd5);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("InsertTranscodeMD5", ex);
            }
        }

        public static void DeleteTranscodeMD5(string originalmd5)
        {
            try
            {
                using (var sQLiteConnection = SQLiteHelper.GetConnection(dataBasePath))
                {
                    sQLiteConnection.Open();
                    SQLiteCommand cmd = sQLiteConnection.CreateCommand();
                    // Removes every row with this original MD5, duplicates included.
                    cmd.CommandText = "DELETE FROM " + tableName + " WHERE originalmd5=@originalmd5";
                    cmd.Parameters.AddWithValue("@originalmd5", originalmd5);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("DeleteTranscodeMD5", ex);
            }
        }

        public static string GetTranscodeMD5(string originalMD5)
        {
            try
            {
                using (var sQLiteConnection = SQLiteHelper.GetConnection(dataBasePath))
                {
                    sQLiteConnection.Open();
                    SQLiteCommand cmd = sQLiteConnection.CreateCommand();
                    // SQLite column names are case-insensitive, so originalMD5 matches the
                    // originalmd5 column. With duplicates, ExecuteScalar yields the value from the
                    // first returned row.
                    cmd.CommandText = "select transcodemd5 from "+tableName+" where originalMD5=@originalMD5";
                    cmd.Parameters.AddWithValue("@originalMD5", originalMD5);
                    object transcodeMD5 = cmd.ExecuteScalar();
                    // When no row matches, ExecuteScalar gives null, and the method falls through
                    // to return null.
                    if (transcodeMD5 != null)
                    {
                        return transcodeMD5.ToString();
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("GetTranscodeMD5", ex);
                // A failed lookup and an absent entry both return null, so callers cannot tell
                // them apart.
                return null;
            }
        }

    }
}
