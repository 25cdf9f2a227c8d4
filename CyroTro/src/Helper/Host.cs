/*
 * Process-wide static values: a file-select flag, the account name and the language.
 */
namespace CyroTro.Helper
{
    public class Host
    {
        public static bool showFileSelect=false;
        public static string account = "";
        public static string language = "";
    }
}
