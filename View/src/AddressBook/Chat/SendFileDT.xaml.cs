/*
 * Handles the events of file-message items in a chat list whose templates live in this resource
 * dictionary. Each handler takes the CHATMESSAGE from the sender's DataContext and acts on it. The
 * actions are: setting up the context menu by transfer state, copying or opening the local file,
 * forwarding, cancelling or retrying a transfer, deleting the message, and counting ticked
 * messages. State shared between handlers lives in the ChatDC.Instance and AddressBookDC.Instance
 * singletons, such as the selected contact, MultiCount, SendingFiles and ForwardMessage.
 * Multiple-selection mode is entered by MiMultipleCheck_Click, which keeps the context menu closed
 * until the mode is cleared.
 */
using CustomControl;
using DataBase;
using DataCache;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Utility;
using View.AddressBook.Chat.Forward;
using View.Pipe;

namespace View.AddressBook.Chat {
    public partial class SendFileDT : ResourceDictionary {
        public SendFileDT() {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the six-item context menu from FileTransferResult. For 0 it shows items 2 and 4,
        /// for 2 it shows items 3 to 5, for 1 it shows 0, 1, 4 and 5, and for -1 it shows only 4.
        /// The first visible item gets rounded top corners and the last gets rounded bottom
        /// corners, so the menu's outer edge is rounded. Any other value leaves each item as the
        /// previous opening set it.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e) {
            var border = sender as Border;
            var items = border.ContextMenu.Items;
            CHATMESSAGE chatMessage = border.DataContext as CHATMESSAGE;
            // While multiple selection is active, marking the event handled stops the menu from
            // opening at all.
            if(chatMessage.MyContact.MultipleCheck) {
                e.Handled = true;
                return;
            }
            if(chatMessage.FileTransferResult == 0) {//未开始传输
                (items[0] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[1] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[2] as CCMenuItem).Visibility = Visibility.Visible;
                (items[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (items[3] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[4] as CCMenuItem).Visibility = Visibility.Visible;
                (items[4] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                (items[5] as CCMenuItem).Visibility = Visibility.Hidden;
            } else if(chatMessage.FileTransferResult == 2) {//取消操作
                (items[0] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[1] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[2] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[3] as CCMenuItem).Visibility = Visibility.Visible;
                (items[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (items[4] as CCMenuItem).Visibility = Visibility.Visible;
                (items[5] as CCMenuItem).Visibility = Visibility.Visible;
                (items[5] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            } else if(chatMessage.FileTransferResult == 1) {//上传完成
                (items[0] as CCMenuItem).Visibility = Visibility.Visible;
                (items[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (items[1] as CCMenuItem).Visibility = Visibility.Visible;
                (items[2] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[3] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[4] as CCMenuItem).Visibility = Visibility.Visible;
                (items[5] as CCMenuItem).Visibility = Visibility.Visible;
                (items[5] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            } else if(chatMessage.FileTransferResult == -1) {
                (items[0] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[1] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[2] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[3] as CCMenuItem).Visibility = Visibility.Hidden;
                (items[4] as CCMenuItem).Visibility = Visibility.Visible;
                (items[4] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 2, 2);
                (items[5] as CCMenuItem).Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Puts the file on the clipboard as a file drop list, so pasting into a shell copies the
        /// file itself rather than its path as text. A tip from the application resources is shown
        /// if the local file is gone.
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e) {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            if(File.Exists(chatMessage.FileLocalPath)) {
                StringCollection paths = new StringCollection();
                paths.Add(chatMessage.FileLocalPath);
                Clipboard.SetFileDropList(paths);
            } else {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Enters multiple-selection mode with the clicked message already ticked. Ticking from
        /// code raises no SourceUpdated, so MultiCount is set to 1 here to count that message.
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e) {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            chatMessage.ForwardCheck = true;
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;
            ChatDC.Instance.MultiCount = 1;
        }

        /// <summary>
        /// The message reaches the forward window through ChatDC.Instance.ForwardMessage, which is
        /// set before the window is created and shown. Nothing is forwarded if the local file no
        /// longer exists.
        /// </summary>
        private void MiForward_Click(object sender, RoutedEventArgs e) {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            if(File.Exists(chatMessage.FileLocalPath)) {
                ChatDC.Instance.ForwardMessage = chatMessage;
                ForwardMessage forwardMessageWindow = new ForwardMessage();
                AddressBookHelper.Instance.ShowMdi(forwardMessageWindow);
            } else {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
            }
        }

        private void MiCancel_Click(object sender, RoutedEventArgs e) {//取消传输
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            // The transfer is named to the pipe peer by the file's MD5 and postfix, under the keys
            // as written here.
            JObject jsonObject = new JObject();
            jsonObject.Add("sFeilID", chatMessage.FileMd5);
            jsonObject.Add("sPostfix", chatMessage.FilePostfix);
            PipeHelper.Instance.SendPipeUtf8Content((int)PipeMsgCmdEnum.CancleFileTransfor, JsonConvert.SerializeObject(jsonObject));
            // Only after the cancel command is sent, the state is marked cancelled both in memory
            // (for the menu) and in the stored chat record. The file is then dropped from
            // SendingFiles, which is keyed by MD5.
            chatMessage.FileTransferResult = (int)FileTransferResultEnum.HasCancle;
            new ChatRecord(chatMessage.ChatUserId).UpdateFileSendResult(chatMessage.Id, (int)FileTransferResultEnum.HasCancle, "");
            ChatDC.Instance.SendingFiles.Remove(chatMessage.FileMd5);
        }

        /// <summary>
        /// Marks the message Sending in memory and in the chat record before handing it to
        /// FileTransferHelper.SendFile. A missing local file leaves the state untouched.
        /// </summary>
        private void MiReUpLoad_Click(object sender, RoutedEventArgs e) {//重新上传
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            if(File.Exists(chatMessage.FileLocalPath)) {
                chatMessage.FileTransferResult = (int)FileTransferResultEnum.Sending;
                new ChatRecord(chatMessage.ChatUserId).UpdateFileSendResult(chatMessage.Id, (int)FileTransferResultEnum.Sending, "");
                FileTransferHelper.SendFile(chatMessage);
            } else {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
            }
        }

        private void ListViewItem_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            CHATMESSAGE chatMessage = (sender as Border).DataContext as CHATMESSAGE;
            if(File.Exists(chatMessage.FileLocalPath)) {
                // UseShellExecute opens the file with the program that the shell associates with
                // its type, instead of trying to run it as an executable.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(chatMessage.FileLocalPath) { UseShellExecute = true });
            } else {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Messages with ChatType "0" act as time separators whose TxtMessage holds a date.
        /// Deleting a message also deletes a separator that would be left with nothing under it.
        /// Example: in [S1, F, S2, G], deleting F (index 1, between separators) removes F and S1.
        /// Deleting G (last, after S2) removes G and S2. For index 0, the single record from
        /// GetChatRecord with the loaded count and 1 is removed too when it is a separator and the
        /// next loaded item is a separator or absent.
        /// </summary>
        private void MiDelete_Click(object sender, RoutedEventArgs e) {
            if(InfoBox.Show(Application.Current.Resources["confirmDeleteMsg"].ToString(), Application.Current.Resources["alert"].ToString(), MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
                System.Collections.Generic.List<CHATMESSAGE> delmsgList = new System.Collections.Generic.List<CHATMESSAGE>();
                System.Collections.Generic.List<CHATMESSAGE> lastmsgList = new ChatRecord(ChatDC.Instance.SelectContact.Id).GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                int delindex = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                if(delindex == 0 && lastmsgList.Count > 0 && lastmsgList[0].ChatType == "0" && (ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0")) {
                    delmsgList.Add(chatMessage);
                    delmsgList.Add(lastmsgList[0]);
                } else if(delindex > 0 && delindex == ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 && ChatDC.Instance.SelectContact.MyChatMessages[delindex - 1].ChatType == "0") {
                    delmsgList.Add(chatMessage);
                    delmsgList.Add(ChatDC.Instance.SelectContact.MyChatMessages[delindex - 1]);
                } else if(delindex > 0 && ChatDC.Instance.SelectContact.MyChatMessages[delindex - 1].ChatType == "0" && ChatDC.Instance.SelectContact.MyChatMessages[delindex + 1].ChatType == "0") {
                    delmsgList.Add(chatMessage);
                    delmsgList.Add(ChatDC.Instance.SelectContact.MyChatMessages[delindex - 1]);
                } else {
                    delmsgList.Add(chatMessage);
                }
                // A message leaves the visible list only when its database delete succeeds, so the
                // view never drops a record that is still stored.
                foreach(CHATMESSAGE item in delmsgList) {
                    if(new ChatRecord(ChatDC.Instance.SelectContact.Id).DeleteChatRecord(item.Id)) {
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(item);
                    }
                }
                // The contact's last message time is rebuilt from the last remaining separator,
                // scanning backward. If no separator is left, it stays DateTime.MinValue.
                ChatDC.Instance.SelectContact.LastChatMessageTime = DateTime.MinValue;
                for(int i = ChatDC.Instance.SelectContact.MyChatMessages.Count - 1; i >= 0; i--) {
                    if(ChatDC.Instance.SelectContact.MyChatMessages[i].ChatType == "0") {
                        ChatDC.Instance.SelectContact.LastChatMessageTime = Convert.ToDateTime(ChatDC.Instance.SelectContact.MyChatMessages[i].TxtMessage);
                        break;
                    }
                }
                // Deleting always leaves multiple-selection mode, for both the contact and the
                // logged-in user.
                ChatDC.Instance.SelectContact.MultipleCheck = false;
                AddressBookDC.Instance.LoginUser.MultipleCheck = false;
            }
        }

        /// <summary>
        /// Runs when a user's tick or untick is written back to ForwardCheck, and moves MultiCount
        /// up or down with it. Example: with 50 ticked, a new tick raises the count to 51, shows
        /// the max50msg tip, unticks the message and restores 50.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e) {
            CHATMESSAGE chatMessage = (sender as CheckBox).DataContext as CHATMESSAGE;
            if(chatMessage.ForwardCheck) {
                ChatDC.Instance.MultiCount++;
                // The limit is 50 selected messages. The 51st tick is rejected by unticking it
                // from code, which raises no SourceUpdated, so its count is taken back here.
                if(ChatDC.Instance.MultiCount > 50) {
                    InfoBox.Show(Application.Current.Resources["max50msg"].ToString(), "", MessageBoxButton.OK);
                    chatMessage.ForwardCheck = false;
                    ChatDC.Instance.MultiCount--;
                    return;
                }
            } else {
                ChatDC.Instance.MultiCount--;
            }
        }
    }
}
