/*
 * Code behind for a chat message template: a context menu to copy, multi-select, forward or delete
 * a message, plus the checkbox that counts messages picked for forwarding. The menu-opening
 * handler stores the message's TextBox in tb, and the copy handler reads it later, so the menu
 * must have opened first. Multi-select state is shared through ChatDC: MultiCount tracks checked
 * messages up to 50, and the MultipleCheck flags on the selected contact and on the logged-in user
 * turn the mode on and off. Deleting also removes time rows (ChatType "0") left without a message
 * and recomputes the last message time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CustomControl;
using Entity;
using DataCache;
using DataBase;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// SendVoiceDT.xaml 的交互逻辑
    /// </summary>
    public partial class SendVoiceDT : ResourceDictionary
    {
        public SendVoiceDT()
        {
            InitializeComponent();
        }

        #region 变量

        private TextBox tb;

        #endregion

        #region 设置 编辑菜单

        /// <summary>
        /// Finds the TextBox as the first child of the Border's StackPanel, so the template must
        /// keep that layout.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Border border = sender as Border;

            //获取聊天消息对应的TextBox
            tb = ((border.Child as StackPanel).Children[0] as TextBox);
            //控件获得焦点
            tb.Focus();
            //获取菜单项
            ItemCollection myMenu = tb.ContextMenu.Items;

            //多选状态
            if ((border.DataContext as CHATMESSAGE).MyContact.MultipleCheck)
            {
                // While multi-select is on, marking the event handled stops the menu from opening.
                e.Handled = true;
            }
            else
            {
                // The menu's four CCMenuItems are used by index. With a selection, items 0 and 2
                // show, with rounded top and bottom corners. With none, all text is selected and
                // all four items show, with items 0 and 3 rounded.
                if (!string.IsNullOrEmpty(tb.SelectedText))
                {
                    (myMenu[0] as CCMenuItem).Visibility = Visibility.Visible;
                    (myMenu[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                    (myMenu[1] as CCMenuItem).Visibility = Visibility.Collapsed;
                    (myMenu[2] as CCMenuItem).Visibility = Visibility.Visible;
                    (myMenu[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                    (myMenu[3] as CCMenuItem).Visibility = Visibility.Collapsed;
                }
                else
                {
                    tb.SelectAll();
                    (myMenu[0] as CCMenuItem).Visibility = Visibility.Visible;
                    (myMenu[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                    (myMenu[1] as CCMenuItem).Visibility = Visibility.Visible;
                    (myMenu[2] as CCMenuItem).Visibility = Visibility.Visible;
                     (myMenu[3] as CCMenuItem).Visibility = Visibility.Visible;
                    (myMenu[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                }
            }
        }

        #endregion

        #region 复制文本

        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            // Copies only the selection; if nothing was selected, the opening handler has already
            // selected all the text.
            Clipboard.SetText(tb.SelectedText);
        }

        /// <summary>
        /// Clearing the selection on focus loss means the next menu opening finds no selection and
        /// takes the select-all path.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectionLength = 0;
        }
        #endregion

        #region 多选转发
        /// <summary>
        /// 消息多选 
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            //消息打开多选模式
            ((sender as CCMenuItem).DataContext as CHATMESSAGE).ForwardCheck = true;
            // The clicked message counts as the first pick, so MultiCount starts at 1 and the
            // checkbox handler counts on from there.
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;
            ChatDC.Instance.MultiCount = 1;
        }
        #endregion

        #region 转发
        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE message = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            //当前选中消息实例
            ChatDC.Instance.ForwardMessage = message;
            //显示消息转发界面
            AddressBook.Chat.Forward.ForwardMessage frwd = new Forward.ForwardMessage();
            // The message is handed to the forward view only through ChatDC.ForwardMessage; the
            // view is created with no arguments.
            AddressBookHelper.Instance.ShowMdi(frwd);
        }
        #endregion

        #region 删除
        private void MiDelete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (CustomControl.InfoBox.Show(Application.Current.Resources["confirmDeleteMsg"].ToString(), Application.Current.Resources["alert"].ToString(), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                //选中消息实例
                CHATMESSAGE message = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
                //需要删除的消息列表
                List<CHATMESSAGE> list = new List<CHATMESSAGE>();
                //取最后一条消息
                List<CHATMESSAGE> chatMsg = new ChatRecord(ChatDC.Instance.SelectContact.Id).GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                //删除消息在消息列表的索引位置
                int currentIndex = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(message);
                //要删除的消息是第一条并且大于2条记录
                //选中第一条,并且第二、三条也是时间，表示前两条是时间，这时连第一条时间一起删掉
                if (currentIndex == 0 && chatMsg.Count > 0 && chatMsg[0].ChatType == "0" && (ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0"))
                {
                    // Index 0 with a stored time row before it, and nothing or a time row (ChatType
                    // "0") at index 1: the message and that stored time row are both removed.
                    list.Add(message);
                    list.Add(chatMsg[0]);
                }
                //选中消息的上一条是时间，并且是最后一条的情况
                else if (currentIndex > 0 && currentIndex == ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 && ChatDC.Instance.SelectContact.MyChatMessages[currentIndex - 1].ChatType == "0")
                {
                    //将选中时间删除
                    list.Add(message);
                    //如果是最后一条 那么将选中的时间的前一条时间删除
                    list.Add(ChatDC.Instance.SelectContact.MyChatMessages[currentIndex - 1]);
                }
                else if (currentIndex > 0 && ChatDC.Instance.SelectContact.MyChatMessages[currentIndex - 1].ChatType == "0" && ChatDC.Instance.SelectContact.MyChatMessages[currentIndex + 1].ChatType == "0")
                {
                    //将选中时间删除
                    list.Add(message);
                    //将 比选中行的上一条时间删除
                    list.Add(ChatDC.Instance.SelectContact.MyChatMessages[currentIndex - 1]);
                }
                else
                {
                    // Traced on [time, A, time, B]. Deleting B, the last row with a time row
                    // before it, removes B and index 2. Deleting A, which sits between two time
                    // rows, removes A and index 0. In [time, A, B], deleting A falls through to
                    // here and removes A alone.
                    list.Add(message);
                }
                #region 删除
                //删掉sql
                foreach (CHATMESSAGE x in list)
                {
                    // A row leaves MyChatMessages only if its database delete returns true, so the
                    // list and the store stay in step row by row.
                    if (new DataBase.ChatRecord(ChatDC.Instance.SelectContact.Id).DeleteChatRecord(x.Id))
                    {
                        //行从界面删掉
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(x);
                    }
                }

                #endregion
                #region 删除时间比较

                // Takes the last message time from the newest remaining time row, parsing its
                // TxtMessage; if no time row is left, it stays DateTime.MinValue.
                ChatDC.Instance.SelectContact.LastChatMessageTime = DateTime.MinValue;
                for (int i = ChatDC.Instance.SelectContact.MyChatMessages.Count - 1; i >= 0; i--)
                {
                    if (ChatDC.Instance.SelectContact.MyChatMessages[i].ChatType == "0")
                    {
                        ChatDC.Instance.SelectContact.LastChatMessageTime = Convert.ToDateTime(ChatDC.Instance.SelectContact.MyChatMessages[i].TxtMessage);
                        break;
                    }
                }

                #endregion
                #region 关掉多选
                //消息关掉多选模式
                ChatDC.Instance.SelectContact.MultipleCheck = false;
                // Deleting also ends multi-select on both the contact and the logged-in user, the
                // flags MiMultipleCheck_Click turned on.
                AddressBookDC.Instance.LoginUser.MultipleCheck = false;

                #endregion
            }
        }
        #endregion

        #region 消息前的选择框
        /// <summary>
        /// Runs when the checkbox writes ForwardCheck back through its binding: checking adds one
        /// to MultiCount and unchecking takes one off.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            CHATMESSAGE message = (sender as CheckBox).DataContext as CHATMESSAGE;
            if (message.ForwardCheck)
            {
                ChatDC.Instance.MultiCount++;
                // The 51st check is refused: the box is cleared again and an alert is shown.
                // Clearing it from code raises no SourceUpdated, so the count is taken back here.
                if (ChatDC.Instance.MultiCount > 50)
                {
                    CustomControl.InfoBox.Show(Application.Current.Resources["max50msg"].ToString(), "", MessageBoxButton.OK);
                    message.ForwardCheck = false;
                    ChatDC.Instance.MultiCount--;
                }
            }
            else
            {
                ChatDC.Instance.MultiCount--;
            }
        }
        #endregion
    }
}
