/*
 * Runs the office and meeting room picker window, whose bindings use the shared OfficeAreaDC
 * cache. Refreshes are requested from the other process over the pipe with Menu_MeetingRooms and
 * Menu_OtherArea at Loaded, on each tab switch and each time the window becomes visible again. One
 * extra meeting-room refresh follows 60 seconds later on a separate thread. Event 4060 from
 * OfficeAreaDI either starts entering a locked room or files an apply request, but only while the
 * window is visible. Window_Closed calls OfficeAreaHelper.ClearnMainWindow.
 */
using CustomControl;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using View.Base;
using View.OfficeArea.Authority;
using View.Pipe;

namespace View.OfficeArea
{
    /// <summary>
    /// OfficeAreaWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OfficeAreaWindow : Window
    {
        public OfficeAreaWindow()
        {
            InitializeComponent();
            // Subscribed per instance and removed only in Window_Unloaded, so a merely hidden
            // window still receives events, hence the IsVisible check in the handler.
            DataCache.OfficeAreaDI.Event4060 += OfficeAreaDI_Event4060;

            this.DataContext = DataCache.OfficeAreaDC.Instance;

            // ClientAuthority 0 swaps in the AppIcon_hy resource for both the title bar icon and
            // the header image; other values keep the XAML defaults.
            if (DataCache.CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                this.Icon = FindResource("AppIcon_hy") as ImageSource;
                this.iIco.Source = FindResource("AppIcon_hy") as ImageSource;
            }

            // Marking bOffice as selected makes the hover handlers leave its colours alone until
            // the meeting tab is clicked.
            clickBorder = this.bOffice;
        }

        /// <summary>
        /// 会议室状态改变
        /// </summary>
        /// <param name="r4060"></param>
        private void OfficeAreaDI_Event4060(RECEIVE4060 r4060)
        {
            if (!IsVisible) return;// a hidden office window leaves the room state to the toolbar
            // A 4060 event whose SMeetingId matches no room in MeetingRooms is ignored.
            var room = DataCache.OfficeAreaDC.Instance.MeetingRooms.FirstOrDefault(p => p.AreaId == r4060.SMeetingId);
            if (room != null)
            {
                if (r4060.BIsLock)//锁定的会议室
                {
                    // The window is hidden between the two pipe messages: first the enter-meeting
                    // progress request, then the close-all-subwindows request.
                    JObject jobj = new JObject();
                    jobj.Add("id", room.AreaId);
                    jobj.Add("flag", "");
                    string json = JsonConvert.SerializeObject(jobj);
                    PipeHelper.Instance.SendPipeContent(CapabilityEnum.EnterMeetingOpa, json);//打开进入会议进度条窗体

                    OfficeAreaHelper.Instance.HideMainWindow();

                    PipeHelper.Instance.SendPipeContent(CapabilityEnum.CloseHomePageAllWin, "");//关闭办公首页所有子窗口
                }
                else//申请会议室
                {
                    // Only one apply request may be pending: while ApplyEnterMeetingRoom is set,
                    // any room shows the message naming the pending room and nothing is sent.
                    if (DataCache.OfficeAreaDC.Instance.ApplyEnterMeetingRoom != null)
                    {
                        CustomControl.InfoBox.Show(string.Format(Application.Current.Resources["applingOneAndCannotAnother"].ToString(), DataCache.OfficeAreaDC.Instance.ApplyEnterMeetingRoom.AreaName), "", MessageBoxButton.OK);
                        return;
                    }

                    JObject j = new JObject();
                    j.Add("sMeetingID", room.AreaId);
                    // bApplyFor is sent as the string "true", not a JSON boolean.
                    j.Add("bApplyFor", "true");
                    string s = JsonConvert.SerializeObject(j);
                    View.Pipe.PipeHelper.Instance.SendPipeContent(CapabilityEnum.EnterMeetingRoomApply, s);

                    // Recording the room before the apply window opens is what blocks further
                    // requests until ApplyEnterMeetingRoom is set back to null.
                    DataCache.OfficeAreaDC.Instance.ApplyEnterMeetingRoom = room;
                    ApplyEnterMeetingRoomHelper.Instance.ShowMainWindow();
                }
            }
        }

        private Border clickBorder;//鼠标点击指定的

        private Thread refreshPersonNum;//刷新会议室人数线程
        /// <summary>
        /// Native handle added to WindowCache.LoadedWindowHandlers at Loaded and kept so Unloaded
        /// removes the same value.
        /// </summary>
        private IntPtr myHandler;
        /// <summary>
        /// Only visibility changes after Loaded trigger refreshes and a new timer; Loaded performs
        /// its own first refresh and timer.
        /// </summary>
        private bool loaded = false;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshMettingRoom();
            RefreshOffice();

            // After sleeping, the thread refreshes only if it is still the one stored in
            // refreshPersonNum; replacing or nulling the field cancels it. Example: shown at 0 s
            // and hidden at 20 s sets the field to null, so at 60 s the check fails and nothing is
            // sent.
            refreshPersonNum = new Thread(() =>
            {
                Thread.Sleep(60000);
                if (refreshPersonNum == Thread.CurrentThread)
                    RefreshMettingRoom();
            });

            refreshPersonNum.Start();

            myHandler = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            DataCache.WindowCache.LoadedWindowHandlers.Add(myHandler);

            loaded = true;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing here ends 4060 handling for this instance.
            DataCache.OfficeAreaDI.Event4060 -= OfficeAreaDI_Event4060;

            // Dropping the thread from refreshPersonNum cancels the delayed refresh; if the 60
            // seconds already passed, the thread has finished and this has no effect.
            refreshPersonNum = null;
            DataCache.WindowCache.LoadedWindowHandlers.Remove(myHandler);

            loaded = false;
        }

