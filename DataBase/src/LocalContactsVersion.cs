/*
 * Keeps one integer version as the row with id 1, written by ReplaceLocalContactsVersion and read
 * by GetLocalContactsVersion.
 */
namespace DataBase
{
    /// <summary>
    /// One row: the server's address-book version that LocalContacts holds.
    /// </summary>
    public class LocalContactsVersion : DataBaseBase
    {
        private const string tableName = "LocalContactsVersion";

        static LocalContactsVersion()
        {
            SQLiteHelper.InitTable(dataBasePath, tableName, "CREATE TABLE " + tableName + "([id] INTEGER PRIMARY KEY NOT NULL,[version] INTEGER)");
        }

        public void ReplaceLocalContactsVersion(int version)
        {
            Execute("ReplaceLocalContactsVersion", cmd =>
            {
                cmd.CommandText = "INSERT OR REPLACE INTO " + tableName + "(id,version) VALUES(1,@version)";
                cmd.Parameters.AddWithValue("@version", version);
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// -1 (Host.localContactsVersion's unset value) when nothing is stored.
        /// </summary>
        public int GetLocalContactsVersion()
        {
            // The value stays -1 both when there is no row and when Execute catches a failure, so
            // callers cannot tell the two cases apart.
            int version = -1;
            Execute("GetLocalContactsVersion", cmd =>
            {
                cmd.CommandText = "SELECT version FROM " + tableName + " WHERE id=1";
                object o = cmd.ExecuteScalar();
                // Only the missing row is checked here. A NULL version arrives as DBNull,
                // Convert.ToInt32 throws, and Execute logs it, which leaves -1.
                if (o != null)
                {
                    version = System.Convert.ToInt32(o);
                }
            });
            return version;
        }
    }
}
