/*
 * Shows an area as a hover-responsive card. Entering highlights the name, thickens the border,
 * grows the image and shows the go-to mask unless the bound AreaInfo is the current area, and
 * leaving undoes all of this. Clicking the mask button sends the area's id over the pipe with code
 * 1045. Both handlers read DataContext as an AreaInfo, so one must be bound.
 */
using CustomControl;
using Entity;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using View.Pipe;

namespace View.OfficeArea
{
    /// <summary>
    /// MeetingRoomItem.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingRoomItem : UserControl
    {
        public MeetingRoomItem()
        {
            InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            bArea.BorderThickness = new Thickness(2);
            txtAreaName.Foreground = new BrushConverter().ConvertFromString("#1282F1") as Brush;
            txtAreaName.FontSize = 16;
            ScaleAnimation(imgScale, 1.1);
            if ((DataContext as AreaInfo).IsHere)
            {
                gridGotoMask.Visibility = Visibility.Hidden;
            }
            else
            {
                gridGotoMask.Visibility = Visibility.Visible;
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            bArea.BorderThickness = new Thickness(0);
            // The mask is hidden on leave whatever its state, so it never stays visible after the
            // pointer exits.
            gridGotoMask.Visibility = Visibility.Hidden;
            txtAreaName.Foreground = new BrushConverter().ConvertFromString("#333333") as Brush;
            txtAreaName.FontSize = 14;
            // Shrinking back takes 0.2 seconds, half the default 0.4 used for growing.
            ScaleAnimation(imgScale, 1, 0.2);
        }

        private void ScaleAnimation(ScaleTransform scale, double to, double du = 0.4)
        {
            // No From value is set, so each animation starts from the current scale, and a leave
            // during the grow reverses smoothly from that point.
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, new DoubleAnimation { To = to, Duration = TimeSpan.FromSeconds(du) });
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, new DoubleAnimation { To = to, Duration = TimeSpan.FromSeconds(du) });
        }

        private void CCButton_CCButtonClick(object sender, RoutedEventArgs e)
        {
            gridGotoMask.Visibility = Visibility.Hidden;
            AreaInfo area = DataContext as AreaInfo;
            PipeHelper.Instance.SendPipeContent(1045, area.AreaId);
        }
    }
}
