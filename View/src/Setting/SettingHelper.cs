/*
 * Lazily created singleton that drives the settings window on top of NavigateBase. Instance uses
 * double-checked locking on a static lock object, so only one helper is made even under concurrent
 * first calls. ShowMainWindow creates the window on first use. On every call it then makes the
 * window visible, restores it if minimized and activates it.
 */
namespace View.Setting
{
    using DataCache;
    using System.Windows;

    public class SettingHelper : NavigateBase<SettingWindow>
    {
        private static SettingHelper instance;

        /// <summary>
        /// The new modifier hides the base Instance, so callers must use SettingHelper.Instance to
        /// get this subclass.
        /// </summary>
        public static new SettingHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new SettingHelper();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 显示设置主界面
        /// </summary>
        /// <param name="owner"></param>
        public override void ShowMainWindow(Window owner = null)
        {
            if (mainWindow == null)
            {
                // Creation happens only while the base field is null. With an owner the window is
                // tied to it, otherwise it is centered on screen. SetFirst selects the basic info
                // menu after Show.
                mainWindow = new SettingWindow();
                if (owner != null)
                {
                    mainWindow.Owner = owner;
                }
                else
                {
                    mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                mainWindow.Show();
                mainWindow.SetFirst();
            }

            if (!mainWindow.IsVisible)
            {
                mainWindow.Visibility = Visibility.Visible;
            }

            if (mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }
            mainWindow.Activate();
        }

        public SettingHelper() : base()
        {

        }

        /// <summary>
        /// As a static initializer, the lock object exists before Instance first locks on it.
        /// </summary>
        private static object _lock = new object();
    }
}
