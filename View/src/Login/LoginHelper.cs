/*
 * Keeps one lazily created LoginHelper built on NavigateBase<LoginWindow>. Tray icon requests are
 * forwarded to the inherited mainWindow.
 */
namespace View.Login
{
    /// <summary>
    /// 登录窗口帮助类
    /// 1、通过该类维护登录窗的生命周期
    /// 2、通过该类管理登录窗的切换
    /// </summary>
    public class LoginHelper : NavigateBase<LoginWindow>
    {
        /// <summary>
        /// The lock object guards the first creation of the instance.
        /// </summary>
        private static object _lock = new object();
        private static LoginHelper instance = null;
        public static LoginHelper Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that waited on the lock from creating a second instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new LoginHelper();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// 停止托盘图标闪烁
        /// </summary>
        public void StopNotifyIcon()
        {
            // This forwards to mainWindow, so it throws if mainWindow is still null when called.
            mainWindow.StopNotifyIcon();
        }
        /// <summary>
        /// 关闭通知托盘图标显示
        /// </summary>
        public void CloseNotifyIcon()
        {
            mainWindow.CloseNotifyIcon();
        }
    }
}
