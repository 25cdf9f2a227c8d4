/*
 * Clicking the "+" entry marks each member of the selected chat's group as checked and locked, and
 * copies the group's creator Id onto it. The logged-in user and items with no Id are skipped. Then
 * the add-members picker opens.
 */
using System.Windows;
using DataCache;
using Entity;

namespace View.AddressBook.Chat.Group
{
    /// <summary>
    /// GroupContactItemAddDT.xaml 显示 + 表情符号
    /// </summary>
    public partial class GroupContactItemAddDT : ResourceDictionary
    {
        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            foreach (var item in ChatDC.Instance.SelectContact.GroupContacts)
            {
                if (item.Id != null && item.Id != AddressBookDC.Instance.LoginUser.Id)
                {
                    item.GroupCheck = true;
                    item.GroupCreateId = ChatDC.Instance.SelectContact.GroupCreateId;
                    item.GroupEnabled = false;
                }
            }
            GroupContactsAdd contactAdd = new GroupContactsAdd();
            AddressBookHelper.Instance.ShowMdi(contactAdd);
        }
    }
}
