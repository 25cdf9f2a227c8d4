using Common;
using Entity;
using System;
using System.Diagnostics;
using System.IO;

namespace View.Login
{
    /// <summary>
    /// Starts the updater that App copies into the roaming AutoUpdate folder, for the update a 3999
    /// message offers.
    /// </summary>
    public static class AppUpdateStarter
    {
        /// <summary>
        /// AppUpdate's one argument: seven comma-separated fields in the order its App reads them —
        /// program folder, program file, download address, file MD5, update image folder, full
        /// installer address (no source in the code, so empty) and language ("0" cn, "1" en).
        /// </summary>
        public static string Argument(RECEIVE3999 r3999)
        {
            return string.Join(",", AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Environment.ProcessPath),
                r3999.FileUri, r3999.FileMD5, AppDataPathHelper.Instance.AppUpdateImage, "", Host.language);
        }

        public static void Start(RECEIVE3999 r3999)
        {
            Process.Start(AppDataPathHelper.Instance.UpdateApp, "\"" + Argument(r3999) + "\"");
        }
    }
}
