/*
 * Keeps a small floating meeting panel on screen that docks to the right edge, the top or the left
 * edge of the work area. When docked it slides almost out of view, leaving a thin strip (bLeft,
 * bBottom or bRight) whose hover slides it back, and moving the mouse off the window slides it
 * away again. Each side has a reused show/hide Storyboard pair, a storyChanged flag that blocks
 * other docking handlers while it runs, and isHide/isShow flags for the docked state. While
 * visible, a background thread asks over the pipe for the meeting room list every 30 seconds.
 * Events from the shared CommonDC and OfficeAreaDI singletons drive the unread dot, the message
 * sound and meeting-room entry, and the undocked position is saved through ConfigHelper and
 * MeetingMainHelper.
 */
using DataCache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows;
using Entity;
using View.OfficeArea;
using CustomControl;
using Newtonsoft.Json;
using View.Pipe;
using Common;
using System.Threading;
using View.AddressBook;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using View.Login;
using System.Media;
using View.Setting;
using View.Base;

namespace View.MeetingMain
{
    /// <summary>
    /// MeetingMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingMainWindow : Window
    {
        #region 变量
        /// <summary>
        /// 刷新人员数量
        /// </summary>
        Thread refreshPersonNum;

        /// <summary>
        /// Set true only at the end of Window_Loaded; until then the drag, hover, mouse-leave and
        /// visibility handlers do no docking or polling work.
        /// </summary>
        bool loaded = false;

        /// <summary>
        /// Replaced by a new SoundPlayer on every PlayAudio call.
        /// </summary>
        SoundPlayer msgPlayer;

        /// <summary>
        /// Hold the saved position as it was before the latest SetWindowSizeAndLoacation call.
        /// </summary>
        double lastTop;
        double lastLeft;

        /// <summary>
        /// Right-edge docking state. Both storyboards are reused: each run adds one animation and
        /// the Completed handler clears it again. isHideRight means only the bLeft strip is on
        /// screen; isShowRight means the window has slid back out but stays docked, so mouse leave
        /// hides it again.
        /// </summary>
        Storyboard rightShowChanged = new Storyboard();
        Storyboard rightHideChanged = new Storyboard();
        bool storyChangedRight = false;
        bool isHideRight = false;
        bool isShowRight = false;

        /// <summary>
        /// Top-edge docking state, kept the same way as the right edge, with bBottom as the visible
        /// strip while hidden.
        /// </summary>
        Storyboard topShowChanged = new Storyboard();
        Storyboard topHideChanged = new Storyboard();
        bool storyChangedTop = false;
        bool isHideTop = false;
        bool isShowTop = false;

        /// <summary>
        /// Left-edge docking state, kept the same way as the right edge, with bRight as the visible
        /// strip while hidden.
        /// </summary>
        Storyboard leftShowChanged = new Storyboard();
        Storyboard leftHideChanged = new Storyboard();
        bool storyChangedLeft = false;
        bool isHideLeft = false;
        bool isShowLeft = false;


        #endregion

        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        public MeetingMainWindow()
        {
            InitializeComponent();

            // ChangeStyle reads live client data from CommonDC, so it is skipped when the window
            // is created by the XAML designer.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                ChangeStyle();
            }

            OfficeAreaDI.Event4060 += OfficeAreaDI_Event4060;
            // A NaN in either saved coordinate means there is no saved position, so the window
            // goes 10 px inside the top-right corner of the work area. Example: work area width
            // 1920 and window width 300 give Left 1610 and Top 10.
            if (double.IsNaN(MeetingMainHelper.Instance.LastWindowTop)
                || double.IsNaN(MeetingMainHelper.Instance.LastWindowLeft))
            {
                this.Left = SystemParameters.WorkArea.Width - this.Width - 10;
                this.Top = 10;
            }
            else
            {
                this.Top = MeetingMainHelper.Instance.LastWindowTop;
                this.Left = MeetingMainHelper.Instance.LastWindowLeft;
            }
            // Written back so the helper always holds the position in use; Window_StateChanged
            // later persists exactly these values.
            MeetingMainHelper.Instance.LastWindowTop = Top;
            MeetingMainHelper.Instance.LastWindowLeft = Left;

            // Bindings in the XAML resolve against the shared OfficeAreaDC singleton, so every
            // instance of this window shows the same data.
            this.DataContext = OfficeAreaDC.Instance;

            // These subscriptions are removed in Window_Unloaded; the singletons hold a reference
            // to this window until then.
            CommonDC.Instance.SetHYUnRead += Instance_SetHYUnRead;
            CommonDC.Instance.SetHYRead += Instance_SetHYRead;
            CommonDC.Instance.NotifyGlitter += Instance_NotifyGlitter;
            CommonDC.Instance.UnReadContacCount = CommonDC.Instance.UnReadContacCount;
        }

