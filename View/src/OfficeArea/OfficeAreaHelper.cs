/*
 * Provides one shared helper that shows the office area window and, on entering an office, hides
 * it and sends two pipe commands. ShowMainWindow builds the window only while the cached
 * mainWindow is null. The window is owned either by the WPF window passed in or by a native handle
 * taken from Common.Host. Every call then un-hides, restores and activates it. EnterOffice relies
 * on the inherited HideMainWindow before messaging the other process.
 */
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using View.Pipe;

namespace View.OfficeArea
{
    public class OfficeAreaHelper : NavigateBase<OfficeAreaWindow>
    {
        private static object _lock = new object();

        private static OfficeAreaHelper instance;
        public static OfficeAreaHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new OfficeAreaHelper();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Enters an office: the picker is hidden before the other process is asked to restore the
        /// main window and release the area.
        /// </summary>
        public void EnterOffice(string areaId)
        {
            HideMainWindow();

            #region 发送Pipe

            PipeHelper.Instance.SendPipeContent((int)PipeCommand.RestoreMainWindow, "");


            // The payload serializes to an object like {"id":"<areaId>","flag":"free"};
            // OfficeAreaWindow sends the same shape with an empty flag for locked rooms.
            JObject js = new JObject();
            js.Add("id", areaId);
            js.Add("flag", "free");
            string data = JsonConvert.SerializeObject(js);
            PipeHelper.Instance.SendPipeContent((int)PipeCommand.SetOfficeAreaLock, data);
            #endregion
        }

        public override void ShowMainWindow(Window owner = null)
        {
            // Creation happens only while the cached mainWindow is null; later calls reuse that
            // instance and skip the owner setup.
            if (mainWindow == null)
            {
                mainWindow = new OfficeAreaWindow();

                if (owner != null)
                {
                    mainWindow.Owner = owner;
                }
                else
                {
                    // With no WPF owner, the owner is set on the native window instead, using
                    // Common.Host.tdMainWindowHandler converted through Convert.ToInt32 into an
                    // IntPtr, and the window is centred on screen.
                    var wih = new System.Windows.Interop.WindowInteropHelper(mainWindow);
                    wih.Owner = new System.IntPtr(System.Convert.ToInt32(Common.Host.tdMainWindowHandler));
                    mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                mainWindow.Show();
            }

            // These steps run on every call, so an existing window that was hidden or minimized is
            // shown again, restored to Normal and focused.
            if (!mainWindow.IsVisible)
            {
                mainWindow.Visibility = System.Windows.Visibility.Visible;
            }

            if (mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }

            mainWindow.Activate();
        }
    }
}
