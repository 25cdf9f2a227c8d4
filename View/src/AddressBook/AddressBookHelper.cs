/*
 * Keeps one shared navigator for the address book window. Instance builds it lazily.
 * ShowMainWindow creates the window on first use, and on later calls it brings the existing window
 * back into view. OpenChatUC switches that window to its chat panel. The mainWindow field comes
 * from NavigateBase and lasts between calls, so repeated ShowMainWindow calls reuse one window
 * instead of stacking new ones.
 */
using System.Windows;
using System.Windows.Interop;

namespace View.AddressBook
{
    public class AddressBookHelper : NavigateBase<AddressBookWindow>
    {
        private static AddressBookHelper instance;
        private static object _lock = new object();

        public static AddressBookHelper Instance
        {
            get
            {
                // The outer null test skips the lock once the instance exists. The second test
                // inside the lock stops two threads that both saw null from each creating an
                // instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new AddressBookHelper();
                        }
                    }
                }
                return instance;
            }
        }

        public override void ShowMainWindow(Window owner = null)
        {
            if (mainWindow == null)
            {
                mainWindow = new AddressBookWindow();
                if (owner != null)
                {
                    mainWindow.Owner = owner;
                }
                else
                {
                    // With no WPF owner, the native owner is taken from
                    // Common.Host.tdMainWindowHandler, converted through Int32. It is set before
                    // Show so it is in place when the native window is created.
                    WindowInteropHelper iw = new WindowInteropHelper(mainWindow);
                    iw.Owner = new System.IntPtr(System.Convert.ToInt32(Common.Host.tdMainWindowHandler));
                    mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                mainWindow.Show();
            }
            // These steps run for new and reused windows alike, so a hidden or minimized window is
            // made visible, restored to Normal and brought to the front.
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

        public void OpenChatUC()
        {
            // Does nothing until ShowMainWindow has created a window.
            if (mainWindow != null)
            {
                mainWindow.OpenChats();
            }
        }
    }
}
