/*
 * Code-behind for the chat template that shows a sent rich-text message, with emoji drawn as
 * images inside InlineUIContainers. Opening the context menu stores the message's RichTextBox in
 * the tb field, and the copy menu item later reads that field, so the copy item depends on the
 * menu having opened first. Copying, from the menu or from Ctrl+C, builds plain text from the
 * selection, writing each emoji as its image Uid in square brackets. The text-changed handler
 * sizes the box to its content. Forward, multi-select and delete work through the shared ChatDC
 * and AddressBookDC state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common;
using CustomControl;
using DataBase;
using DataCache;
using Entity;
using Utility;
using View.AddressBook.Chat.Forward;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// SendRichTextDT.xaml 的交互逻辑
    /// </summary>
    public partial class SendRichTextDT : ResourceDictionary
    {
        public SendRichTextDT()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set on each context-menu opening and used by the copy menu item.
        /// </summary>
        private RichTextBox tb;
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Border border = sender as Border;
            tb = border.Child as RichTextBox;
            // Focus is taken first so the selection read and made below applies to this box.
            tb.Focus();
            ItemCollection ics = tb.ContextMenu.Items;
            #region 群发
            var chatMessage = (tb.DataContext as CHATMESSAGE);
            if (chatMessage.MyContact.MultipleCheck)
            {
                e.Handled = true;
                return;
            }
            #endregion
            // An empty selection means the whole message is meant, so all of it is selected and
            // every action is offered. A partial selection offers only copy and multi-select.
            string tbText = tb.Selection.Text;
            if (tbText == null || tbText == "")
            {
                tb.SelectAll();
                (ics[0] as CCMenuItem).Visibility = Visibility.Visible; //copy
                (ics[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ics[1] as CCMenuItem).Visibility = Visibility.Visible; //fotward
                (ics[2] as CCMenuItem).Visibility = Visibility.Visible; //mutilSelect
                (ics[3] as CCMenuItem).Visibility = Visibility.Visible; //delete
                (ics[3] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
            }
            else
            {
                (ics[0] as CCMenuItem).Visibility = Visibility.Visible; //copy
                (ics[0] as CCMenuItem).CCMICornerRadius = new CornerRadius(2, 2, 0, 0);
                (ics[1] as CCMenuItem).Visibility = Visibility.Collapsed; //fotward
                (ics[2] as CCMenuItem).Visibility = Visibility.Visible; //mutilSelect
                (ics[2] as CCMenuItem).CCMICornerRadius = new CornerRadius(0, 0, 2, 2);
                (ics[3] as CCMenuItem).Visibility = Visibility.Collapsed; //delete
            }
        }
        /// <summary>
        /// Only the first block is read, and only if it is a Paragraph. In any other case the
        /// clipboard is set to an empty string.
        /// </summary>
        private void Copy(RichTextBox tb2)
        {
            if (tb2 == null)
            {
                return;
            }
            string selectTxt = "";
            if (tb2.Document.Blocks.Count == 0)
            {
                Clipboard.SetText(selectTxt);
                return;
            }
            Paragraph tempPara = tb2.Document.Blocks.FirstBlock as Paragraph;
            if (tempPara == null)
            {
                Clipboard.SetText(selectTxt);
                return;
            }
            // Each Run is clipped to its overlap with the selection. For example, with run "hello"
            // and the selection starting after "he" and ending past the run, the start comes from
            // the selection and the end from the run, which yields "llo".
            foreach (var inline in tempPara.Inlines)
            {
                if (inline is Run)
                {
                    var run = inline as Run;
                    // The run lies wholly before or wholly after the selection.
                    if (tb2.Selection.Start.CompareTo(run.ContentEnd) > 0 ||
                        tb2.Selection.End.CompareTo(run.ContentStart) < 0)
                    {
                        //完全不符合
                        continue;
                    }
                    TextPointer tempStart = null, tempEnd = null;

                    if (tb2.Selection.Start.CompareTo(run.ContentStart) > 0)
                    {
                        tempStart = tb2.Selection.Start;
                    }
                    else
                    {
                        tempStart = run.ContentStart;
                    }
                    if (tb2.Selection.End.CompareTo(run.ContentEnd) > 0)
                    {
                        tempEnd = run.ContentEnd;
                    }
                    else
                    {
                        tempEnd = tb2.Selection.End;
                    }
                    string temp = new TextRange(tempStart, tempEnd).Text;
                    selectTxt += temp;
                }
                //if Non-text
                var cont = inline as InlineUIContainer;
                // An emoji is copied only when the selection contains both of its ends, so a
                // partly covered image is left out.
                if (cont != null && tb2.Selection.Contains(cont.ContentStart) &&
                    tb2.Selection.Contains(cont.ContentEnd))
                {
                    var image = cont.Child as System.Windows.Controls.Image;
                    string emoji = "[" + image.Uid + "]";
                    selectTxt += emoji;
                }
            }
            Clipboard.SetText(selectTxt);
        }
        /// <summary>
        /// Copies from the box stored when the menu opened.
        /// </summary>
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            Copy(tb);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Resizes the box to fit its content. Example: 100 units of text with two emoji gives 100
        /// + 20 + 2 × 23 = 166.
        /// </summary>
        private void MyRichTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            RichTextBox richTextBox = sender as RichTextBox;
            FormattedText ft = richTextBox.Document.GetFormattedText();
            double width = ft.WidthIncludingTrailingWhitespace + 20;
            // Only the first paragraph's inline emoji containers add width.
            foreach (Inline inline in (richTextBox.Document.Blocks.ElementAt(0) as Paragraph).Inlines)
            {
                if (inline is InlineUIContainer)
                {
                    width += 23;//表情宽高
                }
            }
            richTextBox.Width = width;
        }

        private void MiForward_Click(object sender, RoutedEventArgs e)
        {
            CHATMESSAGE chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            // The message is stored in the shared ForwardMessage before the forward window is
            // created and shown.
            ChatDC.Instance.ForwardMessage = chatMessage;
            ForwardMessage ui = new ForwardMessage();
            AddressBookHelper.Instance.ShowMdi(ui);
        }

        private void MiMultipleCheck_Click(object sender, RoutedEventArgs e)
        {
            var chatMessage = ((sender as CCMenuItem).DataContext as CHATMESSAGE);
            chatMessage.ForwardCheck = true;
            // In a group chat every member contact is also flagged for multi-select, as well as
            // the chat contact and the login user.
            if (!string.IsNullOrEmpty(ChatDC.Instance.SelectContact.GroupId))
            {
                foreach (var item in ChatDC.Instance.SelectContact.GroupContacts)
                {
                    item.MultipleCheck = true;
                }
            }
            ChatDC.Instance.SelectContact.MultipleCheck = true;
            AddressBookDC.Instance.LoginUser.MultipleCheck = true;
            // The count starts at 1 for the message ticked by this click.
            ChatDC.Instance.MultiCount = 1;
        }

        /// <summary>
        /// Same delete flow as the image template: confirm, delete the message plus any separator
        /// it would orphan, then recompute the last separator time and leave multi-select mode.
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
                // Holds the stored record just before the oldest loaded one, used only when
                // deleting the first loaded item.
                List<CHATMESSAGE> lastChatMessage = chatRecord.GetChatRecord(ChatDC.Instance.SelectContact.MyChatMessages.Count, 1);
                int index = ChatDC.Instance.SelectContact.MyChatMessages.IndexOf(chatMessage);
                if (index == 0 && lastChatMessage.Count > 0 &&
                    lastChatMessage[0].ChatType == "0" && (ChatDC.Instance.SelectContact.MyChatMessages.Count == 1 || ChatDC.Instance.SelectContact.MyChatMessages[1].ChatType == "0"))//第一条是最后一天的，第二条是日志
                {
                    list.Add(chatMessage);
                    list.Add(lastChatMessage[0]);
                }
                else if (index > 0 && index == ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 &&
                         ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0")//删除最后一条，并且前一条是日志
                {
                    list.Add(chatMessage);
                    list.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]);
                }
                else if (index > 0 && index < ChatDC.Instance.SelectContact.MyChatMessages.Count - 1 &&
                         ChatDC.Instance.SelectContact.MyChatMessages[index - 1].ChatType == "0" &&
                         ChatDC.Instance.SelectContact.MyChatMessages[index + 1].ChatType == "0")
                {
                    list.Add(chatMessage);
                    list.Add(ChatDC.Instance.SelectContact.MyChatMessages[index - 1]);
                }
                else
                {
                    list.Add(chatMessage);
                }

                // A list item is dropped only after its database delete succeeds.
                foreach (var item in list)
                {
                    if (chatRecord.DeleteChatRecord(item.Id))
                    {
                        ChatDC.Instance.SelectContact.MyChatMessages.Remove(item);
                    }
                }
                // Falls back to DateTime.MinValue when no separator remains in the loaded list.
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
        /// Caps the ticked messages at 50. The 51st tick is reverted from code, which raises no
        /// source update, so it is counted back down here.
        /// </summary>
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            CHATMESSAGE chatMessage = (sender as CheckBox).DataContext as CHATMESSAGE;
            if (chatMessage.ForwardCheck)
            {
                // A tick pushes the count up, and a count over 50 is rejected again at once.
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
        /// Ctrl+C goes through the same Copy as the menu, so emoji turn into bracketed Uids instead
        /// of the default copy. Modifiers must equal Control exactly, so Ctrl+Shift+C is not
        /// caught.
        /// </summary>
        private void RtbMessage_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                if(e.Key == Key.C)
                {
                    Copy(sender as RichTextBox);
                    // Handled stops the RichTextBox's built-in copy from running after this one
                    // and replacing the clipboard text.
                    e.Handled = true;
                }
            }
        }
    }
}
