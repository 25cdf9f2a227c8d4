using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataBase;
using DataCache;
using Entity;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// ChatContactItem.xaml 的交互逻辑
    /// </summary>
    public partial class ChatContactItem : UserControl
    {
        public ChatContactItem()
        {
            InitializeComponent();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var ChattingContact = this.DataContext as ContactInfo;
            //清除聊天历史记录
            ChattingContact.MyChatMessages.Clear();
            // Resetting the last message time together with clearing the messages leaves no stale
            // timestamp if the same contact object is shown again.
            ChattingContact.LastChatMessageTime = DateTime.MinValue;
            //清除当前联系人
            ChatDC.Instance.Contacts.Remove(ChattingContact);
            //选中下一条
            if (ChatDC.Instance.Contacts.Count > 0)
            {
                // After removal the first remaining conversation becomes selected, not the
                // neighbour of the deleted row; an empty list leaves no selection.
                ChatDC.Instance.SelectContact = ChatDC.Instance.Contacts[0];
            }
            else
            {
                ChatDC.Instance.SelectContact = null;
            }

            //清除本地保存
            ChattingContacts tableChattingContacts = new ChattingContacts();
            tableChattingContacts.DeleteChattingContacts(ChattingContact.Id);
            // Stored history is cleared after the saved list entry is deleted, both keyed by the
            // contact Id captured before removal from the in-memory list.
            ChatRecord tableChatRecord = new ChatRecord(ChattingContact.Id);
            tableChatRecord.ClearChatRecord();
        }

        private void BorderMain_MouseEnter(object sender, MouseEventArgs e)
        {
            ContactInfo contact = this.DataContext as ContactInfo;
            //选中, 鼠标滑过置灰
            if (contact.ChatItemSelectState == 2 || contact == ChatDC.Instance.SelectContact)
            {
                // State 3 means selected and hovered, 1 means hovered only; MouseLeave maps 3 back
                // to 2 (selected) and anything else to 0.
                contact.ChatItemSelectState = 3;
            }
            else//没有选中, 鼠标滑过只置灰
            {
                contact.ChatItemSelectState = 1;
            }
        }

        private void BorderMain_MouseLeave(object sender, MouseEventArgs e)
        {
            var contact = this.DataContext as ContactInfo;
            if (contact != null)
            {
                //选中并反灰
                if (contact.ChatItemSelectState == 3)
                {
                    contact.ChatItemSelectState = 2;
                }
                else
                {
                    contact.ChatItemSelectState = 0;
                }
            }
        }

        private void BorderMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        { 
            ChatDC.Instance.SelectContact = this.DataContext as ContactInfo;

            if (ChatDC.Instance.SelectContact.IsUnread)
            {
                // The global unread count drops only when this contact was unread, so repeated
                // clicks on a read row leave it unchanged.
                CommonDC.Instance.UnReadContacCount--;
            }

            ChatDC.Instance.SelectContact.IsUnread = false;
            new ChattingContacts().UpdateIsUnread(ChatDC.Instance.SelectContact.Id, 0);
        }

        private void GridRoot_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Right-click selects the row and marks it read exactly like a left click, so the
            // delete menu acts on the selected contact.
            ChatDC.Instance.SelectContact = this.DataContext as ContactInfo;

            if (ChatDC.Instance.SelectContact.IsUnread)
            {
                CommonDC.Instance.UnReadContacCount--;
            }

            ChatDC.Instance.SelectContact.IsUnread = false;
            new ChattingContacts().UpdateIsUnread(ChatDC.Instance.SelectContact.Id, 0);
        }
    }
}
