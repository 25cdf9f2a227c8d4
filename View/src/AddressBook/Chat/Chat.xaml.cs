using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Common;
using DataCache;
using Entity;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using View.AddressBook.Chat.Capture;
using View.AddressBook.Chat.Forward;
using View.AddressBook.Chat.Group;
using View.Pipe;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// The chat pane of the address book window: the chats (ChatDC.Contacts), the selected chat's
    /// messages through the template selector, and the input with send, file and screenshot.
    /// </summary>
    public partial class Chat : UserControl
    {
        public Chat()
        {
            InitializeComponent();
            // The newest message stays in view.
            ((INotifyCollectionChanged)lvMessages.Items).CollectionChanged += (s, e) =>
            {
                if (lvMessages.Items.Count > 0)
                {
                    lvMessages.ScrollIntoView(lvMessages.Items[lvMessages.Items.Count - 1]);
                }
            };
        }

        /// <summary>
        /// Shows and stores a message of the user's in a chat and hands it on: text over the pipe,
        /// images and files through their transfer helpers. Forwarded copies go the same way.
        /// </summary>
        public static void Send(ContactInfo chat, CHATMESSAGE cm)
        {
            ContactInfo me = AddressBookDC.Instance.LoginUser;
            cm.Id = Guid.NewGuid().ToString();
            cm.ChatUserId = chat.Id;
            cm.SenderId = me.Id;
            cm.SenderName = me.Name;
            cm.MessageType = "1";
            cm.MyContact = me;
            cm.IsGroup = !string.IsNullOrEmpty(chat.GroupId);
            cm.FileTransferResult = -1;
            ChatDC.Instance.AddMessage(chat, cm);
            if (cm.ChatType == "2")
            {
                ImageTransferHelper.SendFile(cm);
            }
            else if (cm.ChatType == "3")
            {
                FileTransferHelper.SendFile(cm);
            }
            else
            {
                JObject jo = new JObject();
                jo.Add(cm.IsGroup ? "sGroupID" : "sUserID", chat.Id);
                jo.Add("sMessage", cm.TxtMessage);
                PipeHelper.Instance.SendPipeUtf8Content((int)(cm.IsGroup ? CommandDefine.SendGroupChatMessage : CommandDefine.SendChatMessage), JsonConvert.SerializeObject(jo));
            }
        }

        /// <summary>
        /// Leaves multi-select: no message stays ticked and the count starts again.
        /// </summary>
        public static void EndMultipleCheck()
        {
            ContactInfo chat = ChatDC.Instance.SelectContact;
            foreach (CHATMESSAGE cm in chat.MyChatMessages)
            {
                cm.ForwardCheck = false;
            }
            foreach (ContactInfo c in chat.GroupContacts)
            {
                c.MultipleCheck = false;
            }
            chat.MultipleCheck = false;
            AddressBookDC.Instance.LoginUser.MultipleCheck = false;
            ChatDC.Instance.MultiCount = 0;
        }

        private static void SendFile(ContactInfo chat, string path)
        {
            string postfix = Path.GetExtension(path);
            Send(chat, new CHATMESSAGE
            {
                ChatType = FileHelper.CheckImage(postfix) ? "2" : "3",
                FileName = Path.GetFileName(path),
                FilePostfix = postfix,
                FileMd5 = FileHelper.GetMD5HashFromFile(path),
                FileLocalPath = path
            });
        }

        private void BtnSend_CCButtonClick(object sender, RoutedEventArgs e)
        {
            if (ChatDC.Instance.SelectContact != null && !string.IsNullOrWhiteSpace(tbInput.Text))
            {
                Send(ChatDC.Instance.SelectContact, new CHATMESSAGE { ChatType = "1", TxtMessage = tbInput.Text });
                tbInput.Clear();
            }
        }

        private void BtnFile_CCButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ChatDC.Instance.SelectContact != null && ofd.ShowDialog() == true)
            {
                SendFile(ChatDC.Instance.SelectContact, ofd.FileName);
            }
        }

        /// <summary>
        /// The screen is captured first and shown full size in ScreenShotWin; the cut-out comes
        /// back as a PNG in the capture folder and is sent as an image to the chat open now.
        /// </summary>
        private void BtnScreenShot_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ContactInfo chat = ChatDC.Instance.SelectContact;
            if (chat == null)
            {
                return;
            }
            ScreenShotWin win = new ScreenShotWin();
            win.MainBg = CaptureHelper.CaptureScreen(0, 0, SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
            win.EventGetImg += img =>
            {
                if (img != null)
                {
                    string path = Path.Combine(AppDataPathHelper.Instance.TempCaptureImage, Guid.NewGuid().ToString("N") + ".png");
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(img));
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        encoder.Save(fs);
                    }
                    SendFile(chat, path);
                }
            };
            win.Show();
        }

        private void BtnCreateGroup_CCButtonClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.ShowMdi(new CreateGroup());
        }

        private void BtnGroupInfo_CCButtonClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.ShowMdi(new GroupInformation());
        }

        /// <summary>
        /// Forwards the ticked messages (no single ForwardMessage).
        /// </summary>
        private void BtnForward_CCButtonClick(object sender, RoutedEventArgs e)
        {
            ChatDC.Instance.ForwardMessage = null;
            AddressBookHelper.Instance.ShowMdi(new ForwardMessage());
        }

        private void BtnCancelMultiple_CCButtonClick(object sender, RoutedEventArgs e)
        {
            EndMultipleCheck();
        }
    }
}
