/*
 * A hoverable tile for one office area, bound to an AreaInfo DataContext. Hovering enlarges the
 * image, highlights the border and name, and shows the go-to mask unless the area's IsHere is set;
 * leaving reverses all of this. A click is ignored while an application is pending. Otherwise, for
 * an area managed by another user, it either reports an existing Role 0 entry or records the area
 * as applied for and sends a lock request over the pipe. Any other area is entered at once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DataCache;
using Entity;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CustomControl;
using View.Pipe;

namespace View.OfficeArea
{
    /// <summary>
    /// OfficeItem.xaml 的交互逻辑
    /// </summary>
    public partial class OfficeItem : UserControl
    {
        public OfficeItem()
        {
            InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            bArea.BorderThickness = new Thickness(2);
            txtAreaName.Foreground = new BrushConverter().ConvertFromString("#1282F1") as Brush;
            txtAreaName.FontSize = 16;

            ScaleAnimation(imgScale, 1.1);

            // DataContext must be an AreaInfo; any other value makes the cast null and this read
            // throws.
            if ((this.DataContext as AreaInfo).IsHere)
            {
                gridGotoMask.Visibility = Visibility.Collapsed;
            }
            else
            {
                gridGotoMask.Visibility = Visibility.Visible;
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            bArea.BorderThickness = new Thickness(0);
            gridGotoMask.Visibility = Visibility.Collapsed;
            txtAreaName.Foreground = new BrushConverter().ConvertFromString("#333333") as Brush;
            txtAreaName.FontSize = 14;

            // Shrinking back takes 0.2 seconds, half the default 0.4 used for growing.
            ScaleAnimation(imgScale, 1, 0.2);
        }

        /// <summary>
        /// X and Y get the same target so scaling stays uniform; each BeginAnimation replaces the
        /// running one, so leaving mid-grow shrinks from the current size.
        /// </summary>
        private void ScaleAnimation(ScaleTransform scale, double to, double du=0.4)
        {
            scale.BeginAnimation(ScaleTransform.ScaleXProperty, new DoubleAnimation()
            {
                To = to,
                Duration = TimeSpan.FromSeconds(du),
            });
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, new DoubleAnimation()
            {
                To = to,
                Duration = TimeSpan.FromSeconds(du),
            });
        }

        private void CCButton_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // A non-empty ApplyOfficeId marks a pending request, so further clicks do nothing.
            if (!string.IsNullOrEmpty(OfficeAreaDC.Instance.ApplyOfficeId))
            {
                return;
            }
            AreaInfo area = (this.DataContext as AreaInfo);
            if (!string.IsNullOrEmpty(area.ManagerId) && area.ManagerId != AddressBookDC.Instance.LoginUser.Id)
            {
                var itemInApplyEnter = OfficeAreaDC.Instance.ApplyEnterings.FirstOrDefault(p => p.Role == 0);
                if (itemInApplyEnter != null)
                {
                    InfoBox.Show(string.Format(Application.Current.Resources["applingOneAndCannotAnother"].ToString(), itemInApplyEnter.MyArea.AreaName), "", MessageBoxButton.OK);
                    return;
                }

                gridGotoMask.Visibility = Visibility.Collapsed;

                #region 发送Pipe
                JObject js = new JObject();
                js.Add("id", area.AreaId);
                js.Add("flag", "lock");
                string data = JsonConvert.SerializeObject(js);

                // Set before sending so the guard at the top blocks repeat clicks.
                OfficeAreaDC.Instance.ApplyOfficeId = area.AreaId;
                PipeHelper.Instance.SendPipeContent((int)PipeCommand.SetOfficeAreaLock, data);
                #endregion
                return;
            }


            gridGotoMask.Visibility = Visibility.Collapsed;

            // Areas with no manager, or managed by the logged-in user, are entered directly.
            OfficeAreaHelper.Instance.EnterOffice(area.AreaId);
        }
    }
}
