/*
 * Lets the user pick members to remove from the selected chat group. It is opened by
 * GroupContactItemRemoveDT after that handler fills AddressBookDC.Instance.GroupContacts. Search
 * filtering and closing work as in GroupContactsAdd. Confirm removes the chosen GroupEditContacts
 * from the group's members, rewrites the count and, when at least one was chosen, sends pipe code
 * 1062 with bIsAddOrDel set to "false". Unloading clears check flags and the two address-book
 * lists.
 */
namespace View.AddressBook.Chat.Group
{
    public partial class GroupContactsRemove : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This field is null until Window_Loaded reads the GroupContactData resource, so a text
        /// change must not arrive before loading.
        /// </summary>
        System.Windows.Data.CollectionViewSource cvs;
        public GroupContactsRemove()
        {
            this.InitializeComponent();
            this.DataContext = DataCache.AddressBookDC.Instance;
        }
        private void ContactData_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            string tag = this.sbTxt.SearchText;
            Entity.ContactInfo c = e.Item as Entity.ContactInfo;
            if (c != null)
            {
                // The logged-in user never passes this filter, even with an empty search.
                if (c.Id != DataCache.AddressBookDC.Instance.LoginUser.Id)
                {
                    if (string.IsNullOrEmpty(tag))
                    {
                        e.Accepted = true;
                        return;
                    }
                    // A contact with a null Name can match only on its group tag.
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
            // Each contact is checked again against the current search text.
            this.cvs.View.Refresh();
        }
        private void BtnConfirm_CCButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
            foreach (Entity.ContactInfo c in DataCache.AddressBookDC.Instance.GroupEditContacts)
            {
                ids.Add(c.Id);
                // Remove matches by the collection's equality. A chosen entry not found in the
                // member list is left in place, but its id has already been collected and is still
                // sent.
                DataCache.ChatDC.Instance.SelectContact.GroupContacts.Remove(c);
            }
            // The count "(n)" leaves out the add and remove items, which have no id.
            DataCache.ChatDC.Instance.SelectContact.GroupContactsCount = "(" + System.Linq.Enumerable.Count(DataCache.ChatDC.Instance.SelectContact.GroupContacts, p => p.Id != null) + ")";
            // With no selection, only the count is rewritten and the view closes.
            if (ids.Count > 0)
            {
                // The message has the same shape as the add message, and only bIsAddOrDel differs.
                Newtonsoft.Json.Linq.JObject obj = new Newtonsoft.Json.Linq.JObject
                {
                    { "sGroupID", DataCache.ChatDC.Instance.SelectContact.GroupId },
                    { "bIsAddOrDel", "false" },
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
            // Resetting the flags here means a later add or remove view opens with nothing
            // checked.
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
            // The selection counter is reset along with the lists, so it does not carry over to
            // the next view.
            DataCache.AddressBookDC.Instance.SelectGroupCount = 0;
            DataCache.AddressBookDC.Instance.GroupContacts.Clear();
            DataCache.AddressBookDC.Instance.GroupEditContacts.Clear();
        }
    }
}
