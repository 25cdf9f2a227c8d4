using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DataBase;
using DataCache;
using Entity;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The chat messages as the pipe hands them to ChatDI, through ChatDC into the chat list and
    /// ChatRecord.
    /// </summary>
    [Collection("DataCache")]
    public class ChatTests
    {
        /// <summary>
        /// Reuses the contact already in the shared AddressBookDC, so a test that runs after
        /// another gets the same instance back and no duplicate id is added.
        /// </summary>
        static ContactInfo Contact(string id, string name)
        {
            ContactInfo c = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == id);
            if (c == null)
            {
                c = new ContactInfo { Id = id, Name = name };
                AddressBookDC.Instance.Contacts.Add(c);
            }
            return c;
        }

        [Fact]
        public void AMessageIsStoredAndTheChatCountedUnreadOnce()
        {
            ContactInfo ann = Contact("chat-ann", "Ann");
            // With the chat UI hidden, the chat is marked unread whichever contact is selected.
            ChatDC.Instance.UiVisible = false;
            // Read before the messages because other tests in the collection leave unread chats
            // behind. Only the change is checked.
            int unread = CommonDC.Instance.UnReadContacCount;

            new ChatDI().ExecuteEvent4016("{\"sUserID\":\"chat-ann\",\"sSendTime\":\"\",\"sMessage\":\"hi [微笑]\"}");
            new ChatDI().ExecuteEvent4016("{\"sUserID\":\"chat-ann\",\"sSendTime\":\"\",\"sMessage\":\"it's me\"}");

            Assert.Same(ann, ChatDC.Instance.Contacts[0]);
            Assert.True(ann.IsUnread);
            // Two messages from one chat raise the count by one: it counts chats, not messages.
            Assert.Equal(unread + 1, CommonDC.Instance.UnReadContacCount);
            // Newest first: the two messages, then the one date row of the day.
            var stored = new ChatRecord("chat-ann").GetChatRecord(0, 10);
            Assert.Equal(new[] { "it's me", "hi [微笑]" }, stored.Take(2).Select(m => m.TxtMessage));
            // "2" for each text message and "0" for the date row. The date row comes last because
            // the record reads newest first.
            Assert.Equal(new[] { "2", "2", "0" }, stored.Select(m => m.MessageType));
            // 3 = the two messages plus the date row.
            Assert.Equal(3, ann.MyChatMessages.Count);
            Assert.Same(ann, ann.MyChatMessages[2].MyContact);

            // A sender the address book does not know yet is held back.
            new ChatDI().ExecuteEvent4016("{\"sUserID\":\"chat-nobody\",\"sMessage\":\"x\"}");
            // Held under the sender's id until the address book knows the sender. Nothing goes to
            // the chat list.
            Assert.Single(ChatDC.Instance.OffLineMessages["chat-nobody"]);
            Assert.DoesNotContain(ChatDC.Instance.Contacts, p => p.Id == "chat-nobody");
        }

        [Fact]
        public void FileTransferResultsReachTheWaitingMessagesAndTheRecord()
        {
            ContactInfo bo = Contact("chat-bo", "Bo");
            // FileTransferResult -1 means waiting. The file-result events set 1 when nFlag is true
            // and 2 when it is false.
            var sent = new CHATMESSAGE { Id = "m-up", ChatUserId = "chat-bo", MessageType = "1", ChatType = "3", FileMd5 = "md5-up", FileTransferResult = -1 };
            var failed = new CHATMESSAGE { Id = "m-up2", ChatUserId = "chat-bo", MessageType = "1", ChatType = "3", FileMd5 = "md5-up2", FileTransferResult = -1 };
            ChatDC.Instance.AddMessage(bo, sent);
            ChatDC.Instance.AddMessage(bo, failed);
            // Keyed by FileMd5, which 4034 carries as sFeilID. Each key is removed once its result
            // arrives.
            ChatDC.Instance.SendingFiles["md5-up"] = new() { sent };
            ChatDC.Instance.SendingFiles["md5-up2"] = new() { failed };

            new ChatDI().ExecuteEvent4034("{\"sUserID\":\"chat-bo\",\"sFeilID\":\"md5-up\",\"nFlag\":true,\"sDownLoadPath\":\"http://files/md5-up\"}");
            new ChatDI().ExecuteEvent4034("{\"sUserID\":\"chat-bo\",\"sFeilID\":\"md5-up2\",\"nFlag\":false,\"sDownLoadPath\":\"\"}");

            Assert.Equal(1, sent.FileTransferResult);
            Assert.Equal(2, failed.FileTransferResult);
            Assert.Empty(ChatDC.Instance.SendingFiles);
            var stored = new ChatRecord("chat-bo").GetChatRecord(0, 2);
            // Newest first: the failed message, added last, comes before the sent one.
            Assert.Equal(new[] { 2, 1 }, stored.Select(m => m.FileTransferResult));
            Assert.Equal("http://files/md5-up", stored[1].FileDownLoadPath);

            // An offered file waits (-1) until the user fetches it; the download result gives its
            // local path.
            new ChatDI().ExecuteEvent4035("{\"sUserID\":\"chat-bo\",\"SFileName\":\"a.png\",\"SFeilID\":\"md5-down\",\"SPostfix\":\".png\",\"SDownLoadFliePath\":\"http://files/md5-down\"}");
            CHATMESSAGE offered = bo.MyChatMessages.Last();
            Assert.Equal(("2", -1, "a.png"), (offered.ChatType, offered.FileTransferResult, offered.FileName));
            ChatDC.Instance.ReceivingFiles["md5-down"] = new() { offered };
            // 4036 finds the offered message through ReceivingFiles under the same id.
            new ChatDI().ExecuteEvent4036("{\"sUserID\":\"chat-bo\",\"sFeilID\":\"md5-down\",\"sLocalPath\":\"/tmp/a.png\",\"nFlag\":true}");
            Assert.Equal("/tmp/a.png", new ChatRecord("chat-bo").GetChatRecord(0, 1)[0].FileLocalPath);
        }

        [Fact]
        public void AGroupIsCreatedAndItsMembersChange()
        {
            ContactInfo me = Contact("chat-me", "Me");
            AddressBookDC.Instance.LoginUser = me;
            Contact("chat-cy", "Cy");
            Contact("chat-di", "Di");

            // The creator is the login user set just above. The new group becomes the selected
            // chat.
            new ChatDI().ExecuteEvent4080("{\"sGroupID\":\"g-1\",\"sGroupName\":\"Team\",\"sCreateID\":\"chat-me\",\"tUserList\":[\"chat-me\",\"chat-cy\"]}");
            ContactInfo group = ChatDC.Instance.SelectContact;
            Assert.Equal(("g-1", "g-1", "Team", "(2)"), (group.Id, group.GroupId, group.Name, group.GroupContactsCount));
            // Members, then the add and (for the creator) the remove item.
            Assert.Equal(new[] { 0, 0, 1, 2 }, group.GroupContacts.Select(p => p.GroupContactItemTemplateType));

            new ChatDI().ExecuteEvent4082("{\"sGroupID\":\"g-1\",\"bIsAddOrDel\":true,\"tUserList\":[\"chat-di\",\"chat-cy\"]}");
            new ChatDI().ExecuteEvent4082("{\"sGroupID\":\"g-1\",\"bIsAddOrDel\":false,\"tUserList\":[\"chat-cy\"]}");
            // After the add and the remove, the members are me and di. The add and remove items
            // carry no id.
            Assert.Equal(new[] { "chat-me", "chat-di", null, null }, group.GroupContacts.Select(p => p.Id));
            // Counts members only: me and di.
            Assert.Equal("(2)", group.GroupContactsCount);

            new ChatDI().ExecuteEvent4081("{\"sGroupID\":\"g-1\",\"sGroupName\":\"Team 2\"}");
            Assert.Equal("Team 2", group.Name);

            // Taking the user out of the group drops the group's chat.
            new ChatDI().ExecuteEvent4082("{\"sGroupID\":\"g-1\",\"bIsAddOrDel\":false,\"tUserList\":[\"chat-me\"]}");
            // The group is gone from the chat list and from the stored chat list alike.
            Assert.DoesNotContain(group, ChatDC.Instance.Contacts);
            Assert.DoesNotContain(new ChattingContacts().GetChattingContacts(), p => p.Id == "g-1");
        }

        [Fact]
        public void TheChatWithTheNewestMessageIsStoredFirst()
        {
            Contact("order-a", "A");
            Contact("order-b", "B");
            // order-a gets a message again after order-b, so it is the newest and is stored first.
            // The result is filtered by prefix because the stored list is shared with other tests.
            foreach (string id in new[] { "order-a", "order-b", "order-a" })
                new ChatDI().ExecuteEvent4016("{\"sUserID\":\"" + id + "\",\"sMessage\":\"m\"}");

            Assert.Equal(new[] { "order-a", "order-b" }, new ChattingContacts().GetChattingContacts().Select(p => p.Id).Where(id => id.StartsWith("order-")));
        }

        [Fact]
        public void AMessageToEveryoneLandsInTheSystemChat()
        {
            // The system chat as a restored chat list holds it (making it reads the name from the
            // WPF dictionaries).
            ChatDC.Instance.CreateChat(new ContactInfo { Id = "system", AvatarUrl = "system" });
            ChatDC.Instance.UiVisible = false;

            new ChatDI().ExecuteEvent4027("{\"sMessageType\":\"1\",\"sMessage\":\"All hands at ten\",\"sSendTime\":\"\"}");

            // The chat with the newest message is moved to the front of the list.
            ContactInfo system = ChatDC.Instance.Contacts[0];
            Assert.Equal("system", system.Id);
            CHATMESSAGE shown = system.MyChatMessages.Last(), stored = new ChatRecord("system").GetChatRecord(0, 1)[0];
            // A message to everyone is type "3", both on screen and in the record.
            Assert.Equal(("3", "All hands at ten"), (shown.MessageType, shown.TxtMessage));
            Assert.Equal(("3", "All hands at ten"), (stored.MessageType, stored.TxtMessage));
            Assert.True(system.IsUnread);
        }

        [Fact]
        public void AReceivedMessageNotifiesOnceUnlessItsChatIsOnScreen()
        {
            ContactInfo eve = Contact("chat-eve", "Eve"), fay = Contact("chat-fay", "Fay");
            int notices = 0;
            // Kept in a variable so the same delegate can be removed. The event is shared by all
            // tests.
            Action count = () => notices++;
            CommonDC.Instance.NotifyGlitter += count;
            ChatDC.Instance.UiVisible = false;
            new ChatDI().ExecuteEvent4016("{\"sUserID\":\"chat-eve\",\"sMessage\":\"a\"}");
            // fay's chat is on screen when her message arrives, so it neither notifies nor becomes
            // unread.
            ChatDC.Instance.SelectContact = fay;
            ChatDC.Instance.UiVisible = true;
            new ChatDI().ExecuteEvent4016("{\"sUserID\":\"chat-fay\",\"sMessage\":\"b\"}");
            ChatDC.Instance.UiVisible = false;
            CommonDC.Instance.NotifyGlitter -= count;

            Assert.Equal(1, notices);
            Assert.True(eve.IsUnread);
            Assert.False(fay.IsUnread);
        }

        /// <summary>
        /// Every template the two selectors look up is in the view that uses them or in a
        /// dictionary it merges (by Source or as an element of the dictionary's class).
        /// </summary>
        [Theory]
        [InlineData("Chat/ListViewItemDataTemplateSelector.cs", "Chat/Chat.xaml")]
        [InlineData("Chat/Group/GroupContactsDataTemplateSelector.cs", "Chat/Group/GroupInformation.xaml")]
        public void TheSelectorsFindEveryTemplate(string selector, string view)
        {
            // Walks up from the build output to the folder holding the solution file.
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "CloudBuilding.slnx"))) dir = Path.GetDirectoryName(dir);
            string book = Path.Combine(dir, "View", "src", "AddressBook");
            string xaml = File.ReadAllText(Path.Combine(book, view));
            // A merged dictionary is named either by Source="Name.xaml" or by an element such as
            // <local:ChatDT/>. Both give a file name: Source="Styles.xaml" gives Styles.xaml and
            // <local:ChatDT/> gives ChatDT.xaml, read from the view's folder.
            var merged = Regex.Matches(xaml, @"Source=""(\w+)\.xaml""|<\w+:(\w+DT)/>").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
            string all = xaml + string.Concat(merged.Select(d => File.ReadAllText(Path.Combine(Path.GetDirectoryName(Path.Combine(book, view)), d + ".xaml"))));
            var defined = Regex.Matches(all, @"<DataTemplate x:Key=""(\w+)""").Select(m => m.Groups[1].Value);
            var wanted = Regex.Matches(File.ReadAllText(Path.Combine(book, selector)), @"FindResource\(""(\w+)""\)").Select(m => m.Groups[1].Value);
            // Only DataTemplate keys count. A FindResource key with no such template fails here.
            Assert.Empty(wanted.Except(defined));
        }
    }
}
