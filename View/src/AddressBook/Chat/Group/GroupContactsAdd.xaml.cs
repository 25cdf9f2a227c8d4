/*
 * Lets the user pick contacts to add to the selected chat group. A CollectionViewSource resource
 * filters the shared AddressBookDC.Instance data by the search text and always hides the logged-in
 * user. Confirm appends the chosen GroupEditContacts to the group's members, rewrites the count
 * and sends one pipe message with their ids when at least one was chosen. Every exit closes the
 * MDI view, and unloading clears the shared selection state.
 */
namespace View.AddressBook.Chat.Group
{
    public partial class GroupContactsAdd : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This field is set in Window_Loaded and stays null until then, so SbTxt_TextChanged
        /// depends on loading having run first.
        /// </summary>
        System.Windows.Data.CollectionViewSource cvs;
        public GroupContactsAdd()
        {
            this.InitializeComponent();
            // The data context is the shared address-book cache, so selections made here are kept
            // in AddressBookDC.Instance and not in this control.
            this.DataContext = DataCache.AddressBookDC.Instance;
        }
        private void ContactData_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            string tag = this.sbTxt.SearchText;
            Entity.ContactInfo c = e.Item as Entity.ContactInfo;
            if (c != null)
            {
                // The logged-in user is rejected whatever the search text is.
                if (c.Id != DataCache.AddressBookDC.Instance.LoginUser.Id)
                {
                    // An empty or null search shows every other contact.
                    if (string.IsNullOrEmpty(tag))
                    {
                        e.Accepted = true;
                        return;
                    }
                    // Matches when the group tag equals the search text in upper case, or when
                    // the name (if any) contains it case-sensitively. For example, "a" matches a
                    // contact whose tag is "A".
                    e.Accepted = c.GroupTag == tag.ToUpper() || (c.Name != null && c.Name.Contains(tag));
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.cvs = (System.Windows.Data.CollectionViewSource)this.Resources["GroupContactData"];
        }
        private void SbTxt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Refresh runs ContactData_Filter again over every item with the new search text.
            this.cvs.View.Refresh();
        }
        private void BtnConfirm_CCButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
            // Each chosen contact is appended to the selected group's member list, and its id is
            // collected for the message.
            foreach (Entity.ContactInfo c in DataCache.AddressBookDC.Instance.GroupEditContacts)
            {
                ids.Add(c.Id);
                DataCache.ChatDC.Instance.SelectContact.GroupContacts.Add(c);
            }        
            // The count is written as "(n)". For example, 3 members after adding gives "(3)"; the
            // add and remove items, which have no id, are not counted.
            DataCache.ChatDC.Instance.SelectContact.GroupContactsCount = "(" + System.Linq.Enumerable.Count(DataCache.ChatDC.Instance.SelectContact.GroupContacts, p => p.Id != null).ToString() + ")";
            // When nothing was chosen, no message is sent, but the count is still rewritten and
            // the view still closes.
            if (ids.Count > 0)
            {
                // bIsAddOrDel is the string "true", not a JSON boolean. GroupContactsRemove sends
                // the same code 1062 with "false".
                Newtonsoft.Json.Linq.JObject obj = new Newtonsoft.Json.Linq.JObject
                {
                    { "sGroupID", DataCache.ChatDC.Instance.SelectContact.GroupId },
                    { "bIsAddOrDel", "true" },
                    { "tUserList",  Newtonsoft.Json.Linq.JToken.FromObject(ids)}
                };
                View.Pipe.PipeHelper.Instance.SendPipeContent(1062, Newtonsoft.Json.JsonConvert.SerializeObject(obj));
            }
            AddressBook.AddressBookHelper.Instance.CloseMdi(this);
        }
        private void BtnCacel_CCButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            AddressBook.AddressBookHelper.Instance.CloseMdi(this);
        }

        private void BtnClose_CCClick(object sender, System.Windows.RoutedEventArgs e)
        {
            AddressBook.AddressBookHelper.Instance.CloseMdi(this);
        }

        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The same contact objects can appear in these lists. Clearing GroupCheck and
            // restoring GroupEnabled on every list means the next add or remove view starts with
            // nothing selected.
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
            // Only the two address-book lists are emptied, and the group's own member list is
            // kept.
            DataCache.AddressBookDC.Instance.SelectGroupCount = 0;
            DataCache.AddressBookDC.Instance.GroupContacts.Clear();
            DataCache.AddressBookDC.Instance.GroupEditContacts.Clear();
        }
    }
}
