/*
 * Code-behind for the address book window, which switches between a chat panel and a contacts
 * panel and shows an unread dot. The constructor gives gridMdi to the shared AddressBookHelper,
 * binds the two panels to their data caches and subscribes to CommonDC's read and unread events.
 * Window_Unloaded undoes those subscriptions and removes the handle that Window_Loaded registered
 * in WindowCache. Visibility changes are pushed to ChatDC.UiVisible. Closing, hiding and
 * activation are passed on to AddressBookHelper and LoginHelper.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace View.AddressBook
{
    /// <summary>
    /// AddressBookWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddressBookWindow : Window
    {
        /// <summary>
        /// Native handle saved on load, so that unload removes the same value from
        /// LoadedWindowHandlers.
        /// </summary>
        private IntPtr myHandler;


        public AddressBookWindow()
        {
            InitializeComponent();
            AddressBookHelper.Instance.SetMdiGrid(gridMdi);
            // These subscriptions are on the process-wide CommonDC singleton. Window_Unloaded
            // removes them; without that, the singleton would keep calling these handlers after
            // the window is gone.
            DataCache.CommonDC.Instance.SetChatUCUnRead += new DataCache.CommonDC.SetChatUCUnReadHandler(Instance_SetChatUCUnRead);
            DataCache.CommonDC.Instance.SetChatUCRead += new DataCache.CommonDC.SetChatUCReadHandler(Instance_SetChatUCRead);
            this.customContacts.DataContext = DataCache.AddressBookDC.Instance;
            this.customWorkChat.DataContext = DataCache.ChatDC.Instance;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeStyle();
            // The dot is set from the current count only once, here; later changes arrive through
            // the two event handlers.
            if (DataCache.CommonDC.Instance.UnReadContacCount > 0)
            {
                ellUnread.Visibility = System.Windows.Visibility.Visible;
            }
            ccibChat.IsCheckedThis = true;
            // The handle is read in Loaded because the native window exists by then; before that,
            // WindowInteropHelper.Handle would be zero.
            myHandler = new WindowInteropHelper(this).Handle;
            DataCache.WindowCache.LoadedWindowHandlers.Add(myHandler);
        }

        private void ChangeStyle()
        {
            // ClientAuthority 0 gets the red icon set, black 16-pixel title buttons, transparent
            // tab backgrounds and 25-pixel tab buttons. Any other value only sets the plain icon
            // and hides gird_rect.
            if (DataCache.CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                this.Icon = this.FindResource("AppIcon_hy_red") as ImageSource;
                this.iIco.Source = this.FindResource("AppIcon_hy_red") as ImageSource;
                this.iIco.Visibility = System.Windows.Visibility.Collapsed;
                this.gird_rect.Visibility = System.Windows.Visibility.Visible;
                this.txtAreaName.Foreground = Brushes.Black;
                this.grid_title.Background = Brushes.White;
                this.lbl_line.Visibility = System.Windows.Visibility.Visible;
                this.btnClose.Width = this.btnClose.Height = 16;
                this.btnMin.Width = this.btnMin.Height = 16;
                this.btnClose.ContentImage = this.btnClose.NormalImage = this.FindResource("close_black") as ImageSource;
                this.btnMin.ContentImage = this.btnMin.NormalImage = this.FindResource("minimize_black") as ImageSource;
                this.btnMin.FocusImage = this.FindResource("minimize_black") as ImageSource;
                this.ccibChat.ContentImage = this.ccibChat.NormalImage = this.FindResource("chat_normal_red") as ImageSource;
                this.ccibChat.FocusImage = this.FindResource("chat_focus_red") as ImageSource;
                this.ccibContact.ContentImage = this.ccibContact.NormalImage = this.FindResource("contact_normal_red") as ImageSource;
                this.ccibContact.FocusImage = this.FindResource("contact_focus_red") as ImageSource;
                var tempBrush = Brushes.Transparent;
                this.ccibContact.CCImageButtonContentBackground = this.ccibChat.CCImageButtonContentBackground = tempBrush;
                this.ccibChat.CCImageButtonNormalBackground = this.ccibContact.CCImageButtonNormalBackground = tempBrush;
                this.ccibChat.CCImageButtonFocusBackground = this.ccibContact.CCImageButtonFocusBackground = tempBrush;
                this.ccibChat.CCImageButtonDownBackground = this.ccibContact.CCImageButtonDownBackground = tempBrush;
                this.ccibContact.Width = this.ccibChat.Width = 25;
            }
            else
            {
                this.Icon = this.FindResource("AppIcon_hy") as ImageSource;
                this.iIco.Source = this.FindResource("AppIcon_hy") as ImageSource;
                this.gird_rect.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing a newly built delegate works because delegates compare equal when their
            // target and method match.
            DataCache.CommonDC.Instance.SetChatUCUnRead -= new DataCache.CommonDC.SetChatUCUnReadHandler(Instance_SetChatUCUnRead);
            DataCache.CommonDC.Instance.SetChatUCRead -= new DataCache.CommonDC.SetChatUCReadHandler(Instance_SetChatUCRead);
            DataCache.WindowCache.LoadedWindowHandlers.Remove(myHandler);
        }

        //聊天窗口显示了，取消未读信息通知
        private void Instance_SetChatUCRead()
        {
            // Invoke runs the change on the window's UI thread and waits for it, so the event can
            // safely come from another thread.
            this.Dispatcher.Invoke(new Action(() =>
            {
                ellUnread.Visibility = System.Windows.Visibility.Collapsed;
            }));
        }

        private void Instance_SetChatUCUnRead()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                ellUnread.Visibility = System.Windows.Visibility.Visible;
            }));
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException unless the left button is down; the
                // empty catch ignores that case.
                this.DragMove();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 消息按钮被按下
        /// </summary>
        private void RbMsg_Click(object sender, RoutedEventArgs e)
        {
            OpenChats();
        }

        /// <summary>
        /// 联系人按钮被按下
        /// </summary>
        private void RbContact_Click(object sender, RoutedEventArgs e)
        {
            OpenContacts();
        }

        public void OpenChats()
        {
            ccibContact.IsCheckedThis = false;
            ccibChat.IsCheckedThis = true;
            customContacts.Visibility = System.Windows.Visibility.Collapsed;
            customWorkChat.Visibility = System.Windows.Visibility.Visible;
        }


        private void OpenContacts()
        {
            ccibChat.IsCheckedThis = false;
            ccibContact.IsCheckedThis = true;
            customContacts.Visibility = System.Windows.Visibility.Visible;
            customWorkChat.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue holds the new IsVisible boolean, so ChatDC always knows whether the chat
            // UI can be seen.
            DataCache.ChatDC.Instance.UiVisible = Convert.ToBoolean(e.NewValue);
        }

        /// <summary>
        /// 消息按钮被按下
        /// </summary>
        private void CcibChat_CCClick(object sender, RoutedEventArgs e)
        {
            // OpenChats sets the same two flags again, so OpenChats alone decides their final
            // state.
            ccibContact.IsCheckedThis = false;
            ccibChat.IsCheckedThis = true;
            OpenChats();
        }

        /// <summary>
        /// 联系人按钮被按下
        /// </summary>
        private void CcibContact_CCClick(object sender, RoutedEventArgs e)
        {
            ccibContact.IsCheckedThis = true;
            ccibChat.IsCheckedThis = false;
            OpenContacts();
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            // The close button calls the helper's HideMainWindow instead of this window's Close.
            AddressBookHelper.Instance.HideMainWindow();
        }

        /// <summary>
        /// 按钮点击事件,窗口的最小化操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Tells the singleton helper that the window has closed. The helper holds the
            // mainWindow reference that ShowMainWindow reuses while it is not null.
            AddressBookHelper.Instance.ClearnMainWindow();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Any activation, whether by a click or by ShowMainWindow's Activate call, stops the
            // login helper's notify icon.
            View.Login.LoginHelper.Instance.StopNotifyIcon();
        }
    }
}
