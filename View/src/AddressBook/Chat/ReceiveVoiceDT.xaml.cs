/*
 * Event handlers for a received voice-message bubble, whose first StackPanel child is a TextBox:
 * they set up the context menu, copy the selected text, and start forwarding, multi-select or
 * deletion of the bound CHATMESSAGE. ContextMenu_ContextMenuOpening stores that TextBox in tb for
 * MICopyTb_Click, so a menu must have opened before a copy. Shared state lives in ChatDC.Instance:
 * SelectContact holds the loaded messages and multi-select flags, and MultiCount counts checked
 * messages.
 */
using CustomControl;
using DataBase;
using DataCache;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using View.AddressBook.Chat.Forward;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// ReceiveVoiceDT.xaml 的互動邏輯
    /// </summary>
    public partial class ReceiveVoiceDT : ResourceDictionary
    {
        /// <summary>
        /// Set on each menu opening and read by MICopyTb_Click; null before the first opening.
        /// </summary>
        private TextBox tb;
        public ReceiveVoiceDT()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Items are addressed by position 0 to 3. While the contact is in multi-select mode the
        /// menu is suppressed. With selected text only items 0 and 2 show; otherwise all text is
        /// selected and all four items show, with the outer corners rounded on the first and last
        /// visible items.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Border border = sender as Border;
            tb = (border.Child as StackPanel).Children[0] as TextBox;
            tb.Focus();
            // 取得此 ContextMenu 元素
            ItemCollection ips = tb.ContextMenu.Items;
            CHATMESSAGE chatMessage = border.DataContext as CHATMESSAGE;
            if (chatMessage.MyContact.MultipleCheck)
            {
                e.Handled = true;
                return;
            }

            if (!string.IsNullOrEmpty(tb.SelectedText))
            {
                (ips[0] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ips[1] as CCMenuItem).Visibility = Visibility.Collapsed;
                (ips[2] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                (ips[3] as CCMenuItem).Visibility = Visibility.Collapsed;
            }
            else
            {
                tb.SelectAll();
                (ips[0] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ips[1] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[2] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[3] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
        }

        /// <summary>
        /// After a menu opened with no selection, SelectedText is the whole text because of the
        /// SelectAll.
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(tb.SelectedText);
        }

        /// <summary>
        /// Clears the selection so that the next menu opening finds no selection and offers all
        /// four items again.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionLength = 0;
        }

        /// <summary>
        /// The message reaches the forward view only through ChatDC.Instance.ForwardMessage, which
        /// is set before the view is built.
        /// </summary>
        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            ChatDC.Instance.ForwardMessage = chatMessage;
            ForwardMessage fMessage = new ForwardMessage();
            AddressBookHelper.Instance.ShowMdi(fMessage);
        }

        /// <summary>
        /// Unlike the rich-text bubble, only the selected contact and the logged-in user are
        /// flagged, not group members. MultiCount starts at 1 for this message.
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            chatMessage.ForwardCheck = true;
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;

            ChatDC.Instance.MultiCount = 1;
        }
        /// <summary>
        /// Entries of ChatType "0" hold dates, as the parse below shows. A date entry that would be
        /// left with no message under it is deleted too. Example: in [D1, m, D2], deleting m at
        /// index 1 removes m and D1. Nothing changes unless the user answers Yes.
        /// </summary>
        private void MiDelete_Click(object sender, RoutedEventArgs e)
        {
            if (InfoBox.Show(Application.Current.Resources["confirmDeleteMsg"].ToString(), Application.Current.Resources["alert"].ToString(), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
                List<CHATMESSAGE> cList = new List<CHATMESSAGE>();
                List<CHATMESSAGE> cMessage = new ChatRecord(ChatDC.Instance.SelectContact.Id).GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                int index = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                // Only at index 0 is cMessage consulted, and its record is deleted along with the
                // message.
                if (index == 0 && cMessage.Count > 0 && cMessage[0].ChatType == "0" && (ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0"))
                {
                    cList.Add(chatMessage);
                    cList.Add(cMessage[0]);
                }
                else if (index > 0 && index == ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 && ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0")
                {
                    cList.Add(chatMessage);
                    cList.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]);
                }
                else if (index > 0 && ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0" && ChatDC.Instance.SelectContact.MyChatMessages[index + 1].ChatType == "0")
                {
                    cList.Add(chatMessage);
                    cList.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]);
                }
                else
                {
                    cList.Add(chatMessage);
                }

                // Each record is deleted from the database first, and removed from the list only
                // when that delete reports success.
                foreach (CHATMESSAGE cm in cList)
                {
                    if (new ChatRecord(ChatDC.Instance.SelectContact.Id).DeleteChatRecord(cm.Id))
                    {
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(cm);
                    }
                }

                // The newest remaining date entry becomes LastChatMessageTime, or
                // DateTime.MinValue when no date entry remains.
                ChatDC.Instance.SelectContact.LastChatMessageTime = DateTime.MinValue;
                for (int i = ChatDC.Instance.SelectContact.MyChatMessages.Count - 1; i >= 0; i--)
                {
                    if (ChatDC.Instance.SelectContact.MyChatMessages[i].ChatType == "0")
                    {
                        ChatDC.Instance.SelectContact.LastChatMessageTime = Convert.ToDateTime(ChatDC.Instance.SelectContact.MyChatMessages[i].TxtMessage);
                        break;
                    }
                }
                // Deleting also ends multi-select mode for the contact and the logged-in user.
                ChatDC.Instance.SelectContact.MultipleCheck = false;
                AddressBookDC.Instance.LoginUser.MultipleCheck = false;
            }
        }
        /// <summary>
        /// Keeps MultiCount in step with checkbox changes. A check that would push it past 50 is
        /// reverted with a notice.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CheckBox).DataContext as CHATMESSAGE;
            if (chatMessage.ForwardCheck)
            {
                ChatDC.Instance.MultiCount++;
                if (ChatDC.Instance.MultiCount > 50)
                {
                    InfoBox.Show(Application.Current.Resources["max50msg"].ToString(), "", MessageBoxButton.OK);
                    chatMessage.ForwardCheck = false;
                    ChatDC.Instance.MultiCount--;
                    return;
                }
            }
            else
            {
                ChatDC.Instance.MultiCount--;
            }
        }
    }
}
