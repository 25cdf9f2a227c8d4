using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataCache;
using Entity;

namespace View.AddressBook.Chat.Forward
{
    /// <summary>
    /// Picks the chats to forward to: the groups among the open chats (ForwardGroups) and the
    /// address book's contacts. What goes is ChatDC.ForwardMessage, or, when that is not set, the
    /// ticked messages of the open chat (multi-select).
    /// </summary>
    public partial class ForwardMessage : UserControl
    {
        public ForwardMessage()
        {
            InitializeComponent();
            DataContext = AddressBookDC.Instance;
            AddressBookDC.Instance.ForwardGroups = new ObservableCollection<ContactInfo>(ChatDC.Instance.Contacts.Where(p => !string.IsNullOrEmpty(p.GroupId)));
            icContacts.ItemsSource = AddressBookDC.Instance.Contacts.Where(p => p.Id != AddressBookDC.Instance.LoginUser.Id).ToList();
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            List<CHATMESSAGE> messages = new List<CHATMESSAGE>();
            if (ChatDC.Instance.ForwardMessage != null)
            {
                messages.Add(ChatDC.Instance.ForwardMessage);
            }
            else
            {
                messages.AddRange(ChatDC.Instance.SelectContact.MyChatMessages.Where(p => p.ForwardCheck));
                Chat.EndMultipleCheck();
            }
            foreach (ContactInfo target in AddressBookDC.Instance.ForwardContacts.ToList())
            {
                // A person is forwarded to in the chat the list already holds for them.
                ContactInfo chat = ChatDC.Instance.Contacts.FirstOrDefault(p => p.Id == target.Id) ?? target;
                foreach (CHATMESSAGE cm in messages)
                {
                    Chat.Send(chat, new CHATMESSAGE { ChatType = cm.ChatType, TxtMessage = cm.TxtMessage, FileName = cm.FileName, FilePostfix = cm.FilePostfix, FileMd5 = cm.FileMd5, FileLocalPath = cm.FileLocalPath });
                }
            }
            AddressBookHelper.Instance.CloseMdi(this);
        }

        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.CloseMdi(this);
        }

        /// <summary>
        /// Every way out clears the choice, so the next forward starts empty.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            foreach (ContactInfo c in AddressBookDC.Instance.ForwardContacts)
            {
                c.ForwardCheck = false;
            }
            AddressBookDC.Instance.ForwardContacts.Clear();
            AddressBookDC.Instance.SelectForwardCount = 0;
            ChatDC.Instance.ForwardMessage = null;
        }
    }
}
