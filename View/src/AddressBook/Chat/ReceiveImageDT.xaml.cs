/*
 * Code-behind for a resource dictionary of chat message templates, handling the same menu, click
 * and checkbox events as ReceiveFileDT. The one difference is that a click on a message with
 * result -1 retries through ImageTransferHelper. Every handler works on the CHATMESSAGE in the
 * sender's DataContext and on the state shared in ChatDC.Instance and AddressBookDC.Instance:
 * MyChatMessages, the two multiple-check flags, MultiCount and ForwardMessage. The menu layout
 * depends on FileTransferResult. Multiple-check mode starts with MultiCount at 1 and is cleared by
 * a delete.
 */
using CustomControl;
using DataBase;
using DataCache;
using Entity;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// ReceiveImageDT.xaml 的交互逻辑
    /// </summary>
    public partial class ReceiveImageDT : ResourceDictionary
    {
        public ReceiveImageDT()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handling the event while the contact is in multiple-check mode cancels the menu.
        /// Otherwise the six items get one of three layouts, and the edge items are rounded at the
        /// top and bottom.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var border = sender as Border;
            var menuItems = border.ContextMenu.Items;
            CHATMESSAGE chatMessage = border.DataContext as CHATMESSAGE;
            if (chatMessage.MyContact.MultipleCheck == true)
            {
                e.Handled = true;
                return;
            }
            // With result 2, items 3, 4 and 5 are visible, with top corners on 3 and bottom
            // corners on 5. For values other than 1 and 2, only item 4 remains, so it takes a
            // uniform radius of 2.
            if (chatMessage.FileTransferResult == 1)
            {
                (menuItems[0] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (menuItems[1] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[2] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[3] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[4] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[5] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[5] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
            else if (chatMessage.FileTransferResult == 2)
            {
                (menuItems[0] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[1] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[2] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[3] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (menuItems[4] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[5] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[5] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
            else
            {
                (menuItems[0] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[1] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[2] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[3] as CCMenuItem).Visibility = Visibility.Collapsed;
                (menuItems[4] as CCMenuItem).Visibility = Visibility.Visible;
                (menuItems[4] as CCMenuItem).CCMICornerRadius = new CornerRadius(2);
                (menuItems[5] as CCMenuItem).Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The path is offered as a file drop list, so a paste in a file manager copies the file. A
        /// missing file shows the not-found tip instead.
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            if (!File.Exists(chatMessage.FileLocalPath))
            {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
                return;
            }

            StringCollection strCollection = new StringCollection { chatMessage.FileLocalPath };
            System.Windows.Clipboard.SetFileDropList(strCollection);
        }

        /// <summary>
        /// Both the contact and the login user enter multiple-check mode. The clicked message
        /// starts checked, and because a change made from code raises no SourceUpdated, MultiCount
        /// is set to 1 here directly.
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            chatMessage.ForwardCheck = true;   //多选状态下复选框直接为选中状态
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;
            ChatDC.Instance.MultiCount = 1;
        }

        /// <summary>
        /// Stores the message in ChatDC.Instance.ForwardMessage first, then creates and shows the
        /// forward view. A missing local file stops the action.
        /// </summary>
        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            if (!File.Exists(chatMessage.FileLocalPath))
            {
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
                return;
            }

            ChatDC.Instance.ForwardMessage = chatMessage;
            AddressBook.Chat.Forward.ForwardMessage forwardMessage = new Forward.ForwardMessage();
            AddressBookHelper.Instance.ShowMdi(forwardMessage);
        }

        /// <summary>
        /// Sets -1 in memory and in the store, with an empty string as the last argument, before
        /// starting the receive. This path calls FileTransferHelper, while a click on the message
        /// calls ImageTransferHelper.
        /// </summary>
        private void MiReDownLoad_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            chatMessage.FileTransferResult = -1;
            new ChatRecord(chatMessage.ChatUserId).UpdateFileReceiveResult(chatMessage.Id, -1, "");
            FileTransferHelper.ReceiveFile(chatMessage);
        }

        /// <summary>
        /// Runs the save dialog only if the local copy exists. Only a true result copies; the
        /// target is created or overwritten, and both streams close when the using blocks end.
        /// </summary>
        private void MiSave_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
            if (File.Exists(chatMessage.FileLocalPath))
            {
                var sfd = new SaveFileDialog();
                sfd.FileName = chatMessage.FileName;
                bool? isShow = sfd.ShowDialog();
                if (isShow == true)
                {
                    using (var inputStream = new FileStream(chatMessage.FileLocalPath, FileMode.Open, System.IO.FileAccess.Read))
                    using (var outputStream = new FileStream(sfd.FileName, FileMode.Create, System.IO.FileAccess.Write))
                    {
                        //复制文件
                        inputStream.CopyTo(outputStream);
                    }
                }
            }
            else
                InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
        }

        /// <summary>
        /// Result 1 opens the file through the shell, or shows the tip if it is gone. Result -1
        /// retries the receive through ImageTransferHelper. Other values do nothing.
        /// </summary>
        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as Border).DataContext as CHATMESSAGE;
            if (chatMessage.FileTransferResult == 1)
            {
                if (File.Exists(chatMessage.FileLocalPath))
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(chatMessage.FileLocalPath) { UseShellExecute = true });
                }
                else
                {
                    //本地文件被意外删除，提示错误
                    InfoBox.Show(Application.Current.Resources["cannotFindFileTip"].ToString(), "", MessageBoxButton.OK);
                }
            }
            else if (chatMessage.FileTransferResult == -1)
            {
                //重新尝试下载
                ImageTransferHelper.ReceiveFile(chatMessage);
            }
        }

        /// <summary>
        /// Deletes the message after confirmation, together with the date marker above it if no
        /// other message would remain under that marker.
        /// </summary>
        private void MiDelete_Click(object sender, RoutedEventArgs e)
        {
            var result = InfoBox.Show(Application.Current.Resources["confirmDeleteMsg"].ToString(),
                            Application.Current.Resources["alert"].ToString(),
                            MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                CHATMESSAGE chatMessage = (sender as CCMenuItem).DataContext as CHATMESSAGE;
                List<CHATMESSAGE> deleteContentList = new List<CHATMESSAGE>();
                // One stored record is fetched using the loaded count. It is consulted only when
                // the message is at index 0.
                List<CHATMESSAGE> list = new ChatRecord(ChatDC.Instance.SelectContact.Id).GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                int index = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                // At index 0 the marker above is that stored record (if any), and the message is
                // alone under it when nothing or a marker follows. The other branches index
                // index-1, so they start at 1. The middle case also reads index+1, so it relies
                // on the last-item branch having run before it.
                if (index == 0 && list.Count > 0 && list[0].ChatType == "0" && (ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0"))
                {
                    deleteContentList.Add(chatMessage);
                    deleteContentList.Add(list[0]);                 //把本地消息的时间也删除
                }
                else if (index > 0 && index == ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 && ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0")
                {
                    deleteContentList.Add(chatMessage);
                    deleteContentList.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]); //把本地消息的时间也删除
                }
                else if (index > 0 && ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0" && ChatDC.Instance.SelectContact.MyChatMessages[index + 1].ChatType == "0")
                {
                    deleteContentList.Add(chatMessage);
                    deleteContentList.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]); //把本地消息的时间也删除
                }
                else
                {
                    deleteContentList.Add(chatMessage);
                }

                // Removal from the list follows a successful store delete, one entry at a time, so
                // the list and storage stay matched.
                foreach (var deleteContent in deleteContentList)
                {
                    if (new ChatRecord(ChatDC.Instance.SelectContact.Id).DeleteChatRecord(deleteContent.Id))
                    {
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(deleteContent);
                    }
                }

                // Reset first, so it stays DateTime.MinValue if no marker survives. Otherwise it
                // takes the date text of the newest remaining marker, found scanning backwards.
                ChatDC.Instance.SelectContact.LastChatMessageTime = DateTime.MinValue;
                for (int i = ChatDC.Instance.SelectContact.MyChatMessages.Count - 1; i >= 0; i--)
                {
                    if (ChatDC.Instance.SelectContact.MyChatMessages[i].ChatType == "0")
                    {
                        ChatDC.Instance.SelectContact.LastChatMessageTime = Convert.ToDateTime(ChatDC.Instance.SelectContact.MyChatMessages[i].TxtMessage);
                        break;
                    }
                }
                ChatDC.Instance.SelectContact.MultipleCheck = false;
                AddressBookDC.Instance.LoginUser.MultipleCheck = false;
            }
        }

        /// <summary>
        /// Keeps MultiCount equal to the number of checked messages. Checking a 51st message shows
        /// the limit warning and unchecks it. Unchecking from code raises no SourceUpdated, so
        /// the count is brought back to 50 here.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CheckBox).DataContext as CHATMESSAGE;
            // ForwardCheck already reflects the click, because the binding writes to the message
            // before SourceUpdated fires.
            if (chatMessage.ForwardCheck == true)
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
                ChatDC.Instance.MultiCount--;
        }
    }
}
