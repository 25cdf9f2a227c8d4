using Common;
using System;
using System.Data.SQLite;
using System.IO;

namespace DataBase
{
    /// <summary>
    /// Like CyroTro's VideoTransCodeBase: the 2D client's tables share one file in
    /// AppDataPathHelper's Data folder, created on first use of any table.
    /// </summary>
    public class DataBaseBase
    {
        protected static string dataBasePath;

        static DataBaseBase()
        {
            dataBasePath = Path.Combine(AppDataPathHelper.Instance.Data, "CloudBuilding.db");
            SQLiteHelper.InitDataBase(dataBasePath);
        }

        /// <summary>
        /// Runs one command on an open connection. Failures are logged, not thrown: false.
        /// </summary>
        protected static bool Execute(string name, Action<SQLiteCommand> action)
        {
            try
            {
                using (var sQLiteConnection = SQLiteHelper.GetConnencotion(dataBasePath))
                {
                    sQLiteConnection.Open();
                    action(sQLiteConnection.CreateCommand());
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(name, ex);
                return false;
            }
        }
    }
}