        /// <summary>
        /// 刷新会议室信息
        /// </summary>
        private void RefreshMettingRoom()
        {
            PipeHelper.Instance.SendPipeContent(CapabilityEnum.Menu_MeetingRooms, "");
        }

        /// <summary>
        /// 刷新办公室信息
        /// </summary>
        private void RefreshOffice()
        {
            PipeHelper.Instance.SendPipeContent(CapabilityEnum.Menu_OtherArea, "");
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed; the empty catch
                // swallows that and any other exception.
                this.DragMove();
            }
            catch
            {

            }
        }


        private void BtnMini_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            Border b = sender as Border;
            // Hover shading only touches the unselected border, so the selected tab keeps its
            // selected colours.
            if (this.clickBorder != b)
            {
                b.Background = new SolidColorBrush(Color.FromRgb(204, 204, 204));
            }
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            Border b = sender as Border;
            if (this.clickBorder != b)
            {
                b.Background = System.Windows.Media.Brushes.White;
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border b = sender as Border;
            // Tag "0" selects the office tab and "1" the meeting tab; any other tag changes
            // nothing.
            string flag = b.Tag.ToString();
            if (flag == "0")
            {
                this.bOffice.Background = new SolidColorBrush(Color.FromRgb(18, 130, 241));
                this.imgOffice.Source = FindResource("office_rooms_checked") as ImageSource;
                this.tbOffice.Foreground = new SolidColorBrush(Colors.White);

                this.bMeeting.Background = System.Windows.Media.Brushes.White;
                this.imgMeeting.Source = FindResource("meeting_rooms_unchecked") as ImageSource;
                this.tbMeeting.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));

                this.lvMeetingRooms.Visibility = System.Windows.Visibility.Hidden;
                this.lvAreas.Visibility = System.Windows.Visibility.Visible;

                clickBorder = bOffice;

                // A tab switch re-requests that tab's list but does not restart the 60-second
                // timer.
                RefreshOffice();
            }
            else if (flag == "1")
            {
                this.bOffice.Background = System.Windows.Media.Brushes.White;
                this.imgOffice.Source = FindResource("office_rooms_unchecked") as ImageSource;
                this.tbOffice.Foreground = new SolidColorBrush(Color.FromRgb(51, 51, 51));

                this.bMeeting.Background = new SolidColorBrush(Color.FromRgb(18, 130, 241));
                this.imgMeeting.Source = FindResource("meeting_rooms_checked") as ImageSource;
                this.tbMeeting.Foreground = new SolidColorBrush(Colors.White);

                this.lvMeetingRooms.Visibility = System.Windows.Visibility.Visible;
                this.lvAreas.Visibility = System.Windows.Visibility.Hidden;

                clickBorder = bMeeting;

                RefreshMettingRoom();
            }
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (loaded)
            {
                // Becoming visible refreshes both lists and starts a fresh one-shot 60-second
                // timer; hiding drops the current one.
                bool? flag = e.NewValue as bool?;
                // The as-cast gives null for anything that is not a bool, and that case is handled
                // like hiding.
                if (flag != null && flag.Value == true)
                {
                    RefreshMettingRoom();
                    RefreshOffice();

                    // Overwriting the field makes any earlier thread that is still sleeping fail
                    // its check, so only the newest timer sends a refresh.
                    refreshPersonNum = new Thread(() =>
                    {
                        Thread.Sleep(60000);
                        if (refreshPersonNum == Thread.CurrentThread)
                            RefreshMettingRoom();
                    });
                    refreshPersonNum.Start();
                }
                else
                {
                    refreshPersonNum = null;
                }
            }
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            OfficeAreaHelper.Instance.HideMainWindow();
        }

        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 添加关闭事件（由于主窗口没有关闭事件，所以添加此事件）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs after the window has closed, handing the cached instance back to
            // OfficeAreaHelper so a later ShowMainWindow does not reuse this closed window.
            OfficeAreaHelper.Instance.ClearnMainWindow();
        }
    }
}
