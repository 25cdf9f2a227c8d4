/*
 * Stores the language choice as the single row with id 1 and reads it back through static methods,
 * so callers need no instance.
 */
namespace DataBase
{
    /// <summary>
    /// One row: the chosen language, "0" Chinese or "1" English.
    /// </summary>
    public class LanguageConfiguration : DataBaseBase
    {
        private const string tableName = "LanguageConfiguration";

        static LanguageConfiguration()
        {
            SQLiteHelper.InitTable(dataBasePath, tableName, "CREATE TABLE " + tableName + "([id] INTEGER PRIMARY KEY NOT NULL,[language] TEXT)");
        }

        /// <summary>
        /// Null when no choice is stored yet (the first start).
        /// </summary>
        public static string GetLanguageConfiguration()
        {
            string language = null;
            Execute("GetLanguageConfiguration", cmd =>
            {
                cmd.CommandText = "SELECT language FROM " + tableName + " WHERE id=1";
                // ExecuteScalar gives null when the row is missing, and as string also turns a
                // NULL column into null; a failed query leaves the initial null in place as well.
                language = cmd.ExecuteScalar() as string;
            });
            return language;
        }

        public static void ReplaceLanguageConfiguration(string language)
        {
            Execute("ReplaceLanguageConfiguration", cmd =>
            {
                // The fixed id 1 makes every save overwrite the one row.
                cmd.CommandText = "INSERT OR REPLACE INTO " + tableName + "(id,language) VALUES(1,@language)";
                cmd.Parameters.AddWithValue("@language", language);
                cmd.ExecuteNonQuery();
            });
        }
    }
}
