/*
 * Process-wide static values. LogHelper sends account with every remote error report.
 */
namespace DrareRa.Helper
{
    /// <summary>
    /// 存储全局数据
    /// </summary>
    public class Host
    {
        public static bool showFileSelect = false;
        public static string account = "";
        public static string language = "";
    }
}
