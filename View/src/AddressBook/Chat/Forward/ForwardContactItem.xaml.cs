/*
 * Toggles one contact's forward selection when its row is pressed, keeping the shared
 * ForwardContacts list and SelectForwardCount in step with the contact's ForwardCheck flag. The
 * hover handlers only swap the row background and the divider color.
 */
namespace View.AddressBook.Chat.Forward
{
    public partial class ForwardContactItem : System.Windows.Controls.UserControl
    {
        public ForwardContactItem()
        {
            this.InitializeComponent();
            // When ClientAuthority is 0, the checkbox takes the CheckBoxStyle_red resource; any
            // other value keeps the style set in markup.
            if(DataCache.CommonDC.Instance.ClientInfo.ClientAuthority == 0)
                this.cb.Style = this.FindResource("CheckBoxStyle_red") as System.Windows.Style;
        }

        private void BorderMain_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gMain.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(245, 245, 245));
            // The divider is hidden while the row is hovered, so the gray background is unbroken;
            // MouseLeave restores the divider.
            this.rectLine.Fill = System.Windows.Media.Brushes.Transparent;
        }

        private void BorderMain_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.gMain.Background = System.Windows.Media.Brushes.White;
            this.rectLine.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 239, 242));
        }

        private void BorderMain_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Entity.ContactInfo c = this.DataContext as Entity.ContactInfo;
            // The flag, the list membership and the counter change together, so pressing the same
            // row twice leaves the list and count as they were.
            if(c.ForwardCheck)
            {
                c.ForwardCheck = false;
                DataCache.AddressBookDC.Instance.ForwardContacts.Remove(c);
                DataCache.AddressBookDC.Instance.SelectForwardCount -- ;
            }
            else
            {
                c.ForwardCheck = true;
                DataCache.AddressBookDC.Instance.ForwardContacts.Add(c);
                DataCache.AddressBookDC.Instance.SelectForwardCount++;
            }
        }
    }
}
