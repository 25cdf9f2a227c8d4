using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Process-wide static state with no locking. GetDrivers fills drivers, LogHelper reads account
    /// for remote logs, and the contact versions start at -1. Every part of the client reads and
    /// writes the same fields, so values persist for the life of the process.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// 显示文件选择界面 视频会议穿透
        /// </summary>
        public static bool showFileSelect = false;

        /// <summary>
        /// 远程同事账号
        /// </summary>
        public static string account = "";

        /// <summary>
        /// 驱动程序
        /// DeviceName
        /// List<string>{DriverProviderName+DriverName+DriverVersion}
        /// </summary>
        public static Dictionary<string, List<string>> drivers = new Dictionary<string, List<string>>();

        /// <summary>
        /// 物理内存
        /// </summary>
        public static string phisicalMemory = "";

        /// <summary>
        /// 计算机版本
        /// </summary>
        public static string computerVersion = "";

        /// <summary>
        /// 显卡
        /// </summary>
        public static string videoController = "";

        /// <summary>
        /// 操作系统
        /// </summary>
        public static string windowsVersion = "";

        /// <summary>
        /// 声卡
        /// </summary>
        public static string soundDevice = "";

        /// <summary>
        /// 视频通讯主窗口句柄
        /// </summary>
        public static string tdMainWindowHandler = "";

        /// <summary>
        /// 3d程序进程名
        /// </summary>
        public static string threeD = "CyroTro";

        /// <summary>
        /// 是否更新了本地通讯录
        /// </summary>
        public static bool updateLocalContacts = false;

        /// <summary>
        /// 本地通讯录版本
        /// </summary>
        public static int localContactsVersion = -1;

        /// <summary>
        /// 服务器通讯录版本
        /// </summary>
        public static int serverContactsVersion = -1;

        /// <summary>
        /// 客户端语言版本
        /// </summary>
        public static string language = "";
    }
}
