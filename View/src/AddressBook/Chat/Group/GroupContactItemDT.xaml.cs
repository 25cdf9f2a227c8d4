/*
 * A click on a group member's avatar or name opens that contact's details. Both handlers do the
 * same steps: send ContactClick with the contact's Id over the pipe, set ShowDetailClose, and show
 * a 480 by 470 ContactDetail bound to the contact.
 */
using System.Windows;
using Entity;
using View.Pipe;
using DataCache;

namespace View.AddressBook.Chat.Group
{
    /// <summary>
    /// GroupContactItemDT.xaml 的交互逻辑
    /// </summary>
    public partial class GroupContactItemDT : ResourceDictionary
    {
        private void ImgAvatar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The clicked element's DataContext is the contact of that row.
            ContactInfo cc = (sender as System.Windows.Controls.Image).DataContext as ContactInfo;

            PipeHelper.Instance.SendPipeContent(PipeContentCode.ContactClick, cc.Id);
            cc.ShowDetailClose = true;
            ContactDetail detail = new ContactDetail();
            detail.Width = 480;
            detail.Height = 470;

            detail.DataContext = cc;

            AddressBookHelper.Instance.ShowMdi(detail);
        }

        private void TxtContactName_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ContactInfo cc = (sender as System.Windows.Controls.TextBlock).DataContext as ContactInfo;

            Pipe.PipeHelper.Instance.SendPipeContent(PipeContentCode.ContactClick, cc.Id);
            cc.ShowDetailClose = true;
            ContactDetail detail = new ContactDetail();
            detail.Width = 480;
            detail.Height = 470;

            detail.DataContext = cc;

            AddressBookHelper.Instance.ShowMdi(detail);
        }
    }
}
