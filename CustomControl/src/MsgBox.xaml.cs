using System;
using System.Windows;
using System.Windows.Media;

namespace CustomControl {

    /// <summary>
    /// MsgBox
    /// </summary>
    public partial class MsgBox : System.Windows.Window {
        /// <summary>
        /// Zero until Window_Loaded sets it; Window_Unloaded removes this same value from
        /// LoadedWindowHandlers.
        /// </summary>
        private nint windowHandle;

        public MsgBox()
        {
            InitializeComponent();
        }

        public MsgBox(string msg)
        {
            InitializeComponent();
            SetMsgBox(msg, "");
        }

        /// <summary>
        /// Only 0 changes anything; any other value keeps the style from the XAML. FindResource
        /// throws if "close_black" cannot be found.
        /// </summary>
        public void ChangeStyle(int ClientAuthority)
        {
            if (ClientAuthority == 0)
            {
                border_title.Background = Brushes.White;
                lbl_line.Visibility = Visibility.Visible;
                btnClose.Width = btnClose.Height = 16;
                btnClose.ContentImage = btnClose.NormalImage = this.FindResource("close_black") as ImageSource;
                btnConfirm.Foreground = Brushes.Red;
                btnConfirm.CCButtonContentBackground = Brushes.White;
                btnConfirm.CCButtonNormalBackground = Brushes.White;
                btnConfirm.CCButtonDownBackground = new SolidColorBrush(Color.FromRgb(222,225,230));
                btnConfirm.CCButtonFocusBackground = new SolidColorBrush(Color.FromRgb(222, 225, 230));
                btnConfirm.BorderBrush = Brushes.Red;
                btnConfirm.BorderThickness = new Thickness(1);
            }
        }
        public MsgBox(string msg, string caption)
        {
            InitializeComponent();
            SetMsgBox(msg, caption);
        }

        public MsgBox(string msg, string caption, MessageBoxButton mbButton)
        {
            InitializeComponent();
            SetMsgBox(msg, caption, mbButton);
        }

        /// <summary>
        /// DragMove throws when the left button is no longer down, and that exception is dropped
        /// here.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// 设置MsgBox内容
        /// </summary>
        /// <param name="msg">内容</param>
        /// <param name="caption">标题,简单功能可用属性进行设置</param>
        /// <param name="mbButton">按钮数目,简单功能可用属性进行设置</param>
        public void SetMsgBox(string msg, string caption = "", MessageBoxButton mbButton = MessageBoxButton.OK)
        {
            // A null or empty msg or caption keeps the text already in the XAML. Only OK and YesNo
            // switch the buttons; other MessageBoxButton values leave them as they are.
            if (!string.IsNullOrEmpty(msg))
            {
                txtMsg.Text = msg;
            }
            if (!string.IsNullOrEmpty(caption))
            {
                txtCaption.Text = caption;
            }
            if (mbButton == MessageBoxButton.OK)
            {
                btnConfirm.Visibility = Visibility.Visible;
                spYesNo.Visibility = Visibility.Collapsed;
            }
            else if (mbButton == MessageBoxButton.YesNo)
            {
                btnConfirm.Visibility = Visibility.Collapsed;
                spYesNo.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Only the Yes or No button raises these, and always before Close. Closing through
        /// btnConfirm or btnClose raises neither.
        /// </summary>
        public event EventHandler<MessageBoxResult> ResultYes;
        public event EventHandler<MessageBoxResult> ResultNo;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Read at Loaded because the window handle exists only once the window has a native
            // source.
            windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            DataCache.WindowCache.LoadedWindowHandlers.Add(windowHandle);

        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCache.WindowCache.LoadedWindowHandlers.Remove(windowHandle);
            // Runs on every close path, so InfoBox.mbs drops this box however it was closed.
            InfoBox.mbs.Remove(this);
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnYes_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ResultYes?.Invoke(this, MessageBoxResult.Yes);
            this.Close();
        }

        private void BtnNo_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ResultNo?.Invoke(this, MessageBoxResult.No);
            this.Close();
        }

        private void BtnClose_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