        private void ChangeStyle()
        {
            // Only a ClientAuthority of 0 swaps the icon for the AppIcon_hy_red resource; any
            // other value keeps the icon set in XAML. FindResource throws if the key cannot be
            // found.
            if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                this.Icon = this.FindResource("AppIcon_hy_red") as ImageSource;
            }
        }

        /// <summary>
        /// Reacts to a 4060 message for a meeting room. A message whose SMeetingId matches no entry
        /// in MeetingRooms is ignored. BIsLock chooses the path: true sends an enter request and
        /// restores the main window, false sends an application to enter and shows the application
        /// window.
        /// </summary>
        private void OfficeAreaDI_Event4060(RECEIVE4060 r4060)
        {
            // GetMainWindow may return null; then the null-conditional yields null, the comparison
            // with true is false, and this window handles the message.
            if (OfficeAreaHelper.Instance.GetMainWindow()?.IsVisible == true) return;// the shown office window handles it
            var selArea = OfficeAreaDC.Instance.MeetingRooms.FirstOrDefault(p => p.AreaId == r4060.SMeetingId);
            if (selArea != null)
            {
                if (r4060.BIsLock)
                {
                    JObject o = new JObject();
                    o.Add("id", selArea.AreaId);
                    o.Add("flag", "");
                    string json = JsonConvert.SerializeObject(o);
                    // The enter command goes out first, then RestoreMainWindow, both with the pipe
                    // command codes; the flag field is sent as an empty string.
                    PipeHelper.Instance.SendPipeContent(CapabilityEnum.EnterMeetingOpa, json);

                    PipeHelper.Instance.SendPipeContent((int)PipeCommand.RestoreMainWindow, "");
                }
                else
                {
                    // Only one application can be pending. A non-null ApplyEnterMeetingRoom blocks
                    // a second one, and the message box names the room already applied for,
                    // formatted into the applingOneAndCannotAnother resource string.
                    if (OfficeAreaDC.Instance.ApplyEnterMeetingRoom != null)
                    {
                        InfoBox.Show(string.Format(Application.Current.Resources["applingOneAndCannotAnother"].ToString(), OfficeAreaDC.Instance.ApplyEnterMeetingRoom.AreaName), "", MessageBoxButton.OK);
                        return;
                    }
                    JObject jo = new JObject();
                    jo.Add("sMeetingID", selArea.AreaId);
                    // bApplyFor is sent as the string "true", not a JSON boolean.
                    jo.Add("bApplyFor", "true");
                    string json = JsonConvert.SerializeObject(jo);
                    PipeHelper.Instance.SendPipeContent(CapabilityEnum.EnterMeetingRoomApply, json);
                    // Recorded after sending, so every later unlocked 4060 message is refused by
                    // the check above until ApplyEnterMeetingRoom is set back to null.
                    OfficeAreaDC.Instance.ApplyEnterMeetingRoom = selArea;

                    ApplyEnterMeetingRoomHelper.Instance.ShowMainWindow(null);
                }

            }
        }
        #endregion

        private void Instance_SetHYRead()
        {
            // Hidden keeps the dot's layout space, so the surrounding layout does not shift when
            // it toggles.
            ellUnread.Visibility = Visibility.Hidden;
        }

        private void Instance_SetHYUnRead()
        {
            ellUnread.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 未读信息：闪烁，弹出消息提示框，播放提示音
        /// </summary>
        private void Instance_NotifyGlitter()
        {
            // The two settings act independently: Xxxtptbtx controls the unread dot and Xxxtsy the
            // sound. The dot is shown when the address book window does not exist or exists but is
            // not active; when it is active the user is already looking at the messages.
            if (SettingDC.Instance.Setting.Xxxtptbtx)
            {
                if (AddressBookHelper.Instance.GetMainWindow() == null || (AddressBookHelper.Instance.GetMainWindow() != null && !AddressBookHelper.Instance.GetMainWindow().IsActive))
                {
                    Instance_SetHYUnRead();
                }
            }

            if (SettingDC.Instance.Setting.Xxxtsy)
            {
                PlayAudio();
            }
        }
        private void PlayAudio()
        {
            // Each call builds a new player for Resources\msg.wav under the application base
            // directory. Play returns without waiting for the sound to finish, so the UI thread is
            // not held.
            msgPlayer = new SoundPlayer();
            msgPlayer.SoundLocation = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\msg.wav");
            msgPlayer.LoadAsync();
            msgPlayer.Play();
        }

        /// <summary>
        /// 窗体关闭的时候回收资源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches every handler attached in the constructor. Without this the singletons
            // would keep calling into this window after it is unloaded.
            OfficeAreaDI.Event4060 -= OfficeAreaDI_Event4060;
            CommonDC.Instance.SetHYUnRead -= Instance_SetHYUnRead;
            CommonDC.Instance.SetHYRead -= Instance_SetHYRead;
            CommonDC.Instance.NotifyGlitter -= Instance_NotifyGlitter;
        }

        private void RefreshMettingRoom()
        {
            // Sends the meeting-room menu request with an empty payload. It is called from the UI
            // thread on load and show, and from the polling thread every 30 seconds.
            PipeHelper.Instance.SendPipeContent(CapabilityEnum.Menu_MeetingRooms, "");
        }

        /// <summary>
        /// 窗体左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not pressed, and the empty catch discards
            // that and any other error here. DragMove returns only once the button is released, so
            // the checks below see the position where the window was dropped.
            try
            {
                this.DragMove();

                if (!loaded)
                {
                    return;
                }
                // A drag during a slide animation does not start docking; the animation's
                // Completed handler sets the final position.
                if (storyChangedRight || storyChangedLeft || storyChangedTop)
                {
                    return;
                }

                //让窗体贴到屏幕右边
                if (Left > SystemParameters.WorkArea.Width - this.Width + bLeft.Width)
                {
                    // Reached when the right edge hangs more than one strip width past the work
                    // area: Left > WorkArea.Width - Width + bLeft.Width. Example: width 1920,
                    // window 300, strip 10 gives a limit of 1630, so a drop at Left 1640 docks
                    // right. All six state flags are cleared first so that no earlier dock side
                    // survives.
                    isHideRight = false;
                    isShowRight = false;
                    isHideLeft = false;
                    isShowLeft = false;
                    isHideTop = false;
                    isShowTop = false;
                    RightHide();
                }
                //让窗体贴到屏幕顶部
                else if (Top == 0)
                {
                    // Only a Top of exactly 0 docks to the top; any other Top value, negative ones
                    // included, skips this branch.
                    isHideRight = false;
                    isShowRight = false;
                    isHideLeft = false;
                    isShowLeft = false;
                    isHideTop = false;
                    isShowTop = false;
                    TopHide();
                }
                //让窗体贴到屏幕左边
                else if (Left < -bLeft.Width)
                {
                    // Reached when more than one strip width hangs off the left edge. Example:
                    // strip 10 means a drop at Left -11 docks left, while -10 falls through to a
                    // free drop.
                    isHideRight = false;
                    isShowRight = false;
                    isHideLeft = false;
                    isShowLeft = false;
                    isHideTop = false;
                    isShowTop = false;
                    LeftHide();
                }
                else
                {
                    // A free drop is the only place the position is saved, so the saved position
                    // is never a docked one. The strips are hidden because the window is no longer
                    // docked.
                    SetWindowSizeAndLoacation();

                    isHideRight = false;
                    isShowRight = false;
                    isHideLeft = false;
                    isShowLeft = false;
                    isHideTop = false;
                    isShowTop = false;
                    bLeft.Visibility = Visibility.Hidden;
                    bRight.Visibility = Visibility.Hidden;
                    bBottom.Visibility = Visibility.Hidden;
                }
            }
            catch
            {
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The file is deleted before writing because FileMode.OpenOrCreate does not
                // truncate; longer old content would otherwise survive after the new handle text.
                // The handle is written as decimal text and exists by the time Loaded fires.
                if (System.IO.File.Exists(AppDataPathHelper.Instance.LocalBase + "\\temp_hwnd.txt"))
                {
                    System.IO.File.Delete(AppDataPathHelper.Instance.LocalBase + "\\temp_hwnd.txt");
                }
                using (System.IO.FileStream fs = new System.IO.FileStream(AppDataPathHelper.Instance.LocalBase + "\\temp_hwnd.txt", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
                {
                    System.IO.StreamWriter sw_log = new System.IO.StreamWriter(fs);
                    sw_log.WriteLine(new System.Windows.Interop.WindowInteropHelper(this).Handle.ToString());
                    //清空缓冲区
                    sw_log.Close();
                    //关闭流
                    sw_log.Dispose();
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, so polling still starts and loaded is still set.
                LogHelper.WriteErrorLog("记录MeetingMainWindow窗口指针", ex);
            }

            // One refresh right away, then the thread repeats it every 30 s until it is no longer
            // refreshPersonNum (Window_IsVisibleChanged drops it on hide).
            RefreshMettingRoom();
            // The loop compares the field with its own thread, so the thread ends once the field
            // is cleared or replaced. The check comes before the sleep, so a thread dropped during
            // its sleep sends one more refresh before it exits.
            refreshPersonNum = new Thread(new ThreadStart(() =>
            {
                while (refreshPersonNum == Thread.CurrentThread)
                {
                    Thread.Sleep(30000);
                    RefreshMettingRoom();
                }
            }));
            refreshPersonNum.Start();

            // Set last, after the first polling thread has started, so the visibility handler does
            // not start a second one during loading.
            loaded = true;
        }


        /// <summary>
        /// 记录当前窗体大小和位置
        /// </summary>
        private void SetWindowSizeAndLoacation()
        {
            // The previously saved values are kept before they are overwritten.
            lastTop = MeetingMainHelper.Instance.LastWindowTop;
            // lastTop and lastLeft receive the previous helper values; the new position then
            // overwrites the helper.
            lastLeft = MeetingMainHelper.Instance.LastWindowLeft;

            MEETINGMAINLOCATION meetingMainLocation = new MEETINGMAINLOCATION();
            meetingMainLocation.LastWindowTop = this.Top;
            meetingMainLocation.LastWindowLeft = this.Left;
            // Persists through ConfigHelper, then mirrors the same values into the helper that the
            // constructor and Window_StateChanged read.
            ConfigHelper.Instance.SetMeetingMainLocation(meetingMainLocation);
            MeetingMainHelper.Instance.LastWindowTop = meetingMainLocation.LastWindowTop;
            MeetingMainHelper.Instance.LastWindowLeft = meetingMainLocation.LastWindowLeft;
        }

        /// <summary>
        /// 窗体状态改变的时候触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Saves the position last saved by a drop or the constructor, which is where the
            // window stands when not docked at an edge.
            if (loaded)
            {
                // The pair written to config is the helper's own pair, so the helper ends
                // unchanged; the only effect is to persist it again on minimize, maximize or
                // restore.
                MEETINGMAINLOCATION meetingMainLocation = new MEETINGMAINLOCATION();
                meetingMainLocation.LastWindowTop = MeetingMainHelper.Instance.LastWindowTop;
                meetingMainLocation.LastWindowLeft = MeetingMainHelper.Instance.LastWindowLeft;
                ConfigHelper.Instance.SetMeetingMainLocation(meetingMainLocation);
                MeetingMainHelper.Instance.LastWindowTop = meetingMainLocation.LastWindowTop;
                MeetingMainHelper.Instance.LastWindowLeft = meetingMainLocation.LastWindowLeft;
            }
        }


        /// <summary>
        /// 关闭窗体按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            // The close button hides the window through its helper instead of closing it.
            MeetingMainHelper.Instance.HideMainWindow();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }

        #region 通讯录
        private void GChat_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover swaps between the chat_red2 and chat_red1 resources; the same pattern is used
            // for the settings icon.
            imgChat.Source = this.FindResource("chat_red2") as ImageSource;
        }

        private void GChat_MouseLeave(object sender, MouseEventArgs e)
        {
            imgChat.Source = this.FindResource("chat_red1") as ImageSource;
        }

        private void GChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The unread dot is cleared first. The address book opens about 222 ms later from a
            // thread-pool task, and Dispatcher.Invoke moves the window creation back to the UI
            // thread.
            Instance_SetHYRead();
            Task.Run(() =>
            {
                Thread.Sleep(222);
                this.Dispatcher.Invoke(() =>
                {
                    AddressBookHelper.Instance.ShowMainWindow(null);
                });
            });
        }

        #endregion

        #region 系统配置
        private void GSet_MouseEnter(object sender, MouseEventArgs e)
        {
            imgSet.Source = this.FindResource("set_red2") as ImageSource;
        }

        private void GSet_MouseLeave(object sender, MouseEventArgs e)
        {
            imgSet.Source = this.FindResource("set_red1") as ImageSource;
        }

        private void GSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same delayed pattern as the chat button, without touching the unread dot.
            Task.Run(() =>
            {
                Thread.Sleep(222);
                this.Dispatcher.Invoke(() =>
                {
                    SettingHelper.Instance.ShowMainWindow(null);
                });
            });
        }
        #endregion

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (loaded)
            {
                // Showing the window starts a new polling thread. Hiding it drops the current
                // one, so only one thread polls at a time. Gated on loaded because Window_Loaded
                // starts the first thread itself.
                if (e.NewValue is bool && (bool)e.NewValue)
                {
                    // e.NewValue is a boxed bool, so the type test guards the cast.
                    // IsVisibleChanged alternates between true and false, so each show follows a
                    // hide that has already dropped the previous thread.
                    RefreshMettingRoom();
                    refreshPersonNum = new Thread(new ThreadStart(() =>
                    {
                        while (refreshPersonNum == Thread.CurrentThread)
                        {
                            Thread.Sleep(30000);
                            RefreshMettingRoom();
                        }
                    }));
                    refreshPersonNum.Start();
                }
                else
                {
                    // The dropped thread notices this after its current sleep, sends one last
                    // refresh and then exits.
                    refreshPersonNum = null;
                }
            }
        }

        /// <summary>
        /// Re-hides whichever side is currently shown while docked. A drop clears all six flags, so
        /// at most one isShow flag is true here.
        /// </summary>
        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!loaded)
            {
                return;
            }
            if (storyChangedRight || storyChangedLeft || storyChangedTop)
            {
                return;
            }

            if (isShowRight)
            {
                RightHide();
            }
            else if (isShowTop)
            {
                TopHide();
            }
            else if (isShowLeft)
            {
                LeftHide();
            }
        }


        /// <summary>
        /// bLeft is the strip that stays visible while docked right, so hovering it while hidden
        /// slides the window back out.
        /// </summary>
        private void BLeft_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!loaded)
            {
                return;
            }
            if (storyChangedRight || storyChangedLeft || storyChangedTop)
            {
                return;
            }

            if (isHideRight)
            {
                RightShow();
            }
        }

        private void RightShow()
        {
            // The window is disabled and every strip is hidden while the slide runs;
            // storyChangedRight keeps the drag, hover and mouse-leave handlers from starting
            // another animation.
            this.IsEnabled = false;
            bLeft.Visibility = Visibility.Hidden;
            bRight.Visibility = Visibility.Hidden;
            bBottom.Visibility = Visibility.Hidden;
            storyChangedRight = true;
            var animation = new DoubleAnimationUsingKeyFrames();
            // Left moves to half the window off screen at 100 ms, then to fully shown at 200 ms,
            // with one strip width past the edge. Example: work area 1920, window 300, strip 10
            // gives 1770 and then 1630.
            var doublekeyFrame = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(100),
                Value = SystemParameters.WorkArea.Width - this.Width / 2
            };
            animation.KeyFrames.Add(doublekeyFrame);
            var doublekeyFrame2 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(200),
                Value = SystemParameters.WorkArea.Width - this.Width + bLeft.Width
            };
            animation.KeyFrames.Add(doublekeyFrame2);
            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.LeftProperty));
            rightShowChanged.Children.Add(animation);

            // Completed is subscribed on every run and unsubscribed in its handler, so it fires
            // once per run.
            rightShowChanged.Completed += RightShowChanged_Completed;
            rightShowChanged.Begin();

        }

        private void RightShowChanged_Completed(object sender, EventArgs e)
        {
            //释放变量引用
            rightShowChanged.Completed -= RightShowChanged_Completed;
            rightShowChanged.Children.Clear();
            // Remove ends the animation's hold on Left; until then the animated value overrides
            // any local value, so the assignment below would not take effect.
            rightShowChanged.Remove();

            this.Left = SystemParameters.WorkArea.Width - this.Width + bLeft.Width;
            isHideRight = false;
            isShowRight = true;
            // While hidden the window is topmost so the strip stays above other windows; once
            // shown it returns to normal z-order.
            this.Topmost = false;
            storyChangedRight = false;
            this.IsEnabled = true;
        }

        private void RightHide()
        {
            this.IsEnabled = false;
            bLeft.Visibility = Visibility.Hidden;
            bRight.Visibility = Visibility.Hidden;
            bBottom.Visibility = Visibility.Hidden;
            storyChangedRight = true;
            var animation = new DoubleAnimationUsingKeyFrames();
            // Left moves to half off screen at 100 ms, then to WorkArea.Width - bLeft.Width at 200
            // ms, leaving only the strip visible. Example: 1920, 300, 10 gives 1770 and then 1910.
            var doublekeyFrame = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(100),
                Value = SystemParameters.WorkArea.Width - this.Width / 2
            };
            animation.KeyFrames.Add(doublekeyFrame);
            var doublekeyFrame2 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(200),
                Value = SystemParameters.WorkArea.Width - bLeft.Width
            };
            animation.KeyFrames.Add(doublekeyFrame2);
            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.LeftProperty));
            rightHideChanged.Children.Add(animation);

            rightHideChanged.Completed += RightHideChanged_Completed;
            rightHideChanged.Begin();
        }

        private void RightHideChanged_Completed(object sender, EventArgs e)
        {
            rightHideChanged.Completed -= RightHideChanged_Completed;
            rightHideChanged.Children.Clear();
            rightHideChanged.Remove();

            // The final value is set directly because the animation was removed above. Only bLeft
            // is made visible, because it is the strip on the screen side.
            this.Left = SystemParameters.WorkArea.Width - bLeft.Width;
            bLeft.Visibility = Visibility.Visible;
            storyChangedRight = false;
            isHideRight = true;
            this.Topmost = true;
            isShowRight = false;
            this.IsEnabled = true;
        }

        /// <summary>
        /// bBottom is the strip that stays visible while docked to the top.
        /// </summary>
        private void BBottom_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!loaded)
            {
                return;
            }
            if (storyChangedRight || storyChangedLeft || storyChangedTop)
            {
                return;
            }

            if (isHideTop)
            {
                TopShow();
            }
        }

        private void TopShow()
        {
            this.IsEnabled = false;
            bLeft.Visibility = Visibility.Hidden;
            bRight.Visibility = Visibility.Hidden;
            bBottom.Visibility = Visibility.Hidden;
            storyChangedTop = true;
            var animation = new DoubleAnimationUsingKeyFrames();

            //先显示超出屏幕一部分
            var doublekeyFrame = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(100),
                Value = -this.Height / 3 * 2
            };
            animation.KeyFrames.Add(doublekeyFrame);

            var doublekeyFrame2 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(200),
                Value = -this.Height / 3
            };
            animation.KeyFrames.Add(doublekeyFrame2);

            //整体往下平移
            var doublekeyFrame3 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(300),
                Value = 0
            };
            animation.KeyFrames.Add(doublekeyFrame3);

            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.TopProperty));
            topShowChanged.Children.Add(animation);

            topShowChanged.Completed += TopShowChanged_Completed;
            topShowChanged.Begin();

        }

        private void TopShowChanged_Completed(object sender, EventArgs e)
        {
            //释放变量引用
            topShowChanged.Completed -= TopShowChanged_Completed;
            topShowChanged.Children.Clear();
            // Removes the animation so the direct Top assignment below holds.
            topShowChanged.Remove();

            this.Top = 0;
            isHideTop = false;
            isShowTop = true;
            this.Topmost = false;
            storyChangedTop = false;
            this.IsEnabled = true;
        }

        private void TopHide()
        {
            this.IsEnabled = false;
            bLeft.Visibility = Visibility.Hidden;
            bRight.Visibility = Visibility.Hidden;
            bBottom.Visibility = Visibility.Hidden;
            storyChangedTop = true;
            var animation = new DoubleAnimationUsingKeyFrames();

            // Top moves from 0 in three equal steps to bBottom.Height - Height, leaving only the
            // bottom strip on screen. Example: strip 10 and height 600 give about -196.7, -393.3
            // and then -590.
            var doublekeyFrame = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(100),
                Value = (bBottom.Height - this.Height) / 3
            };
            animation.KeyFrames.Add(doublekeyFrame);

            var doublekeyFrame2 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(200),
                Value = (bBottom.Height - this.Height) / 3 * 2
            };
            animation.KeyFrames.Add(doublekeyFrame2);

            var doublekeyFrame3 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(300),
                Value = bBottom.Height - this.Height
            };
            animation.KeyFrames.Add(doublekeyFrame3);

            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.TopProperty));
            topHideChanged.Children.Add(animation);

            topHideChanged.Completed += TopHideChanged_Completed;
            topHideChanged.Begin();
        }

        private void TopHideChanged_Completed(object sender, EventArgs e)
        {
            topHideChanged.Completed -= TopHideChanged_Completed;
            topHideChanged.Children.Clear();
            topHideChanged.Remove();

            // Only bBottom is shown, and the window stays topmost while hidden.
            this.Top = bBottom.Height - this.Height;
            bBottom.Visibility = Visibility.Visible;
            isHideTop = true;
            isShowTop = false;
            this.Topmost = true;
            storyChangedTop = false;
            this.IsEnabled = true;
        }

        /// <summary>
        /// bRight is the strip that stays visible while docked left.
        /// </summary>
        private void BRight_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!loaded)
            {
                return;
            }
            if (storyChangedRight || storyChangedLeft || storyChangedTop)
            {
                return;
            }

            if (isHideLeft)
            {
                LeftShow();
            }
        }

        private void LeftShow()
        {
            this.IsEnabled = false;
            bLeft.Visibility = Visibility.Hidden;
            bRight.Visibility = Visibility.Hidden;
            bBottom.Visibility = Visibility.Hidden;
            storyChangedLeft = true;
            var animation = new DoubleAnimationUsingKeyFrames();

            // Left moves to -Width/2 at 100 ms, then to -bLeft.Width at 200 ms. The left side uses
            // bLeft's width for its overhang. Example: width 300 and strip 10 give -150 and then
            // -10.
            var doublekeyFrame = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(100),
                Value = -(this.Width / 2)
            };
            animation.KeyFrames.Add(doublekeyFrame);

            //整体往右平移
            var doublekeyFrame2 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(200),
                Value = -bLeft.Width
            };
            animation.KeyFrames.Add(doublekeyFrame2);

            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.LeftProperty));
            leftShowChanged.Children.Add(animation);

            leftShowChanged.Completed += LeftShowChanged_Completed;
            leftShowChanged.Begin();

        }

        private void LeftShowChanged_Completed(object sender, EventArgs e)
        {
            //释放变量引用
            leftShowChanged.Completed -= LeftShowChanged_Completed;
            leftShowChanged.Children.Clear();
            // Removes the animation so the direct Left assignment below holds.
            leftShowChanged.Remove();

            this.Left = -bLeft.Width;
            isHideLeft = false;
            isShowLeft = true;
            this.Topmost = false;
            storyChangedLeft = false;
            this.IsEnabled = true;
        }

        private void LeftHide()
        {
            this.IsEnabled = false;
            bLeft.Visibility = Visibility.Hidden;
            bRight.Visibility = Visibility.Hidden;
            bBottom.Visibility = Visibility.Hidden;
            storyChangedLeft = true;
            var animation = new DoubleAnimationUsingKeyFrames();

            // Left moves to -Width/2 at 100 ms, then to bLeft.Width - Width at 200 ms, so one
            // strip width stays on screen. Example: 300 and 10 give -150 and then -290.
            var doublekeyFrame = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(100),
                Value = -this.Width / 2
            };
            animation.KeyFrames.Add(doublekeyFrame);

            var doublekeyFrame2 = new LinearDoubleKeyFrame()
            {
                KeyTime = TimeSpan.FromMilliseconds(200),
                Value = bLeft.Width - this.Width
            };
            animation.KeyFrames.Add(doublekeyFrame2);

            Storyboard.SetTarget(animation, this);
            Storyboard.SetTargetProperty(animation, new PropertyPath(Window.LeftProperty));
            leftHideChanged.Children.Add(animation);

            leftHideChanged.Completed += LeftHideChanged_Completed;
            leftHideChanged.Begin();
        }

        private void LeftHideChanged_Completed(object sender, EventArgs e)
        {
            leftHideChanged.Completed -= LeftHideChanged_Completed;
            leftHideChanged.Children.Clear();
            leftHideChanged.Remove();

            // Only bRight is shown, because it is the window's edge that remains on screen when
            // docked left.
            this.Left = bLeft.Width - this.Width;
            bRight.Visibility = Visibility.Visible;
            isHideLeft = true;
            isShowLeft = false;
            this.Topmost = true;
            storyChangedLeft = false;
            this.IsEnabled = true;
        }

        /// <summary>
        /// 窗体获得焦点的时候（主要是如果通知栏在闪烁，那么点击窗体后停止闪烁）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Activated(object sender, EventArgs e)
        {
            // Any activation of this window, by click or otherwise, stops the notification-area
            // icon flashing.
            LoginHelper.Instance.StopNotifyIcon();
        }
    }
}
