/*
 * Row of the contact picker. Hovering swaps the row background and divider colours, and a click
 * toggles the bound contact in or out of the group selection. ClientAuthority 0 gets the red
 * checkbox style.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Entity;
using DataCache;

namespace View.AddressBook.Chat.Group
{
    /// <summary>
    /// GroupContactAddItem.xaml 的交互逻辑
    /// 选人列表 列表的Template
    /// </summary>
    public partial class GroupContactAddItem : UserControl
    {
        public GroupContactAddItem()
        {
            InitializeComponent();
            //获取登录客户端信息
            if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                cb.Style = FindResource("CheckBoxStyle_red") as Style;
            }
        }

        private void BorderMain_MouseEnter(object sender, MouseEventArgs e)
        {
            gMain.Background = new SolidColorBrush(Color.FromRgb(0xF5, 0xF5, 0xF5));
            rectLine.Fill = Brushes.Transparent;
        }

        private void BorderMain_MouseLeave(object sender, MouseEventArgs e)
        {
            gMain.Background = Brushes.White;
            rectLine.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0xEF, 0xF2));
        }

        private void BorderMain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ContactInfo c = this.DataContext as ContactInfo;

            // Contacts with GroupEnabled false, such as members locked by GroupContactItemAddDT,
            // ignore clicks.
            if (!c.GroupEnabled)
            {
                return;
            }

            //取消选中
            if (c.GroupCheck)
            {
                // Both selection lists and SelectGroupCount change together, so the count keeps
                // matching the number of checked contacts. Unchecking removes the contact from
                // both lists; checking adds it to both.
                c.GroupCheck = false;
                DataCache.AddressBookDC.Instance.GroupContacts.Remove(c);
                DataCache.AddressBookDC.Instance.GroupEditContacts.Remove(c);
                AddressBookDC.Instance.SelectGroupCount--;
            }
            else
            {
                c.GroupCheck = true;
                DataCache.AddressBookDC.Instance.GroupContacts.Add(c);
                DataCache.AddressBookDC.Instance.GroupEditContacts.Add(c);
                AddressBookDC.Instance.SelectGroupCount++;
            }
        }
    }
}
