/*
 * Saves a SYSTEMSETTING as a JSON string in the one row with id 1 and rebuilds it from that JSON
 * on read, using Json.NET in both directions.
 */
using Entity;
using Newtonsoft.Json;

namespace DataBase
{
    /// <summary>
    /// One row: the settings screen's SYSTEMSETTING, kept as JSON.
    /// </summary>
    public class SystemConfiguration : DataBaseBase
    {
        private const string tableName = "SystemConfiguration";

        static SystemConfiguration()
        {
            SQLiteHelper.InitTable(dataBasePath, tableName, "CREATE TABLE " + tableName + "([id] INTEGER PRIMARY KEY NOT NULL,[setting] TEXT)");
        }

        public void ReplaceSystemConfiguration(SYSTEMSETTING setting)
        {
            Execute("ReplaceSystemConfiguration", cmd =>
            {
                cmd.CommandText = "INSERT OR REPLACE INTO " + tableName + "(id,setting) VALUES(1,@setting)";
                // A null setting serializes to the text null, which reads back as a null
                // SYSTEMSETTING.
                cmd.Parameters.AddWithValue("@setting", JsonConvert.SerializeObject(setting));
                cmd.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Null when nothing is stored yet.
        /// </summary>
        public SYSTEMSETTING GetSystemConfiguration()
        {
            SYSTEMSETTING setting = null;
            Execute("GetSystemConfiguration", cmd =>
            {
                cmd.CommandText = "SELECT setting FROM " + tableName + " WHERE id=1";
                // A missing row or a NULL column fails the pattern and leaves null. JSON that does
                // not parse throws here, Execute logs it, and null is returned in that case too.
                if (cmd.ExecuteScalar() is string json)
                {
                    setting = JsonConvert.DeserializeObject<SYSTEMSETTING>(json);
                }
            });
            return setting;
        }
    }
}
