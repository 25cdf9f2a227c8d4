using System.Data.SQLite;
using System.IO;

namespace DataBase
{
    /// <summary>
    /// The shape of CyroTro's SQLiteHelper, without its password: the served SQLite provider has
    /// no encryption and the 2D callers ask for none.
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// Acts only when the file is absent.
        /// </summary>
        public static void InitDataBase(string tableBasePath)
        {
            if (!File.Exists(tableBasePath))
            {
                SQLiteConnection.CreateFile(tableBasePath);
            }
        }

        /// <summary>
        /// 初始化表，如果表不存在就创建
        /// </summary>
        public static void InitTable(string tableBasePath, string tableName, string createTableSql)
        {
            using (var sQLiteConnection = GetConnencotion(tableBasePath))
            {
                sQLiteConnection.Open();
                SQLiteCommand cmd = sQLiteConnection.CreateCommand();
                cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type='table' and name=@tableName";
                cmd.Parameters.AddWithValue("@tableName", tableName);
                if (int.Parse(cmd.ExecuteScalar().ToString()) == 0)
                {
                    cmd.CommandText = createTableSql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The caller opens and disposes the connection. FailIfMissing: InitDataBase runs first.
        /// </summary>
        public static SQLiteConnection GetConnencotion(string tableBasePath)
        {
            SQLiteConnectionStringBuilder connectionString = new SQLiteConnectionStringBuilder()
            {
                DataSource = tableBasePath,
                Pooling = true,
                FailIfMissing = true,
            };
            return new SQLiteConnection(connectionString.ConnectionString);
        }
    }
}
