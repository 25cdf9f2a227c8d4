/*
 * Keeps one lazily created helper that opens, restores and focuses the single meeting room entry
 * window. ShowMainWindow reuses the inherited mainWindow field, so a repeated call brings the
 * existing window forward instead of creating another.
 */
namespace View.OfficeArea
{
    public class ApplyEnterMeetingRoomHelper : NavigateBase<ApplyEnterMeetingRoomWindow>
    {
        private static ApplyEnterMeetingRoomHelper instance;
        public static ApplyEnterMeetingRoomHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        // The check is repeated under the lock so that two threads racing past the
                        // first null test create only one instance.
                        if (instance == null)
                        {
                            instance = new ApplyEnterMeetingRoomHelper();
                        }
                    }
                }
                return instance;
            }
        }
        private static object _lock = new object();
        public override void ShowMainWindow(System.Windows.Window owner = null)
        {
            if (mainWindow == null)
            {
                mainWindow = new ApplyEnterMeetingRoomWindow();
                if (owner != null)
                {
                    mainWindow.Owner = owner;
                }
                mainWindow.Show();
            }

            // An existing window may be hidden or minimized, so it is shown and restored before it
            // is activated.
            if (mainWindow.IsVisible == false)
            {
                mainWindow.Visibility = System.Windows.Visibility.Visible;
            }

            if (mainWindow.WindowState == System.Windows.WindowState.Minimized)
            {
                mainWindow.WindowState = System.Windows.WindowState.Normal;
            }

            mainWindow.Activate();
        }
    }
}
