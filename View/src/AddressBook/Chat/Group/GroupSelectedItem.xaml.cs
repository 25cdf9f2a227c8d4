/*
 * Shows one contact row in the group-send picker, with the same hover tint as the other pickers. A
 * click on a contact whose GroupEnabled is false does nothing. Otherwise it toggles GroupCheck and
 * applies the matching change to two shared lists, GroupContacts and GroupEditContacts, plus the
 * SelectGroupCount counter.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CustomControl;
using Common;
using Entity;
using DataCache;

namespace View.AddressBook.Chat.Group
{
    /// <summary>
    /// 群发选择面板
    /// </summary>
    public partial class GroupSelectedItem : UserControl
    {
        public GroupSelectedItem()
        {
            InitializeComponent();
        }

        private void BorderMain_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            gMain.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            rectLine.Fill = Brushes.Transparent;
        }

        private void BorderMain_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            gMain.Background = Brushes.White;
            rectLine.Fill = new SolidColorBrush(Color.FromRgb(238, 239, 242));
        }

        private void BorderMain_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ContactInfo contact = this.DataContext as ContactInfo;
            if (!contact.GroupEnabled)//存在的群发消息标记不允许选中
            {
                return;
            }
            // GroupCheck decides the direction of the toggle: a checked contact is removed, and an
            // unchecked one is added.
            if (contact.GroupCheck)
            {
                contact.GroupCheck = false;
                // Both lists are updated on every toggle, so a contact checked here is taken back
                // out of each when it is unchecked.
                DataCache.AddressBookDC.Instance.GroupContacts.Remove(contact);
                DataCache.AddressBookDC.Instance.GroupEditContacts.Remove(contact);
                DataCache.AddressBookDC.Instance.SelectGroupCount--;
            }
            else
            {
                contact.GroupCheck = true;
                DataCache.AddressBookDC.Instance.GroupContacts.Add(contact);
                // Adding to both lists here mirrors the two removals above, so the lists stay in
                // step for contacts toggled through this row.
                DataCache.AddressBookDC.Instance.GroupEditContacts.Add(contact);
                DataCache.AddressBookDC.Instance.SelectGroupCount++;
            }
        }
    }
}
