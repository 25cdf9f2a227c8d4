/*
 * Opens the member-removal view for the selected group. It copies the group's members into the
 * shared GroupContacts list with their check state cleared, and leaves out entries without an id
 * and the logged-in user.
 */
namespace View.AddressBook.Chat.Group
{
    public partial class GroupContactItemRemoveDT : System.Windows.ResourceDictionary
    {
        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Collections.ObjectModel.ObservableCollection<Entity.ContactInfo> contacts = new System.Collections.ObjectModel.ObservableCollection<Entity.ContactInfo>();
            foreach (Entity.ContactInfo c in DataCache.ChatDC.Instance.SelectContact.GroupContacts)
            {
                // Entries without an id are the add and remove items, so they and the logged-in
                // user are never offered for removal.
                if (c.Id == null || c.Id == DataCache.AddressBookDC.Instance.LoginUser.Id) continue;
                c.GroupCheck = false;
                c.GroupCreateId = DataCache.ChatDC.Instance.SelectContact.GroupCreateId;
                c.GroupEnabled = true;
                contacts.Add(c);
            }
            DataCache.AddressBookDC.Instance.GroupContacts = contacts;
            GroupContactsRemove gcr = new GroupContactsRemove();
            AddressBook.AddressBookHelper.Instance.ShowMdi(gcr);
        }
    }
}
