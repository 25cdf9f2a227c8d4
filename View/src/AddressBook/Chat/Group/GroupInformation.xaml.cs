/*
 * Shows and edits the selected chat group's details, bound to ChatDC.Instance.SelectContact.
 * Clicking the icon unlocks the name box and swaps in a save button. Saving a non-blank name sends
 * code 1061 with the group id and the trimmed name, then locks the box again. Quitting asks for
 * confirmation first and then sends code 1063. Unloading resets check and enabled flags on the
 * shared lists and empties the two address-book lists.
 */
namespace View.AddressBook.Chat.Group
{
    public partial class GroupInformation : System.Windows.Controls.UserControl
    {
        public GroupInformation()
        {
            this.InitializeComponent();
            this.DataContext = DataCache.ChatDC.Instance.SelectContact;
            // ChangeStyle runs after InitializeComponent because it sets properties on elements
            // named in markup.
            ChangeStyle();
        }

        private void ChangeStyle()
        {
            // Only a ClientAuthority of 0 switches the title to black text on white, shows the
            // divider and uses a 16 by 16 black close image; any other value keeps the markup
            // look.
            if(DataCache.CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                this.txtAreaName.Foreground = System.Windows.Media.Brushes.Black;
                this.grid_title.Background = System.Windows.Media.Brushes.White;
                this.lbl_line.Visibility = System.Windows.Visibility.Visible;
                this.btnClose.Width = this.btnClose.Height = 16;
                this.btnClose.ContentImage = this.btnClose.NormalImage = this.FindResource("close_black") as System.Windows.Media.ImageSource;
            }
        }

        private void BtnClose_CCClick(object sender, System.Windows.RoutedEventArgs e)
        {
            AddressBook.AddressBookHelper.Instance.CloseMdi(this);
        }

        private void IIco_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.tbGroupName.IsEnabled = true;
            this.tbGroupName.BorderThickness = new System.Windows.Thickness(1);
            // Focus comes after IsEnabled is set, because a disabled element cannot take keyboard
            // focus.
            this.tbGroupName.Focus();
            this.iIco.Visibility = System.Windows.Visibility.Collapsed;
            this.btnSave.Visibility = System.Windows.Visibility.Visible;
        }

        private void BtnQuitGroup_CCButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing happens unless the user answers Yes; the prompt and the caption text come
            // from the quitGroupTip and alert application resources.
            if (CustomControl.InfoBox.Show(System.Windows.Application.Current.Resources["quitGroupTip"].ToString(), System.Windows.Application.Current.Resources["alert"].ToString(), System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
            {
                // The group id is sent as a bare string, not wrapped in JSON like the other
                // messages here.
                Pipe.PipeHelper.Instance.SendPipeContent(1063, (this.DataContext as Entity.ContactInfo).GroupId);
                AddressBookHelper.Instance.CloseMdi(this);
            }
        }

        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            foreach (Entity.ContactInfo c in DataCache.AddressBookDC.Instance.GroupContacts)
            {
                c.GroupCheck = false;
                c.GroupEnabled = true;
            }
            foreach (Entity.ContactInfo c in DataCache.AddressBookDC.Instance.GroupEditContacts)
            {
                c.GroupCheck = false;
                c.GroupEnabled = true;
            }
            foreach (Entity.ContactInfo c in DataCache.ChatDC.Instance.SelectContact.GroupContacts)
            {
                c.GroupCheck = false;
                c.GroupEnabled = true;
            }
            DataCache.AddressBookDC.Instance.SelectGroupCount = 0;
            DataCache.AddressBookDC.Instance.GroupContacts.Clear();
            DataCache.AddressBookDC.Instance.GroupEditContacts.Clear();
        }

        private void BtnSave_CCButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // A blank or whitespace-only name keeps the box editable and shows the enterGroupName
            // prompt instead of sending anything.
            if(!string.IsNullOrWhiteSpace(this.tbGroupName.Text))
            {
                this.tbGroupName.IsEnabled = false;
                this.tbGroupName.BorderThickness = new System.Windows.Thickness(0);
                // The group id is read from the name box's own data context, which it inherits
                // from SelectContact unless markup sets another one.
                Entity.ContactInfo c = this.tbGroupName.DataContext as Entity.ContactInfo;
                Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();
                json.Add("sGroupID", c.GroupId);
                json.Add("sGroupName", this.tbGroupName.Text.Trim());
                // This message goes through SendPipeUtf8Content, while the member and quit
                // messages use SendPipeContent.
                Pipe.PipeHelper.Instance.SendPipeUtf8Content(1061, Newtonsoft.Json.JsonConvert.SerializeObject(json));
                // The view returns to read-only mode only after a name has been sent.
                this.btnSave.Visibility = System.Windows.Visibility.Collapsed;
                this.iIco.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                CustomControl.InfoBox.Show(System.Windows.Application.Current.Resources["enterGroupName"].ToString(), "", System.Windows.MessageBoxButton.OK);
            }
        }
    }
}
