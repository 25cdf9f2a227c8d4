/*
 * Code-behind for a window that counts down 60 seconds while a meeting room entry request is
 * pending, bound to OfficeAreaDC.Instance.ApplyEnterMeetingRoom. A DispatcherTimer started on load
 * lowers secondsLeft on each tick. At zero it shows the noResponse text, swaps the cancel button
 * for confirm, stops, and sends ChangeMeetingRoomState with bApplyFor "false" over the pipe.
 * Cancel sends that message at once and closes the window. When Event4061 reports the pending
 * room's id, it sends FreeEnter and closes both this window and the office area window. Unloading
 * stops the timer, detaches the handler and clears the shared request.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using Entity;
using DataCache;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;
using Common;

namespace View.OfficeArea
{
    /// <summary>
    /// ApplyEnterMeetingRoomWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyEnterMeetingRoomWindow : Window
    {
        int secondsLeft = 60;
        DispatcherTimer dt = new DispatcherTimer();
        public ApplyEnterMeetingRoomWindow()
        {
            InitializeComponent();
            this.DataContext = OfficeAreaDC.Instance.ApplyEnterMeetingRoom;
            // The handler is attached for each window and detached in Window_Unloaded. Without
            // that detach, a closed window would keep reacting to the event.
            OfficeAreaDI.Event4061 += OfficeAreaDI_Event4061;
        }

        private void OfficeAreaDI_Event4061(string meetingRoomId)
        {

            // Only the room this window is waiting on counts. Events carrying any other room id
            // are ignored.
            if (OfficeAreaDC.Instance.ApplyEnterMeetingRoom.AreaId == meetingRoomId)
            {
                JObject jo = new JObject();
                jo.Add("id", meetingRoomId);
                jo.Add("flag", "");
                string str = JsonConvert.SerializeObject(jo);
                Pipe.PipeHelper.Instance.SendPipeContent((int)Pipe.SendCommand.FreeEnter, str);


                ApplyEnterMeetingRoomHelper.Instance.CloseMainWindow();
                OfficeAreaHelper.Instance.CloseMainWindow();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Top = 10d;
            Left = SystemParameters.WorkArea.Width - this.Width - 10d;
            // One tick per second, so secondsLeft reaches 0 after 60 ticks.
            dt.Interval = new TimeSpan(0, 0, 0, 1);
            dt.Tick += Dt_Tick;
            dt.Start();
        }

        private void Dt_Tick(object sender, EventArgs e)
        {
            secondsLeft--;
            // The test comes after the decrement, so the timeout branch runs on the 60th tick. The
            // timer is stopped inside it, so the branch runs only once.
            if (secondsLeft == 0)
            {
                this.txtTimer.Text = Application.Current.Resources["noResponse"].ToString();
                this.btnCancel.Visibility = Visibility.Hidden;
                this.btnConfirm.Visibility = Visibility.Visible;
                dt.Stop();
                JObject jo = new JObject();
                jo.Add("sMeetingID", DataCache.OfficeAreaDC.Instance.ApplyEnterMeetingRoom.AreaId);
                jo.Add("bApplyFor", "false");
                string str = JsonConvert.SerializeObject(jo);
                Pipe.PipeHelper.Instance.SendPipeContent((int)Pipe.SendCommand.ChangeMeetingRoomState, str);
            }
            else
            {
                this.txtTimer.Text = secondsLeft + "S";
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            dt.Stop();
            OfficeAreaDI.Event4061 -= OfficeAreaDI_Event4061;
            // This is cleared after the timer is stopped, because Dt_Tick reads AreaId from this
            // object.
            OfficeAreaDC.Instance.ApplyEnterMeetingRoom = null;
        }

        /// <summary>
        /// Confirm is made visible only after the timeout, when the state change has already been
        /// sent, so it only closes the window.
        /// </summary>
        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ApplyEnterMeetingRoomHelper.Instance.CloseMainWindow();
        }

        private void BtnCancel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            JObject jo = new JObject();
            jo.Add("sMeetingID", DataCache.OfficeAreaDC.Instance.ApplyEnterMeetingRoom.AreaId);
            jo.Add("bApplyFor", "false");
            string str = JsonConvert.SerializeObject(jo);
            Pipe.PipeHelper.Instance.SendPipeContent((int)Pipe.SendCommand.ChangeMeetingRoomState, str);
            ApplyEnterMeetingRoomHelper.Instance.CloseMainWindow();
        }

        #region 窗口拖动
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch { }
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            ApplyEnterMeetingRoomHelper.Instance.ClearnMainWindow();
        }
    }
}
