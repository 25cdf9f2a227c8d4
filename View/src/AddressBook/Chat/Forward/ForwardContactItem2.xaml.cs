/*
 * Shows one contact in the contact picker for forwarding. Clicking the item toggles that contact
 * in the shared forward selection in AddressBookDC. Hovering shades the row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace View.AddressBook.Chat.Forward
{
    /// <summary>
    /// ForwardContactItem2.xaml 的交互逻辑
    /// </summary>
    public partial class ForwardContactItem2 : UserControl
    {
        public ForwardContactItem2()
        {
            InitializeComponent();

            // Internal-authority clients get the red checkbox style; FindResource throws if
            // "CheckBoxStyle_red" cannot be resolved.
            if (DataCache.CommonDC.Instance.ClientInfo.ClientAuthority == (int)CustomEnum.CommonEnum.CLIENT_AUTHORITY.INTERNAL)
            {
                cb.Style = this.FindResource("CheckBoxStyle_red") as Style;
            }
        }

        private void BorderMain_MouseEnter(object sender, MouseEventArgs e)
        {
            // On hover, shade the row light grey and hide the bottom divider so the row reads as
            // one block.
            gMain.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            rectLine.Fill = Brushes.Transparent;
        }

        private void BorderMain_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the resting look: white background and a visible grey divider.
            gMain.Background = Brushes.White;
            rectLine.Fill = new SolidColorBrush(Color.FromRgb(238, 239, 242));
        }

        private void BorderMain_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The DataContext must be an Entity.ContactInfo, because the cast yields null
            // otherwise.
            var curContact = this.DataContext as Entity.ContactInfo;
            // The flag, the ForwardContacts list and SelectForwardCount change together, so the
            // count stays equal to the number of selected contacts.
            if (curContact.ForwardCheck)
            {
                //移除联系人
                curContact.ForwardCheck = false;
                DataCache.AddressBookDC.Instance.ForwardContacts.Remove(curContact);
                DataCache.AddressBookDC.Instance.SelectForwardCount--;
            }
            else
            {
                //添加联系人
                curContact.ForwardCheck = true;
                DataCache.AddressBookDC.Instance.ForwardContacts.Add(curContact);
                DataCache.AddressBookDC.Instance.SelectForwardCount++;

            }
        }
    }
}
