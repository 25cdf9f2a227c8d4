/*
 * Creates, checks and opens password-protected SQLite database files. InitDataBase must run before
 * GetConnection on a new path, because GetConnection will not open a file that does not exist yet.
 * InitTable then uses GetConnection to add a table only when sqlite_master has no entry for it.
 * Every connection uses the one password constant.
 */
using System.Data.SQLite;
using System.IO;

namespace CyroTro.DataBase
{
    public class SQLiteHelper
    {
        /// <summary>
        /// ChangePassword sets this value when the file is created, and every open supplies it, so
        /// both uses must stay the same.
        /// </summary>
        private const string dataBasePassword = "YOUR_DATABASE_PASSWORD";
        public static void InitDataBase(string tableBasePath)
        {
            // An existing file is left as it is, so repeat calls never reset its password or data.
            if (!File.Exists(tableBasePath))
            {
                SQLiteConnection.CreateFile(tableBasePath);
                using (var sQLiteConnection = new SQLiteConnection())
                {
                    var connectionString = new SQLiteConnectionStringBuilder();
                    connectionString.DataSource = tableBasePath;
                    sQLiteConnection.ConnectionString = connectionString.ToString();
                    // Opened without a password on the fresh empty file, so ChangePassword can
                    // then set one.
                    sQLiteConnection.Open();
                    sQLiteConnection.ChangePassword(dataBasePassword);
                }
            }

        }

        /// <summary>
        /// 初始化表，如果表不存在就创建
        /// </summary>
        /// <param name="tableBasePath"></param>
        /// <param name="tableName"></param>
        /// <param name="createTableSql"></param>
        public static void InitTable(string tableBasePath,string tableName,string createTableSql)
        {
            using (var sQLiteConnection = GetConnection(tableBasePath))
            {
                sQLiteConnection.Open();
                string cmdText = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' and name=@tableName";
                //sqlite中如何判断特定表是否存在
                SQLiteCommand cmd = sQLiteConnection.CreateCommand();
                cmd.CommandText = cmdText;
                cmd.Parameters.AddWithValue("@tableName", tableName);
                // ExecuteScalar returns the count as an object, which is parsed from its text; 0
                // means no table by that name.
                int count = int.Parse(cmd.ExecuteScalar().ToString());
                if (count == 0)
                {
                    //此时表不存在需要创建
                    cmd.CommandText = createTableSql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns an unopened connection that the caller must open and dispose. FailIfMissing
        /// makes Open throw rather than create an empty file.
        /// </summary>
        public static SQLiteConnection GetConnection(string tableBasePath)
        {
            SQLiteConnectionStringBuilder connectionString = new SQLiteConnectionStringBuilder()
            {
                DataSource = tableBasePath,//数据库路径
                Password = dataBasePassword,//密码(当前只有一套数据库则写死)
                Pooling = true,
                FailIfMissing = true,
            };
            SQLiteConnection sQLiteConnection = new SQLiteConnection(connectionString.ConnectionString);
            return sQLiteConnection;
        }
    }
}
