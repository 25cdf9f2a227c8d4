/*
 * Creates a password-protected SQLite database file once, adds a table to it only when that table
 * is missing, and hands out connections that carry the same password. InitDataBase has to run
 * before InitTable or any use of GetConnencotion, because those connections set FailIfMissing and
 * cannot open an absent file. All three methods rely on the one password constant.
 */
using DrareRa.Helper;
using System;
using System.Data.SQLite;
using System.IO;

namespace DrareRa.DataBase
{
    public class SQLiteHelper
    {
        /// <summary>
        /// Used both when the file is first created and on every connection, so it must keep
        /// matching the password the existing file was created with.
        /// </summary>
        private const string dataBasePassword = "DATABASE_PASSWORD_PLACEHOLDER";
        public static void InitDataBase(string tableBasePath)
        {
            // An existing file is left untouched, so the password is only applied to a newly
            // created file.
            if (File.Exists(tableBasePath))
                return;

            SQLiteConnection.CreateFile(tableBasePath);

            using (var cnn = new SQLiteConnection())
            {
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
                builder.DataSource = tableBasePath;
                cnn.ConnectionString = builder.ToString();
                cnn.Open();

                // The new empty file is opened without a password and then given one, so every
                // later connection has to supply it.
                cnn.ChangePassword(dataBasePassword);
            }
        }

        public static void InitTable(string tableBasePath, string tableName, string createTableSql)
        {
            using (var cnn = GetConnencotion(tableBasePath))
            {
                cnn.Open();
                // sqlite_master holds the schema, so a count of zero means no table by that name
                // exists yet.
                string sql = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' and name=@name";
                SQLiteCommand cmd = cnn.CreateCommand();
                cmd.CommandText = sql;
                cmd.Parameters.AddWithValue("@name", tableName ?? "");
                int count = Convert.ToInt32(cmd.ExecuteScalar());
                if (count == 0)
                {
                    // The command is reused, so the @name binding is dropped before the caller's
                    // create statement runs.
                    cmd.Parameters.Clear();
                    cmd.CommandText = createTableSql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static SQLiteConnection GetConnencotion(string tableBasePath)
        {
            // Returns an unopened connection that callers open and dispose. With FailIfMissing,
            // Open throws rather than creating a new file without the password.
            return new SQLiteConnection(
                new SQLiteConnectionStringBuilder()
                {
                    DataSource = tableBasePath,
                    Password = dataBasePassword,
                    Pooling = true,
                    FailIfMissing = true
                }.ConnectionString);
        }
    }
}
