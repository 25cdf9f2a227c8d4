/*
 * Shows a single avatar viewer window bound to a contact, through one shared helper created on
 * first use. Callers pass the contact to SetParameters and then call ShowMainWindow, which builds
 * the window the first time with that contact as its data context. Later calls restore and
 * activate the same window.
 */
using System.Windows;

namespace View.AddressBook
{
    public class AvatarViewerHelper:NavigateBase<AvatarViewerWindow>
    {
        private static object _lock = new object();
        private static AvatarViewerHelper instance = null;
        private Entity.ContactInfo ci = null;
        public static AvatarViewerHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the helper while this one waited.
                        if (instance == null)
                        {
                            instance = new AvatarViewerHelper();
                        }
                    }
                }
                return instance;
            }
        }




        #region 重写基类
        public override void ShowMainWindow(Window owner = null)
        {
            if (mainWindow == null)
            {
                this.mainWindow = new AvatarViewerWindow();
                // The contact is bound only when the window is first created, so a later
                // SetParameters call does not change an open window's data context.
                this.mainWindow.DataContext = ci;
                if (owner != null)
                {
                    this.mainWindow.Owner = owner;
                }
                else
                {
                    this.mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                this.mainWindow.Show();
            }
            if (mainWindow.IsVisible)
            {
                if (mainWindow.WindowState == WindowState.Minimized)
                {
                    mainWindow.WindowState = WindowState.Normal;
                }
                mainWindow.Activate();
            }
            else
            {
                // A hidden window is made visible again before it is restored and activated.
                mainWindow.Visibility = Visibility.Visible;
                if (mainWindow.WindowState == WindowState.Minimized)
                    mainWindow.WindowState = WindowState.Normal;
                mainWindow.Activate();
            }
        }
        #endregion

        public void SetParameters(Entity.ContactInfo contactInfo)
        {
            this.ci = contactInfo;
        }
    }
}
