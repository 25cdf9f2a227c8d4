/*
 * Code-behind for the chat template that shows an image the user sent, handling its context menu,
 * copy, forward, cancel, re-upload, open, delete and multi-select tick events. Each handler reads
 * the CHATMESSAGE from the DataContext of the sender's Border or menu item. They share state
 * through the ChatDC and AddressBookDC singletons: the selected contact's loaded MyChatMessages,
 * MultiCount, SendingFiles, ForwardMessage and the MultipleCheck flags. Transfer state lives in
 * FileTransferResult and is written both to the message object and, through ChatRecord, to the
 * database. The context-menu handler chooses the visible items from that state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Common;
using CustomControl;
using DataBase;
using DataCache;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utility;
using View.AddressBook.Chat.Forward;
using View.Pipe;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Input;
using CustomEnum;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// SendImageDT.xaml 的交互逻辑
    /// </summary>
    public partial class SendImageDT : ResourceDictionary
    {
        public SendImageDT()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Menu items are addressed by position, so the order here (copy, forward, cancel,
        /// re-upload, multi-select, delete) must match the item order in the XAML. In each state
        /// the first visible item gets rounded top corners and the last gets rounded bottom
        /// corners.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Border border = sender as Border;
            ItemCollection ics = border.ContextMenu.Items;
            var chatMessage = border.DataContext as CHATMESSAGE;
            #region 群发
            // While multi-select mode is on, marking the event handled stops the menu from opening
            // at all.
            if (chatMessage.MyContact.MultipleCheck)
            {
                e.Handled = true;
                return;
            }
            #endregion
            // If FileTransferResult matches none of the four states, no branch runs and the items
            // keep the visibility they already had.
            if (chatMessage.FileTransferResult == (int)FileTransferResultEnum.Fail)
            {
                ((ics[0] as CCMenuItem)).Visibility = Visibility.Collapsed; //CopyImage
                (ics[1] as CCMenuItem).Visibility = Visibility.Collapsed; //ForwardImage
                (ics[2] as CCMenuItem).Visibility = Visibility.Visible; //cancel
                (ics[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ics[3] as CCMenuItem).Visibility = Visibility.Collapsed; //reUpLoad
                (ics[4] as CCMenuItem).Visibility = Visibility.Visible; //multipleCheck
                (ics[4] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                (ics[5] as CCMenuItem).Visibility = Visibility.Collapsed; //delete
            }
            else if (chatMessage.FileTransferResult == (int)FileTransferResultEnum.HasCancle)
            {
                (ics[0] as CCMenuItem).Visibility = Visibility.Collapsed; //CopyImage
                (ics[1] as CCMenuItem).Visibility = Visibility.Collapsed; //ForwardImage
                (ics[2] as CCMenuItem).Visibility = Visibility.Collapsed; //cancel
                (ics[3] as CCMenuItem).Visibility = Visibility.Visible; //reUpLoad
                (ics[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ics[4] as CCMenuItem).Visibility = Visibility.Visible; //multipleCheck
                (ics[5] as CCMenuItem).Visibility = Visibility.Visible; //delete
                (ics[5] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
            else if (chatMessage.FileTransferResult == (int)FileTransferResultEnum.Success)
            {
                (ics[0] as CCMenuItem).Visibility = Visibility.Visible; //CopyImage
                (ics[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ics[1] as CCMenuItem).Visibility = Visibility.Visible; //ForwardImage
                (ics[2] as CCMenuItem).Visibility = Visibility.Collapsed; //cancel
                (ics[3] as CCMenuItem).Visibility = Visibility.Collapsed; //reUpLoad
                (ics[4] as CCMenuItem).Visibility = Visibility.Visible; //multipleCheck
                (ics[5] as CCMenuItem).Visibility = Visibility.Visible; //delete
                (ics[5] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
            else if (chatMessage.FileTransferResult == (int)FileTransferResultEnum.Sending)
            {
                (ics[0] as CCMenuItem).Visibility = Visibility.Collapsed; //CopyImage
                (ics[1] as CCMenuItem).Visibility = Visibility.Collapsed; //ForwardImage
                (ics[2] as CCMenuItem).Visibility = Visibility.Collapsed; //cancel
                (ics[3] as CCMenuItem).Visibility = Visibility.Collapsed; //reUpLoad
                (ics[4] as CCMenuItem).Visibility = Visibility.Visible; //multipleCheck
                (ics[4] as CCMenuItem).CCMICornerRadius = new CornerRadius(2);
                (ics[5] as CCMenuItem).Visibility = Visibility.Collapsed; //delete
            }
        }

        /// <summary>
        /// Puts the image file itself on the clipboard as a one-entry file-drop list, not its
        /// pixels, so a paste into a file-accepting target copies the file.
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            // 获取文件资源路径
            CHATMESSAGE chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            if (!File.Exists(chatMessage.FileLocalPath))
            {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
                return;
            }

            StringCollection collection = new StringCollection();
            // 添加文件资源
            collection.Add(chatMessage.FileLocalPath);
            Clipboard.SetFileDropList(collection);
        }

        /// <summary>
        /// Enters multi-select mode from this message: it is ticked, the contact and the login user
        /// are flagged, and MultiCount starts at 1 to count it.
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            var chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            chatMessage.ForwardCheck = true;
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;
            ChatDC.Instance.MultiCount = 1;
        }

        /// <summary>
        /// Tells the transfer process to stop, then marks the message as cancelled in memory and in
        /// the database. The next menu opening therefore offers re-upload and delete.
        /// </summary>
        private void MiCancel_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            JObject js = new JObject();
            // The file's MD5 and postfix form the JSON payload sent with the CancleFileTransfor
            // pipe command.
            js.Add("sFeilID", chatMessage.FileMd5);
            js.Add("sPostfix", chatMessage.FilePostfix);
            PipeHelper.Instance.SendPipeUtf8Content((int)PipeMsgCmdEnum.CancleFileTransfor, JsonConvert.SerializeObject(js));
            chatMessage.FileTransferResult = (int)FileTransferResultEnum.HasCancle;
            new ChatRecord(chatMessage.ChatUserId).UpdateFileSendResult(chatMessage.Id, (int)FileTransferResultEnum.HasCancle, "");
            // SendingFiles is keyed by the file MD5, the same value sent in the cancel payload.
            ChatDC.Instance.SendingFiles.Remove(chatMessage.FileMd5);
        }

        /// <summary>
        /// Forwarding needs the local file, so a missing file stops here with a tip.
        /// </summary>
        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            #region 判断文件是否存在
            if (!File.Exists(chatMessage.FileLocalPath))
            {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
                return;
            }
            #endregion
            // The shared ForwardMessage is set before the forward window is created and shown.
            ChatDC.Instance.ForwardMessage = chatMessage;
            ForwardMessage ui = new ForwardMessage();
            AddressBookHelper.Instance.ShowMdi(ui);
        }

        /// <summary>
        /// Re-sends a cancelled upload, but only while the local file still exists.
        /// </summary>
        private void MiReUpLoad_Click(object sender, RoutedEventArgs e)
        {
            var chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            #region 判断文件是否存在
            if (!File.Exists(chatMessage.FileLocalPath))
            {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
                return;
            }
            #endregion
            // The state is set to Sending in memory and in the database before the send starts, so
            // the menu shows the sending options meanwhile.
            chatMessage.FileTransferResult = (int)FileTransferResultEnum.Sending;
            new ChatRecord(chatMessage.ChatUserId).UpdateFileSendResult(chatMessage.Id, (int)FileTransferResultEnum.Sending, "");

            ImageTransferHelper.SendFile(chatMessage);
        }

        /// <summary>
        /// Clicking the image opens the local file, or shows a tip if it has been moved or deleted.
        /// </summary>
        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            CHATMESSAGE chatMessage = border.DataContext as CHATMESSAGE;
            if (File.Exists(chatMessage.FileLocalPath))
            {
                // UseShellExecute makes the shell open the path with the default program for its
                // file type instead of treating it as an executable.
                Process.Start(new ProcessStartInfo(chatMessage.FileLocalPath) { UseShellExecute = true });
            }
            else
            {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Deletes the message after a confirm box. It may also delete a date separator (ChatType
        /// "0") that would be left with no messages under it, then resets the contact's last
        /// separator time and leaves multi-select mode.
        /// </summary>
        private void MiDelete_Click(object sender, RoutedEventArgs e)
        {
            var result = InfoBox.Show(Application.Current.Resources["confirmDeleteMsg"].ToString(),
 Application.Current.Resources["alert"].ToString(), MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {

                CHATMESSAGE chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
                List<CHATMESSAGE> list = new List<CHATMESSAGE>();
                ChatRecord chatRecord = new ChatRecord(ChatDC.Instance.SelectContact.Id);
                // One record is requested, using the number of loaded messages as the first
                // argument.
                List<CHATMESSAGE> lastChatMessage = chatRecord.GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                int index = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                // The deleted message is the first one loaded, the record before it is a
                // separator, and the next loaded item is also a separator or there is none. The
                // earlier separator would be orphaned, so it is deleted too.
                if (index == 0 && lastChatMessage.Count > 0 &&
                    lastChatMessage[0].ChatType == "0" && (ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0"))//第一条是最后一天的，第二条是日志
                {
                    list.Add(chatMessage);
                    list.Add(lastChatMessage[0]);
                }
                else if (index > 0 && index == ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 &&
                         ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0")//删除最后一条，并且前一条是日志
                {
                    // For example, with [separator, msgA, separator, image] and the image at the
                    // last index, the separator right before it is deleted too.
                    list.Add(chatMessage);
                    list.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]);
                }
                else if (index > 0 && index < ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 &&
                         ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0" &&
                         ChatDC.Instance.SelectContact.MyChatMessages[index + 1].ChatType == "0")
                {
                    // A message between two separators is the only one under the earlier
                    // separator, so that separator goes with it.
                    list.Add(chatMessage);
                    list.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]);
                }
                else
                {
                    list.Add(chatMessage);
                }

                // A record is removed from the loaded list only when its database delete reports
                // success, so the list never drops an item that is still stored.
                foreach (var item in list)
                {
                    if (chatRecord.DeleteChatRecord(item.Id))
                    {
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(item);
                    }
                }
                // Walks back from the newest loaded item to the latest remaining separator and
                // parses its TxtMessage as a date. It stays at DateTime.MinValue if no separator
                // is left.
                ChatDC.Instance.SelectContact.LastChatMessageTime = DateTime.MinValue;
                for (int i = ChatDC.Instance.SelectContact.MyChatMessages.Count - 1; i >= 0; i--)
                {
                    if (ChatDC.Instance.SelectContact.MyChatMessages[i].ChatType == "0")
                    {
                        ChatDC.Instance.SelectContact.LastChatMessageTime = Convert.ToDateTime(ChatDC.Instance.SelectContact.MyChatMessages[i].TxtMessage);
                        break;
                    }
                }
                // Deleting also ends multi-select mode for the contact and the login user.
                ChatDC.Instance.SelectContact.MultipleCheck = false;
                AddressBookDC.Instance.LoginUser.MultipleCheck = false;
            }
        }

        /// <summary>
        /// Keeps MultiCount in step with checkbox ticks and caps it at 50. The 51st tick is
        /// reverted after showing the limit tip. The revert from code raises no SourceUpdated, so
        /// its count is taken back here.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CheckBox).DataContext as CHATMESSAGE;
                // ForwardCheck already holds the new checkbox value here, so true means a tick was
                // just added.
                if(chatMessage.ForwardCheck)
            {
                ChatDC.Instance.MultiCount++;
                // For example, with 50 ticked a new tick makes 51, which is over the cap, so it is
                // rejected and the count returns to 50.
                if(ChatDC.Instance.MultiCount>50)
                {
                    InfoBox.Show(Application.Current.Resources["max50msg"].ToString(), "", MessageBoxButton.OK);
                    chatMessage.ForwardCheck = false;
                    ChatDC.Instance.MultiCount--;
                    return;
                }
            }
            else
            {
                // An untick brings the count down by one.
                ChatDC.Instance.MultiCount--;
            }
        }
    }
}
