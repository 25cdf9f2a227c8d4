/*
 * Code-behind for a contact browser. The ContactData CollectionViewSource is filtered by the
 * search box text, and each change of that text refreshes its view. Clicking a contact switches to
 * the detail grid and hides the title; clicking a department switches back to the avatar grid.
 * Mouse wheel events from the inner list views are re-raised on the outer scroll viewers, so the
 * page scrolls instead of the list.
 */
using DataCache;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using View.Pipe;

namespace View.AddressBook
{
    /// <summary>
    /// Contact.xaml 的交互逻辑
    /// </summary>
    public partial class Contact : UserControl
    {
        /// <summary>
        /// Assigned in UserControl_Loaded; SbTxt_SearchTextChanged relies on it being set.
        /// </summary>
        private CollectionViewSource cvs;
        public Contact()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cvs = (CollectionViewSource)this.Resources["ContactData"];
        }

        private void LvDepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // More than six items centre the department contacts list; six or fewer align it left.
            if (lvDepartmentContacts.Items.Count > 6)
            {
                lvDepartmentContacts.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                lvDepartmentContacts.HorizontalAlignment = HorizontalAlignment.Left;
            }
        }

        private void ContactData_Filter(object sender, FilterEventArgs e)
        {
            var searchText = sbTxt.SearchText;
            // Items that are not ContactInfo leave Accepted untouched.
            var contactInfo = e.Item as Entity.ContactInfo;
            if (contactInfo != null)
            {
                // An empty search shows every contact.
                if (string.IsNullOrEmpty(searchText))
                    e.Accepted = true;
                else
                {
                    // A contact matches if its GroupTag equals the upper-cased search text
                    // exactly, or if its name contains the text (case-sensitive); a contact with
                    // a null Name matches only on its GroupTag.
                    e.Accepted = contactInfo.GroupTag == searchText.ToUpper() || (contactInfo.Name != null && contactInfo.Name.Contains(searchText));
                }
            }
        }

        private void SbTxt_SearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Refresh runs ContactData_Filter again for every item against the new text.
            cvs.View.Refresh();
        }

        /// <summary>
        /// 隐藏标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContactItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Shows the detail grid in place of the title and avatars;
            // DepartmentItem_MouseLeftButtonDown reverses all three settings.
            txtTitle.Visibility = Visibility.Collapsed;
            gridAvatars.Visibility = Visibility.Collapsed;
            gridDetail.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 显示标题
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DepartmentItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            txtTitle.Visibility = Visibility.Visible;
            gridDetail.Visibility = Visibility.Collapsed;
            gridAvatars.Visibility = Visibility.Visible;
        }

        #region "滚动事件"
        /// <summary>
        /// 联系人列表向下推滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvContacts_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview as handled stops the list from scrolling itself. A MouseWheel
            // event with the same delta, raised on sv, scrolls the outer page instead.
            sv.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sv
            });
            e.Handled = true;
        }

        /// <summary>
        /// 向下推部门滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDepartment_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            sv.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sv
            });
            e.Handled = true;
        }

        /// <summary>
        /// 部门人员列表向下推滚动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LvDepartmentContacts_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same forwarding as above, but the event is raised on sv1 instead of sv.
            sv1.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = sv1
            });
            e.Handled = true;
        }
        #endregion
    }
}
