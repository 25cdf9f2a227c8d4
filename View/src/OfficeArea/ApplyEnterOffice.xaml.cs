/*
 * Code-behind for one entry-request card whose DataContext is an ApplyEnterInfo item of
 * OfficeAreaDC.Instance.ApplyEnterings. Cards with Role 0 start a looping avatar bounce when
 * loaded. Reject sends OfficeCancelRequest with the area id for Role 0, or OfficeConfirmEntering
 * with flag "2" for Role 1. Agree sends OfficeConfirmEntering with flag "1", while Confirm sends
 * nothing. Each button handler then removes the item from the shared collection and closes the
 * container window once the collection is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entity;
using System.Windows.Media.Animation;

namespace View.OfficeArea
{
    /// <summary>
    /// ApplyEnterOffice.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyEnterOffice : UserControl
    {
        /// <summary>
        /// Holds the bounce animation, which JumpAvatar fills and starts.
        /// </summary>
        Storyboard sbAvatar = new Storyboard();

        public ApplyEnterOffice()
        {
            InitializeComponent();
        }


        private DateTime dtStart = DateTime.MinValue;
        /// <summary>
        /// Pads values below 10 with a leading zero. For example, 7 becomes "07" while 12 stays
        /// "12".
        /// </summary>
        private string ConvertTime(int time)
        {
            if (time < 10)
            {
                return "0" + time.ToString();
            }
            return time.ToString();
        }


        private void JumpAvatar()
        {
            DoubleAnimationUsingKeyFrames keyFrameAnimation = new DoubleAnimationUsingKeyFrames();
            keyFrameAnimation.RepeatBehavior = RepeatBehavior.Forever;
          
            // In each 1000 ms cycle the avatar moves up 5, back to 0, down 5 and back to 0, in 250
            // ms steps, and the cycle repeats forever.
            EasingDoubleKeyFrame frame1 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(250)), Value = -5 };
            keyFrameAnimation.KeyFrames.Add(frame1);

            EasingDoubleKeyFrame frame2 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)), Value = 0 };
            keyFrameAnimation.KeyFrames.Add(frame2);

            EasingDoubleKeyFrame frame3 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(750)), Value = 5 };
            keyFrameAnimation.KeyFrames.Add(frame3);

            EasingDoubleKeyFrame frame4 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(1000)), Value = 0 };
            keyFrameAnimation.KeyFrames.Add(frame4);

            Storyboard.SetTarget(keyFrameAnimation, this.imgAvatar);
            // The path requires imgAvatar's RenderTransform to be a TransformGroup whose first
            // child is a TranslateTransform. Otherwise the animation cannot resolve its target.
            Storyboard.SetTargetProperty(keyFrameAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(TranslateTransform.Y)"));
            sbAvatar.Children.Add(keyFrameAnimation);
            sbAvatar.Begin();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext is cast with as, so it must already be an ApplyEnterInfo when Loaded
            // fires. Any other value gives null here and the property read fails.
            if ((DataContext as ApplyEnterInfo).Role == 0)
            {
                JumpAvatar();
            }
        }

        private void BtnReject_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ApplyEnterInfo ai = DataContext as ApplyEnterInfo;
            // A Role other than 0 or 1 sends nothing, but the card is still removed below.
            if (ai.Role == 0)
            {
                Pipe.PipeHelper.Instance.SendPipeContent((int)Pipe.SendCommand.OfficeCancelRequest, ai.MyArea.AreaId);
            }
            else if (ai.Role == 1)
            {
                JObject jo = new JObject();
                jo.Add("sUserID", ai.MyContact.Id);
                jo.Add("sMeetingID", ai.MyArea.AreaId);
                jo.Add("flag", "2");
                string str = JsonConvert.SerializeObject(jo);
                Pipe.PipeHelper.Instance.SendPipeContent((int)Pipe.SendCommand.OfficeConfirmEntering, str);
            }
            // Removing the item drops this card from the bound list. Once no requests remain, the
            // container window is closed.
            DataCache.OfficeAreaDC.Instance.ApplyEnterings.Remove(ai);
            if (DataCache.OfficeAreaDC.Instance.ApplyEnterings.Count == 0)
            {
                ApplyEnterContainerHelper.Instance.CloseMainWindow();
            }
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // Confirm only dismisses the card and sends no pipe message.
            DataCache.OfficeAreaDC.Instance.ApplyEnterings.Remove(DataContext as ApplyEnterInfo);
            if (DataCache.OfficeAreaDC.Instance.ApplyEnterings.Count == 0)
            {
                ApplyEnterContainerHelper.Instance.CloseMainWindow();
            }
        }

        private void BtnAgree_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ApplyEnterInfo ai = DataContext as ApplyEnterInfo;
            JObject jo = new JObject();
            jo.Add("sUserID", ai.MyContact.Id);
            jo.Add("sMeetingID", ai.MyArea.AreaId);
            // Flag "1" is sent on agree, while BtnReject sends flag "2" for the same command.
            jo.Add("flag", "1");
            string str = JsonConvert.SerializeObject(jo);
            Pipe.PipeHelper.Instance.SendPipeContent((int)Pipe.SendCommand.OfficeConfirmEntering, str);
            DataCache.OfficeAreaDC.Instance.ApplyEnterings.Remove(ai);
            if (DataCache.OfficeAreaDC.Instance.ApplyEnterings.Count == 0)
            {
                ApplyEnterContainerHelper.Instance.CloseMainWindow();
            }
        }
    }
}
