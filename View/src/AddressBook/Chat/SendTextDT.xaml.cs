/*
 * Event handlers for the templates of a sent text message in a resource dictionary: context menu
 * setup, copy, forward, multi-select and deletion. Handlers read the CHATMESSAGE from the sender's
 * DataContext, casting menu senders to CCMenuItem, and change shared state in the DataCache
 * singletons: the selected contact with its loaded MyChatMessages, the forward message and the
 * MultiCount of checked messages. The tb field is filled when a context menu opens and used by the
 * copy click, so that order is required. Multi-select is switched on for the contact and the login
 * user together, and a confirmed delete switches it off for both.
 */
using CustomControl;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// Interaction logic for SendTextDT.xaml
    /// </summary>
    public partial class SendTextDT : ResourceDictionary
    {
        /// <summary>
        /// Last message box whose menu opened; MICopyTb_Click copies from it.
        /// </summary>
        TextBox tb;

        public SendTextDT()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sender is the Border wrapping the TextBox; the four items come from that TextBox's
        /// ContextMenu.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Border border = sender as Border;
            this.tb = border.Child as TextBox;
            tb.Focus();
            ItemCollection items = tb.ContextMenu.Items;
            CHATMESSAGE chatMsg = border.DataContext as CHATMESSAGE;
            // While checkboxes are in use, handling the event keeps the menu closed.
            if (chatMsg.MyContact.MultipleCheck)
            {
                //当前处在多选模式不可右键
                e.Handled = true;
                return;
            }
            // A selection shows items 0 and 2 only, with corner radii set so the top of 0 and the
            // bottom of 2 are rounded as the ends of the visible menu.
            if (!string.IsNullOrEmpty(this.tb.SelectedText))
            {
                (items[0] as CCMenuItem).Visibility = System.Windows.Visibility.Visible;
                (items[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (items[1] as CCMenuItem).Visibility = System.Windows.Visibility.Collapsed;
                (items[2] as CCMenuItem).Visibility = System.Windows.Visibility.Visible;
                (items[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                (items[3] as CCMenuItem).Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // With no selection, everything is selected before all four items show, so a copy
                // then takes the whole message; the rounding moves to items 0 and 3.
                tb.SelectAll();
                (items[0] as CCMenuItem).Visibility = System.Windows.Visibility.Visible;
                (items[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (items[1] as CCMenuItem).Visibility = System.Windows.Visibility.Visible;
                (items[2] as CCMenuItem).Visibility = System.Windows.Visibility.Visible;
                (items[3] as CCMenuItem).Visibility = System.Windows.Visibility.Visible;
                (items[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);

            }
        }
        /// <summary>
        /// 复制选中文本
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            // Reads tb rather than the sender, so it depends on the preceding menu opening.
            Clipboard.SetText(tb.SelectedText);
        }

        /// <summary>
        /// Dropping the selection when focus leaves makes the next menu open in the select-all
        /// state.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionLength = 0;
        }

        /// <summary>
        /// The message is put in the shared ForwardMessage slot, then the forward view is opened
        /// with ShowMdi.
        /// </summary>
        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            DataCache.ChatDC.Instance.ForwardMessage = chatMessage;
            AddressBookHelper.Instance.ShowMdi(new View.AddressBook.Chat.Forward.ForwardMessage());
        }
        /// <summary>
        /// 多选模式
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            ((sender as CCMenuItem).DataContext as CHATMESSAGE).ForwardCheck = true;
            DataCache.ChatDC.Instance.SelectContact.MultipleCheck = true;
            DataCache.AddressBookDC.Instance.LoginUser.MultipleCheck = true;
            // The clicked message is already checked, hence a count of 1.
            DataCache.ChatDC.Instance.MultiCount = 1;
        }

        private void MiDelete_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer deletes anything.
            if (InfoBox.Show("是否删除该条消息？", "删除确认", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
            {

                CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
                System.Collections.Generic.List<CHATMESSAGE> delList = new System.Collections.Generic.List<CHATMESSAGE>();
                // Called with the number of loaded messages and 1; only the first entry is used,
                // in the index-0 branch below.
                System.Collections.Generic.List<CHATMESSAGE> oldMsgList = new DataBase.ChatRecord(DataCache.ChatDC.Instance.SelectContact.Id).GetChatRecord(DataCache.ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);

                // A message missing from the list gives -1, which fails every condition and falls
                // through to deleting the message alone.
                int idx = DataCache.ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                // Rows with ChatType "0" are date separators; a separator is deleted with the
                // message only when no other messages remain under it. At index 0 the separator is
                // the stored record before the list (if any), and nothing or a separator at index 1
                // means it is alone; the other branches read idx - 1 and idx + 1, so they start at 1.
                if (idx == 0 && oldMsgList.Count > 0 && oldMsgList[0].ChatType == "0" && (DataCache.ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || DataCache.ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0"))     //如果是第一条，且其之前有日期联系人存在，同时删除
                {
                    // Example: with the list [m0, separator B, m1] and a stored separator as the
                    // record before it, deleting m0 removes m0 and that stored separator.
                    delList.Add(chatMessage);
                    delList.Add(oldMsgList[0]);
                }
                else if (idx > 0 && idx == DataCache.ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 && DataCache.ChatDC.Instance.SelectContact.MyChatMessages[idx - 1].ChatType == "0")    //如果是最后一条
                {
                    // Example: in [separator A, m1, separator B, m2], deleting m2 removes m2 and
                    // B.
                    delList.Add(chatMessage);
                    delList.Add(DataCache.ChatDC.Instance.SelectContact.MyChatMessages[idx - 1]);
                }
                else if (idx > 0 && DataCache.ChatDC.Instance.SelectContact.MyChatMessages[idx - 1].ChatType == "0" && DataCache.ChatDC.Instance.SelectContact.MyChatMessages[idx + 1].ChatType == "0")  //如果其前其后有两条日期联系人，同时删除一条日期联系人
                {
                    // In the same list, deleting m1 removes m1 and A; B stays above m2.
                    delList.Add(chatMessage);
                    delList.Add(DataCache.ChatDC.Instance.SelectContact.MyChatMessages[idx - 1]);
                }
                else
                {
                    delList.Add(chatMessage);
                }

                foreach (var item in delList)
                {
                    // A new ChatRecord is built for each item, and the row leaves the displayed
                    // list only when the delete returns true.
                    if (new DataBase.ChatRecord(DataCache.ChatDC.Instance.SelectContact.Id).DeleteChatRecord(item.Id))
                    {
                        DataCache.ChatDC.Instance.SelectContact.MyChatMessages.Remove(item);                   
                    }
                }
                // Starts from MinValue, which is kept if no separator survives.
                DataCache.ChatDC.Instance.SelectContact.LastChatMessageTime = DateTime.MinValue;
                for (int i = DataCache.ChatDC.Instance.SelectContact.MyChatMessages.Count - 1; i >= 0; i--)     //获得最后一条聊天内容时间
                {
                    if (DataCache.ChatDC.Instance.SelectContact.MyChatMessages[i].ChatType == "0")
                    {
                        // Walking back from the end picks the newest separator, whose TxtMessage
                        // is parsed as the date.
                        DataCache.ChatDC.Instance.SelectContact.LastChatMessageTime = Convert.ToDateTime(DataCache.ChatDC.Instance.SelectContact.MyChatMessages[i].TxtMessage);
                        break;
                    }
                }
                DataCache.ChatDC.Instance.SelectContact.MultipleCheck = false;
                DataCache.AddressBookDC.Instance.LoginUser.MultipleCheck = false;
            }
        }

        /// <summary>
        /// Tracks how many messages are checked as each checkbox change reaches ForwardCheck,
        /// allowing no more than 50.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CheckBox).DataContext as CHATMESSAGE;
            if (chatMessage.ForwardCheck)
            {
                DataCache.ChatDC.Instance.MultiCount++;
                // Example: at 50, checking one more counts 51, so a notice shows, the check is
                // undone and the count returns to 50.
                if (DataCache.ChatDC.Instance.MultiCount > 50)
                {
                    InfoBox.Show("最多选择50条消息", "", System.Windows.MessageBoxButton.OK);
                    chatMessage.ForwardCheck = false;
                    DataCache.ChatDC.Instance.MultiCount--;
                }
            }
            else
            {
                DataCache.ChatDC.Instance.MultiCount--;
            }
        }


    }
}
