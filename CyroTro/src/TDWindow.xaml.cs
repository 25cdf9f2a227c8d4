/*
 * Hosts a 3D view inside a WPF window and connects that window to TDManager, PipeHelper and the
 * saved window bounds. The constructor restores or computes the window bounds and starts the scene
 * thread. Window_Loaded then hands the native handle and the grid's pixel size to TDManager,
 * signals its reset event and sets loaded. Mouse, wheel, text and key events over the host are
 * forwarded to m_3dInterface only while Run3d is true. Size, location and state handlers save
 * bounds through ConfigHelper and mirror them into TDHelper. Lock, unlock, sleep and resume are
 * reported as screen-state messages.
 */
using CyroTro.DataCache;
using CyroTro.Entity;
using CyroTro.Helper;
using CyroTro.Pipe;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace CyroTro {
    /// <summary>
    /// TDWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TDWindow : Window {
        /// <summary>
        /// Pixel size of the 3D surface, taken from gridMain by GetSize and passed to ResizeView.
        /// </summary>
        int surfWidth;
        int surfHeight;
        /// <summary>
        /// Overlay window that covers gridMain while the scene loads; it stays null until
        /// Window_Loaded, so the size and location handlers check it first.
        /// </summary>
        Loading loading;
        /// <summary>
        /// Set only at the end of Window_Loaded, so size and location changes during construction
        /// and layout never overwrite the saved bounds.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Bounds as they were before the latest size or location save; state changes and closing
        /// while maximized or minimized write these back instead of the current bounds.
        /// </summary>
        double lastTop;
        double lastLeft;
        double lastWidth;
        double lastHeight;

        /// <summary>
        /// Win32 GetKeyboardState fills a 256-byte array with one entry per virtual key for the
        /// calling thread; IsCapsLockOn reads it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetKeyboardState")]
        public static extern int GetKeyboardState(byte[] pbKeyState);

        private Thickness t = SystemParameters.WindowNonClientFrameThickness;
        private Thickness t1 = SystemParameters.WindowResizeBorderThickness;

        public TDWindow() {
            InitializeComponent();
            CommonDI.EventClientAuthority += CommonDI_EventClientAuthority;
            // NaN in the stored position means no saved bounds, so the window is centred for a
            // 1280-wide layout. For example, a 1920x1040 work area gives Left=(1920-1280)/2=320
            // and Top=(1040-690)/2=175, while a work area narrower than 1280 pins Left to 0.
            if (double.IsNaN(TDHelper.Instance.LastWindowTop) || double.IsNaN(TDHelper.Instance.LastWindowLeft)) {
                if (SystemParameters.WorkArea.Width >= 1280) {
                    this.Left = ( SystemParameters.WorkArea.Width - 1280 ) / 2;
                }
                else {
                    this.Left = 0;
                }
                if (SystemParameters.WorkArea.Height >= 720) {
                    this.Top = ( SystemParameters.WorkArea.Height - 690 ) / 2;
                }
                else {
                    this.Top = 0;
                }
            }
            else {
                this.Top = TDHelper.Instance.LastWindowTop;
                this.Left = TDHelper.Instance.LastWindowLeft;
            }
            // Without saved size the window is 1280x690, or the work-area width and work-area
            // height minus 30 when the screen is smaller than 1280x720.
            if (double.IsNaN(TDHelper.Instance.LastWindowWidth) || double.IsNaN(TDHelper.Instance.LastWindowHeight)) {
                if (System.Windows.SystemParameters.WorkArea.Width >= 1280) {
                    this.Width = 1280;
                }
                else {
                    this.Width = SystemParameters.WorkArea.Width;
                }
                if (System.Windows.SystemParameters.WorkArea.Height >= 720) {
                    this.Height = 690;
                }
                else {
                    this.Height = SystemParameters.WorkArea.Height - 30;
                }
            }
            else {
                this.Width = TDHelper.Instance.LastWindowWidth;
                this.Height = TDHelper.Instance.LastWindowHeight;
            }
            // The chosen bounds are written back to TDHelper, so the first
            // SetWindowSizeAndLoacation call copies real numbers into the last* fields rather than
            // NaN.
            TDHelper.Instance.LastWindowHeight = this.Height;
            TDHelper.Instance.LastWindowWidth = this.Width;
            TDHelper.Instance.LastWindowTop = this.Top;
            TDHelper.Instance.LastWindowLeft = this.Left;
            TDManager.Instance.SceneFail += Instance_SceneFail;

            // The scene thread is started before the window has a handle; Window_Loaded supplies
            // the handle and size afterwards and sets TdThreadResetEvent.
            TDManager.Instance.StartMeetingSceneThread();

            // SystemEvents events are static and keep this window referenced until Window_Unloaded
            // removes the handlers.
            Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

        }

        /// <summary>
        /// The argument is ignored; ChangeStyle reads CommonDI.ClientAuthority itself.
        /// </summary>
        private void CommonDI_EventClientAuthority(int n) {
            ChangeStyle();
        }

        private void ChangeStyle() {
            if (CommonDI.ClientAuthority == 0) {
                // Dispatcher.Invoke runs the title and icon change on the window's UI thread,
                // whichever thread raised the authority event. Nothing changes when the authority
                // is not 0.
                this.Dispatcher.Invoke(new Action(() => {
                    Title = "云楼会议";
                    Icon = this.FindResource("AppIcon_hy_red") as ImageSource;
                }));
            }
        }

        /// <summary>
        /// 计算机进入睡眠或者唤醒会触发
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e) {
            // Suspend sends 0 and Resume sends 1; other power modes send nothing.
            switch (e.Mode) {
                case Microsoft.Win32.PowerModes.Resume:
                    this.SendScreenState(1);
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    this.SendScreenState(0);
                    break;
            }
        }

        /// <summary>
        /// 计算机锁屏或者解锁会触发
        /// </summary>
        void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e) {
            if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionLock) {
                this.SendScreenState(0);
            } else if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock) {
                this.SendScreenState(1);
            }
        }

        private void SendScreenState(int state) {
            // Screen state goes to TDManager as message 1000 with the state as text, "0" or "1".
            TDManager.Instance.SentMessage(1000, state.ToString());
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e) {
            Resize3DView();
            if (loading != null) {
                SetLoadingLocation();
            }
            // Resizing re-measures the surface before anything else; saving waits for loaded.
            if (loaded) SetWindowSizeAndLoacation();
        }

        private void Window_StateChanged(object sender, EventArgs e) {
            // Minimizing does not resize the view, so the 3D surface keeps its last non-zero size.
            if (WindowState == System.Windows.WindowState.Maximized || WindowState == System.Windows.WindowState.Normal) {
                Resize3DView();
            }
            if (loaded) {
                // Puts back the bounds recorded before the latest move or resize, both in the
                // config and in TDHelper, so any intermediate bounds saved just before the state
                // change are discarded.
                THREEDIMENSIONWINDOWSIZE entity = new THREEDIMENSIONWINDOWSIZE();
                entity.LastWindowWidth = lastWidth;
                entity.LastWindowHeight = lastHeight;
                entity.LastWindowTop = lastTop;
                entity.LastWindowLeft = lastLeft;
                ConfigHelper.Instance.SetThreeDimensionWindowSize(entity);
                TDHelper.Instance.LastWindowTop = entity.LastWindowTop;
                TDHelper.Instance.LastWindowLeft = entity.LastWindowLeft;
                TDHelper.Instance.LastWindowHeight = entity.LastWindowHeight;
                TDHelper.Instance.LastWindowWidth = entity.LastWindowWidth;
            }
        }
        private void Window_LocationChanged(object sender, EventArgs e) {
            if (loading != null) {
                SetLoadingLocation();
            }
            if (loaded) SetWindowSizeAndLoacation();
        }

        private void SetWindowSizeAndLoacation() {
            // The previous saved bounds are kept in last* before being replaced, so state and
            // close handlers can step back one change.
            lastTop = TDHelper.Instance.LastWindowTop;
            lastLeft = TDHelper.Instance.LastWindowLeft;
            lastWidth = TDHelper.Instance.LastWindowWidth;
            lastHeight = TDHelper.Instance.LastWindowHeight;
            THREEDIMENSIONWINDOWSIZE entity = new THREEDIMENSIONWINDOWSIZE();
            // ActualWidth and ActualHeight are used because Width and Height may not reflect the
            // current layout size.
            entity.LastWindowWidth = this.ActualWidth;
            entity.LastWindowHeight = this.ActualHeight;
            entity.LastWindowTop = this.Top;
            entity.LastWindowLeft = this.Left;
            ConfigHelper.Instance.SetThreeDimensionWindowSize(entity);

            TDHelper.Instance.LastWindowTop = entity.LastWindowTop;
            TDHelper.Instance.LastWindowLeft = entity.LastWindowLeft;
            TDHelper.Instance.LastWindowHeight = entity.LastWindowHeight;
            TDHelper.Instance.LastWindowWidth = entity.LastWindowWidth;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Owner keeps the loading overlay above this window and ties its lifetime to it.
            loading = new Loading();
            loading.Owner = this;
            SetLoadingLocation();
            loading.Show();
            GetSize();

            // Handle and size are assigned before TdThreadResetEvent is set, so code waiting on
            // that event finds them filled in.
            TDManager.Instance.TdWindowPtr = new WindowInteropHelper(this).Handle;

            TDManager.Instance.TdWindowWidth = Convert.ToUInt32(surfWidth);
            TDManager.Instance.TdWindowHeight = Convert.ToUInt32(surfHeight);
            TDManager.Instance.TdThreadResetEvent.Set();
            // Unlike Resize3DView, this resize is not gated by Run3d.
            TDManager.Instance.m_3dInterface.ResizeView((uint)surfWidth, (uint)surfHeight);
            var handle = new WindowInteropHelper(this).Handle;
            // Pipe message 0 carries the window handle as a decimal string.
            PipeHelper.SendPipeContent(0, handle.ToString());
            // Set last so the size and location handlers start saving bounds only after the view
            // is wired up.
            loaded = true;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e) {
            TDManager.Instance.SceneFail -= new TDManager.SceneFailHandler(Instance_SceneFail);
            Microsoft.Win32.SystemEvents.SessionSwitch -= new Microsoft.Win32.SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            Microsoft.Win32.SystemEvents.PowerModeChanged -= new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
            CommonDI.EventClientAuthority -= CommonDI_EventClientAuthority;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Every close request is cancelled here and is reported as pipe message 1 instead.
            PipeHelper.SendPipeContent(1);
            e.Cancel = true;
        }

        private void Window_Closed(object sender, EventArgs e) {
            if (loaded) {
                // Only a maximized or minimized window rolls back to last*; in Normal state the
                // bounds saved by the latest move or resize stay.
                if (WindowState == System.Windows.WindowState.Maximized || WindowState == System.Windows.WindowState.Minimized) {
                    THREEDIMENSIONWINDOWSIZE entity = new THREEDIMENSIONWINDOWSIZE();
                    entity.LastWindowWidth = lastWidth;
                    entity.LastWindowHeight = lastHeight;
                    entity.LastWindowTop = lastTop;
                    entity.LastWindowLeft = lastLeft;
                    ConfigHelper.Instance.SetThreeDimensionWindowSize(entity);
                    TDHelper.Instance.LastWindowTop = entity.LastWindowTop;
                    TDHelper.Instance.LastWindowLeft = entity.LastWindowLeft;
                    TDHelper.Instance.LastWindowHeight = entity.LastWindowHeight;
                    TDHelper.Instance.LastWindowWidth = entity.LastWindowWidth;
                }
            }
            // Run3d is cleared before shutdown, and Environment.Exit(0) ends the process even if
            // other threads are still running.
            TDManager.Instance.Run3d = false;
            App.Current.Shutdown();
            Environment.Exit(0);
        }

        private void Window_Activated(object sender, EventArgs e) {
            // Reactivation resumes the 3D side only when it is running; window flashing is always
            // stopped.
            if (TDManager.Instance.Run3d)
                TDManager.Instance.m_3dInterface.Resume();
            Glitter.StopFlashingWindow(this);
        }

        private void WindowsFormsHost_MouseLeave(object sender, MouseEventArgs e) {
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                // A button still held when the pointer leaves gets a matching up event, so the 3D
                // side is not left in a drag. Coordinates are relative to gridMain and truncated
                // to int.
                if (Mouse.LeftButton == MouseButtonState.Pressed) {
                    TDManager.Instance.m_3dInterface.OnMouseLeftUp((int)p.X, (int)p.Y);
                }
                if (Mouse.RightButton == MouseButtonState.Pressed) {
                    TDManager.Instance.m_3dInterface.OnMouseRightUp((int)p.X, (int)p.Y);
                }
            }
        }

        private void WindowsFormsHost_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            if (TDManager.Instance.Run3d) {
                // Text is sent as UTF-8 bytes, one call per byte: "a" is a single 97, while a
                // non-ASCII character becomes two to four bytes, and any byte of 128 or more turns
                // negative as sbyte (0xE4 becomes -28).
                byte[] bytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes(e.Text);

                for (int i = 0; i < bytes.Length; i++) {
                    TDManager.Instance.m_3dInterface.OnCharacter((sbyte)bytes[i]);
                }
            }
        }

        private void WindowsFormsHost_PreviewMouseMove(object sender, MouseEventArgs e) {
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                TDManager.Instance.m_3dInterface.OnMouseMove((int)p.X, (int)p.Y);
            }
        }

        private void WindowsFormsHost_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                // Delta is divided by 120, the size of one wheel notch, with integer division: 240
                // gives 2 and a fine-grained delta of 60 gives 0.
                TDManager.Instance.m_3dInterface.OnWheel((int)p.X, (int)p.Y, e.Delta / 120);
            }
        }

        private void WindowsFormsHost_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                TDManager.Instance.m_3dInterface.OnMouseRightUp((int)p.X, (int)p.Y);
            }
        }

        private void WindowsFormsHost_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            // Pipe message 9 is sent on every right or left press, even when Run3d is false.
            PipeHelper.SendPipeContent(9);
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                TDManager.Instance.m_3dInterface.OnMouseRightDown((int)p.X, (int)p.Y);
            }
        }

        private void WindowsFormsHost_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // A set showFileSelect swallows exactly one left-button release and is cleared, so
            // that release never reaches the 3D view.
            if (Host.showFileSelect) {
                Host.showFileSelect = false;
                return;
            }
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                TDManager.Instance.m_3dInterface.OnMouseLeftUp((int)p.X, (int)p.Y);
            }
        }

        private void WindowsFormsHost_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            PipeHelper.SendPipeContent(9);
            if (TDManager.Instance.Run3d) {
                Point p = e.GetPosition(gridMain);
                TDManager.Instance.m_3dInterface.OnMouseLeftDown((int)p.X, (int)p.Y);
            }
        }

        private void WindowsFormsHost_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (TDManager.Instance.Run3d) {
                // Key and modifier state plus the live Caps Lock toggle are combined into one code
                // by KeyCodeUtility before forwarding; key down does the same.
                TDManager.Instance.m_3dInterface.OnKeyUp(KeyCodeUtility.ChangeKeyCode(e.Key, e.KeyboardDevice.Modifiers, IsCapsLockOn()));
            }
        }

        private void WindowsFormsHost_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (TDManager.Instance.Run3d) {
                int keyCode = KeyCodeUtility.ChangeKeyCode(e.Key, e.KeyboardDevice.Modifiers, IsCapsLockOn());
                TDManager.Instance.m_3dInterface.OnKeyDown(keyCode);
            }
        }

        /// <summary>
        /// 管理器出错后触发
        /// </summary>
        private void Instance_SceneFail() {
            // The message text comes from the application resources; after it is dismissed the
            // application shuts down and the process exits.
            MessageBox.Show(Application.Current.Resources["sceneHandlingFailed"].ToString());
            App.Current.Shutdown();
            Environment.Exit(0);
        }

        private void Resize3DView() {
            // The surface size is measured even while the 3D side is stopped, so Window_Loaded and
            // later resizes always see the current grid size.
            GetSize();
            if (TDManager.Instance.Run3d) {
                TDManager.Instance.m_3dInterface.ResizeView((uint)surfWidth, (uint)surfHeight);
            }
        }

        /// <summary>
        /// 调整加载界面的位置
        /// </summary>
        private void SetLoadingLocation() {
            loading.Width = gridMain.ActualWidth;
            loading.Height = gridMain.ActualHeight;
            // When maximized the overlay is placed in screen coordinates below the caption and
            // border at the left edge, ignoring the window's own Top and Left.
            if (this.WindowState == WindowState.Maximized) {
                var sh = SystemParameters.CaptionHeight + SystemParameters.BorderWidth;
                loading.Top = sh;
                loading.Left = 0;
            }
            else {
                // sideBorder is one side border width. For example, a 1280-wide window around a
                // 1264-wide grid gives 8, and that offset also applies below the caption.
                var sideBorder = (this.Width - gridMain.ActualWidth) / 2;
                var sh = SystemParameters.CaptionHeight + sideBorder + SystemParameters.BorderWidth;
                loading.Top = this.Top + sh;
                loading.Left = this.Left + sideBorder;
            }
        }

        private void GetSize() {
            // Rounding up keeps the surface from being a pixel short: an actual width of 1263.2
            // gives 1264.
            surfWidth = (int)Math.Ceiling(gridMain.ActualWidth);
            surfHeight = (int)Math.Ceiling(gridMain.ActualHeight);
        }

        private static bool IsCapsLockOn() {
            byte[] keyState = new byte[256];
            GetKeyboardState(keyState);
            // 0x14 is the Caps Lock virtual-key code; its low bit is the toggle state.
            return (keyState[0x14] & 1) == 1;
        }

        public void Flash() {
            try {
                // Any exception from flashing is swallowed, so Flash never throws to its caller.
                Glitter.FlashWindow(this, 1u);
            } catch (Exception) {
            }
        }
    }
}
