/*
 * Event handlers for a received rich-text chat bubble: they size the box to its content, set up
 * the context menu, copy the selection to the clipboard, and start forwarding, multi-select or
 * deletion of the bound CHATMESSAGE. ContextMenu_ContextMenuOpening stores the bubble's
 * RichTextBox in tb, and MICopyTb_Click later reads it, so a menu must have opened before that
 * copy runs. Shared state lives in ChatDC.Instance: SelectContact holds the loaded messages and
 * the multi-select flags, and MultiCount counts checked messages. MiMultipleCheck_Click sets
 * MultiCount to 1, and CheckBox_SourceUpdated then raises or lowers it. Deleting removes records
 * from the database through ChatRecord and also from the in-memory list.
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
    /// ReceiveRichTextDT.xaml 的互動邏輯
    /// </summary>
    public partial class ReceiveRichTextDT : ResourceDictionary
    {
        /// <summary>
        /// Box of the bubble whose menu opened last; null until any menu has opened.
        /// </summary>
        private RichTextBox tb;
        public ReceiveRichTextDT()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Items are addressed by position 0 to 3, so their order in the menu must stay fixed. With
        /// no selection, the whole text is selected and all four items show, rounded on 0 and 3.
        /// With a selection, only items 0 and 2 show, rounded on 0 and 2, so that the visible pair
        /// forms one rounded block.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Border border = sender as Border;
            tb = border.Child as RichTextBox;
            tb.Focus();
            // 取得此 ContextMenu 元素
            ItemCollection ips = tb.ContextMenu.Items;
            CHATMESSAGE chatMessage = border.DataContext as CHATMESSAGE;
            // Marking the event handled keeps the menu closed while messages are being checked for
            // multi-select.
            if (chatMessage.MyContact.MultipleCheck)
            {
                e.Handled = true;
                return;
            }

            string s = tb.Selection.Text;
            //加上反白後顯示複製 
            if (s == null || s == "")
            {
                // After SelectAll, Copy reads the whole message, because it works from the current
                // selection.
                tb.SelectAll();
                (ips[0] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ips[1] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[2] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[3] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
            else
            {
                (ips[0] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ips[1] as CCMenuItem).Visibility = Visibility.Collapsed;
                (ips[2] as CCMenuItem).Visibility = Visibility.Visible;
                (ips[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                (ips[3] as CCMenuItem).Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Relies on tb from the last menu opening; Copy returns at once when tb is null.
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            Copy(tb);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Example: a text width of 100 with two embedded UI elements gives 100 + 20 + 2 × 23 =
        /// 166. Only inlines of the first block are counted, and that block must be a Paragraph.
        /// </summary>
        private void MyRichTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {

            RichTextBox rtxt = sender as RichTextBox;

            // 纯文本宽度
            double txtWidth = rtxt.Document.GetFormattedText().WidthIncludingTrailingWhitespace;

            // 文本宽度
            double txtWidth2 = txtWidth + 20.0; // 加Padding(10,  10,  10,  10)
            foreach (Inline p1 in (rtxt.Document.Blocks.ElementAt(0) as Paragraph).Inlines)
            {
                if (p1 is InlineUIContainer)
                {
                    txtWidth2 += 23.0; // 增加23.0
                }
            }

            rtxt.Width = txtWidth2;
        }

        /// <summary>
        /// Enters multi-select with this message as the first checked one, hence MultiCount = 1. In
        /// a group chat every group member is flagged as well as the selected contact and the
        /// logged-in user.
        /// </summary>
        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as MenuItem).DataContext as CHATMESSAGE;
            chatMessage.ForwardCheck = true;
            if (!string.IsNullOrEmpty(ChatDC.Instance.SelectContact.GroupId))
            {
                foreach (ContactInfo ci in ChatDC.Instance.SelectContact.GroupContacts)
                {
                    ci.MultipleCheck = true;
                }
            }
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;

            ChatDC.Instance.MultiCount = 1;
        }
        /// <summary>
        /// The message is passed to the forward view only through the shared
        /// ChatDC.Instance.ForwardMessage, which is set before the view is built.
        /// </summary>
        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as MenuItem).DataContext as CHATMESSAGE;
            ChatDC.Instance.ForwardMessage = chatMessage;
            ForwardMessage fMessage = new ForwardMessage();
            AddressBookHelper.Instance.ShowMdi(fMessage);
        }
        /// <summary>
        /// Entries of ChatType "0" hold dates, as the parse further down shows. The branches below
        /// decide which of them are deleted along with the message. Nothing changes unless the user
        /// answers Yes.
        /// </summary>
        private void MiDelete_Click(object sender, RoutedEventArgs e)
        {
            if (InfoBox.Show(Application.Current.Resources["confirmDeleteMsg"].ToString(), Application.Current.Resources["alert"].ToString(), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                CHATMESSAGE chatMessage = (sender as MenuItem).DataContext as CHATMESSAGE;
                List<CHATMESSAGE> cList = new List<CHATMESSAGE>();
                List<CHATMESSAGE> cMessage = new ChatRecord(ChatDC.Instance.SelectContact.Id).GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                int index = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                // Decides whether the date separator must go too. At the top of the loaded page,
                // cMessage holds the one record just before it, if any. A separator there and a
                // separator or nothing right after mean this message is alone under the earlier
                // date, so that earlier separator is deleted with it.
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

                // A message leaves the in-memory list only when its database delete reports
                // success, so a failed delete keeps it on screen.
                foreach (CHATMESSAGE cm in cList)
                {
                    if (new ChatRecord(ChatDC.Instance.SelectContact.Id).DeleteChatRecord(cm.Id))
                    {
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(cm);
                    }
                }

                // Scans backwards for the newest remaining date entry; if none is left, the time
                // stays DateTime.MinValue.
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
        /// Runs after the binding writes ForwardCheck: checking a message raises MultiCount and
        /// unchecking lowers it. A check that would make the count 51 is undone with a notice, so
        /// at most 50 messages stay checked.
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

        /// <summary>
        /// Ctrl+C goes through Copy so that images become bracketed text. Marking the event handled
        /// stops the box's own copy from running as well.
        /// </summary>
        private void RtbMessage_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control && e.Key == System.Windows.Input.Key.C)
            {
                Copy(sender as RichTextBox);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Builds plain text from the first Paragraph only. Each Run is clipped to the selection,
        /// and each InlineUIContainer that lies wholly inside the selection adds "[" + Image Uid +
        /// "]". Example: selecting "lo" of the Run "Hello", an image with Uid a1 and the Run "Hi"
        /// copies "lo[a1]Hi". An empty document, or a first block that is not a Paragraph, puts an
        /// empty string on the clipboard.
        /// </summary>
        private void Copy(RichTextBox rtxtMessage)
        {
            if (rtxtMessage == null)
                return;
            string currentText = "";
            if (rtxtMessage.Document.Blocks.Count == 0)
            {
                Clipboard.SetText(currentText);
                return;
            }

            var paragraph = rtxtMessage.Document.Blocks.FirstBlock as Paragraph;
            if (paragraph == null)
            {
                Clipboard.SetText(currentText);
                return;
            }
            foreach (var inline in paragraph.Inlines)
            {
                var run = inline as Run;

                if (run != null)
                {
                    // Skips runs that lie wholly before or wholly after the selection.
                    if (rtxtMessage.Selection.Start.CompareTo(run.ContentEnd) > 0 || rtxtMessage.Selection.End.CompareTo(run.ContentStart) < 0)
                        continue;

                    TextPointer start = null;
                    TextPointer end = null;
                    // Takes the later of the two starts and the earlier of the two ends, which
                    // gives the overlap of the run and the selection.
                    if (rtxtMessage.Selection.Start.CompareTo(run.ContentStart) > 0)
                        start = rtxtMessage.Selection.Start;
                    else
                        start = run.ContentStart;

                    if (rtxtMessage.Selection.End.CompareTo(run.ContentEnd) > 0)
                        end = run.ContentEnd;
                    else
                        end = rtxtMessage.Selection.End;
                    string text = new TextRange(start, end).Text;

                    currentText += text;

                }

                var uiContainer = inline as InlineUIContainer;
                if (uiContainer != null)
                {
                    if (rtxtMessage.Selection.Contains(uiContainer.ContentStart) && rtxtMessage.Selection.Contains(uiContainer.ContentEnd))
                    {
                        Image img = uiContainer.Child as Image;
                        string ss = "[" + img.Uid + "]";
                        currentText += ss;
                    }
                }
            }
            Clipboard.SetText(currentText);
        }
    }
}
