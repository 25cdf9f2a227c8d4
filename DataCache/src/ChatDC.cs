using DataBase;
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DataCache
{
    public class ChatDC : DataCacheBase
    {
        private static object _lock = new object();

        private static ChatDC instance;

        public static ChatDC Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new ChatDC();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// The chat messages: one-to-one and group text, file offers and transfer results, group
        /// creation, renaming and member changes (ChatDI).
        /// </summary>
        public ChatDC()
        {
            ChatDI.Event4016 += ChatDI_Event4016;
            ChatDI.Event4027 += ChatDI_Event4027;
            ChatDI.Event4034 += ChatDI_Event4034;
            ChatDI.Event4035 += ChatDI_Event4035;
            ChatDI.Event4036 += ChatDI_Event4036;
            ChatDI.Event4080 += ChatDI_Event4080;
            ChatDI.Event4081 += ChatDI_Event4081;
            ChatDI.Event4082 += ChatDI_Event4082;
            ChatDI.Event4083 += ChatDI_Event4083;
            ChatDI.Event4085 += ChatDI_Event4085;
            ChatDI.Event4086 += ChatDI_Event4086;
            ChatDI.Event4087 += ChatDI_Event4087;
            ChatDI.Event4088 += ChatDI_Event4088;
            ChatDI.Event4090 += ChatDI_Event4090;
        }

        private ObservableCollection<ContactInfo> contacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 正在聊天的成员和群组
        /// </summary>
        public ObservableCollection<ContactInfo> Contacts
        {
            get { return contacts; }
            set
            {
                contacts = value;
                RaisePropertyChanged(() => Contacts);
            }
        }

        private ContactInfo selectContact;
        /// <summary>
        /// 当前聊天
        /// </summary>
        public ContactInfo SelectContact
        {
            get { return selectContact; }
            set
            {
                selectContact = value;
                RaisePropertyChanged(() => SelectContact);
            }
        }

        private CHATMESSAGE forwardMessage;
        /// <summary>
        /// 要转发的消息
        /// </summary>
        public CHATMESSAGE ForwardMessage
        {
            get { return forwardMessage; }
            set
            {
                forwardMessage = value;
                RaisePropertyChanged(() => ForwardMessage);
            }
        }

        private int multiCount;
        /// <summary>
        /// 多选的消息数量 (the callers keep it at 50 at most)
        /// </summary>
        public int MultiCount
        {
            get { return multiCount; }
            set
            {
                multiCount = value;
                RaisePropertyChanged(() => MultiCount);
            }
        }

        private bool uiVisible;
        /// <summary>
        /// 聊天界面是否显示
        /// </summary>
        public bool UiVisible
        {
            get { return uiVisible; }
            set
            {
                uiVisible = value;
                RaisePropertyChanged(() => UiVisible);
            }
        }

        /// <summary>
        /// 发送中的文件: file MD5 to the messages waiting for it
        /// </summary>
        public Dictionary<string, List<CHATMESSAGE>> SendingFiles = new Dictionary<string, List<CHATMESSAGE>>();

        /// <summary>
        /// 接收中的文件: file MD5 to the messages waiting for it
        /// </summary>
        public Dictionary<string, List<CHATMESSAGE>> ReceivingFiles = new Dictionary<string, List<CHATMESSAGE>>();

        /// <summary>
        /// 离线消息缓存: messages from a user that came before the address book held that user,
        /// by user id.
        /// </summary>
        public Dictionary<string, List<CHATMESSAGE>> OffLineMessages = new Dictionary<string, List<CHATMESSAGE>>();

        /// <summary>
        /// 新建聊天: an existing chat with the same id is selected, otherwise the contact becomes
        /// the first chat, is stored in ChattingContacts and selected.
        /// </summary>
        public void CreateChat(ContactInfo contact)
        {
            ContactInfo chat = Contacts.FirstOrDefault(p => p.Id == contact.Id);
            if (chat == null)
            {
                chat = contact;
                Contacts.Insert(0, chat);
                new ChattingContacts().ReplaceChattingContact(chat);
            }
            SelectContact = chat;
        }

        /// <summary>
        /// 处理离线消息: once the user is in the address book, the held messages are stored in the
        /// user's ChatRecord and the chat is stored as unread; the chat-list rebuild that follows
        /// (AddressBookDC) shows and counts it.
        /// </summary>
        public void DoOffLineMessage(string userId)
        {
            List<CHATMESSAGE> messages;
            if (OffLineMessages.TryGetValue(userId, out messages))
            {
                OffLineMessages.Remove(userId);
                ChatRecord chatRecord = new ChatRecord(userId);
                foreach (CHATMESSAGE cm in messages)
                {
                    chatRecord.InsertChatRecord(cm);
                }
                ContactInfo contact = AddressBookDC.Instance.Contacts.First(p => p.Id == userId);
                contact.IsUnread = true;
                contact.LastChatMessageTime = DateTime.Now;
                new ChattingContacts().ReplaceChattingContact(contact);
            }
        }

        /// <summary>
        /// Adds a message to a chat and stores it: a date row (MessageType and ChatType "0", the
        /// time as text) goes first when the chat's last date row is of another day. The chat
        /// comes to the top of the chat list.
        /// </summary>
        public void AddMessage(ContactInfo chat, CHATMESSAGE cm)
        {
            ChatRecord chatRecord = new ChatRecord(chat.Id);
            DateTime now = DateTime.Now;
            if (chat.LastChatMessageTime.Date != now.Date)
            {
                CHATMESSAGE time = new CHATMESSAGE { Id = Guid.NewGuid().ToString(), ChatUserId = chat.Id, MessageType = "0", ChatType = "0", TxtMessage = now.ToString("yyyy-MM-dd HH:mm:ss"), MyContact = chat };
                chat.MyChatMessages.Add(time);
                chatRecord.InsertChatRecord(time);
            }
            chat.LastChatMessageTime = now;
            chat.MyChatMessages.Add(cm);
            chatRecord.InsertChatRecord(cm);
            if (Contacts.IndexOf(chat) != 0)
            {
                Contacts.Remove(chat);
                Contacts.Insert(0, chat);
            }
            new ChattingContacts().ReplaceChattingContact(chat);
        }

        /// <summary>
        /// A received message: unless its chat is the one on screen, the unread notice is raised
        /// and the chat is marked unread.
        /// </summary>
        private void Receive(ContactInfo chat, CHATMESSAGE cm)
        {
            bool selected = chat == SelectContact;
            AddMessage(chat, cm);
            if (!(selected && UiVisible))
            {
                CommonDC.Instance.RaiseNotifyGlitter();
                if (!chat.IsUnread)
                {
                    chat.IsUnread = true;
                    new ChattingContacts().UpdateIsUnread(chat.Id, 1);
                    CommonDC.Instance.UnReadContacCount++;
                }
            }
        }

        //全员消息: a system message (MessageType "3") in the chat whose Id is "system"
        private void ChatDI_Event4027(RECEIVE4027 r)
        {
            ContactInfo chat = Contacts.FirstOrDefault(p => p.Id == "system") ?? NewSystemChat();
            Receive(chat, new CHATMESSAGE { Id = Guid.NewGuid().ToString(), ChatUserId = chat.Id, MessageType = "3", TxtMessage = r.SMessage, MyContact = chat });
        }

        /// <summary>
        /// The chat of the messages to everyone (avatar key "system"), made and stored as CreateChat
        /// makes chats, without selecting it.
        /// </summary>
        private ContactInfo NewSystemChat()
        {
            ContactInfo chat = new ContactInfo { Id = "system", AvatarUrl = "system", Name = Application.Current.Resources["systemMessage"].ToString() };
            Contacts.Insert(0, chat);
            new ChattingContacts().ReplaceChattingContact(chat);
            return chat;
        }

        //单聊消息
        private void ChatDI_Event4016(RECEIVE4016 r)
        {
            ContactInfo sender = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r.SUserID);
            CHATMESSAGE cm = new CHATMESSAGE { Id = Guid.NewGuid().ToString(), ChatUserId = r.SUserID, SenderId = r.SUserID, MessageType = "2", ChatType = "1", TxtMessage = r.SMessage, MyContact = sender };
            if (sender == null)
            {
                // Held until the address book knows the sender (DoOffLineMessage).
                if (!OffLineMessages.ContainsKey(r.SUserID))
                {
                    OffLineMessages.Add(r.SUserID, new List<CHATMESSAGE>());
                }
                OffLineMessages[r.SUserID].Add(cm);
                return;
            }
            cm.SenderName = sender.Name;
            Receive(Contacts.FirstOrDefault(p => p.Id == r.SUserID) ?? sender, cm);
        }

        //群聊消息
        private void ChatDI_Event4085(RECEIVE4085 r)
        {
            ContactInfo group = Group(r.SGroupID, r.SGroupName);
            ContactInfo sender = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r.SUserID) ?? new ContactInfo { Id = r.SUserID };
            Receive(group, new CHATMESSAGE { Id = Guid.NewGuid().ToString(), ChatUserId = group.Id, SenderId = r.SUserID, SenderName = sender.Name, MessageType = "2", ChatType = "1", TxtMessage = r.SMessage, IsGroup = true, MyContact = sender });
        }

        //文件: a file offered by a user or in a group; it is fetched when the user clicks it
        private void ChatDI_Event4035(RECEIVE4035 r)
        {
            ContactInfo sender = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r.SUserID);
            if (sender != null)
            {
                Receive(Contacts.FirstOrDefault(p => p.Id == r.SUserID) ?? sender, FileMessage(r.SUserID, sender, r.SFileName, r.SPostfix, r.SFeilID, r.SDownLoadFliePath, false));
            }
        }

        private void ChatDI_Event4087(RECEIVE4087 r)
        {
            ContactInfo group = Group(r.SGroupID, r.SGroupName);
            ContactInfo sender = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r.SUserID) ?? new ContactInfo { Id = r.SUserID };
            Receive(group, FileMessage(group.Id, sender, r.SFileName, r.SPostfix, r.SFeilID, r.SDownLoadFliePath, true));
        }

        private static CHATMESSAGE FileMessage(string chatId, ContactInfo sender, string fileName, string postfix, string md5, string downLoadPath, bool isGroup)
        {
            return new CHATMESSAGE
            {
                Id = Guid.NewGuid().ToString(), ChatUserId = chatId, SenderId = sender.Id, SenderName = sender.Name, MessageType = "2",
                ChatType = Common.FileHelper.CheckImage(postfix ?? "") ? "2" : "3", FileName = fileName, FilePostfix = postfix, FileMd5 = md5,
                FileDownLoadPath = downLoadPath, FileTransferResult = -1, IsGroup = isGroup, MyContact = sender
            };
        }

        //上传结果: every message waiting for the file gets 1 (done) or 2 (failed, may be uploaded again)
        private void ChatDI_Event4034(RECEIVE4034 r) => FileSent(r.SFeilID, r.NFlag, r.SDownLoadPath);

        private void ChatDI_Event4086(RECEIVE4086 r) => FileSent(r.SFeilID, r.NFlag, r.SDownLoadPath);

        private void FileSent(string md5, bool success, string downLoadPath)
        {
            List<CHATMESSAGE> messages;
            if (SendingFiles.TryGetValue(md5, out messages))
            {
                SendingFiles.Remove(md5);
                foreach (CHATMESSAGE cm in messages)
                {
                    cm.FileTransferResult = success ? 1 : 2;
                    cm.FileDownLoadPath = downLoadPath;
                    new ChatRecord(cm.ChatUserId).UpdateFileSendResult(cm.Id, cm.FileTransferResult, downLoadPath);
                }
            }
        }

        //下载结果
        private void ChatDI_Event4036(RECEIVE4036 r) => FileReceived(r.SFeilID, r.NFlag, r.SLocalPath);

        private void ChatDI_Event4088(RECEIVE4088 r) => FileReceived(r.SFeilID, r.NFlag, r.SLocalPath);

        private void FileReceived(string md5, bool success, string localPath)
        {
            List<CHATMESSAGE> messages;
            if (ReceivingFiles.TryGetValue(md5, out messages))
            {
                ReceivingFiles.Remove(md5);
                foreach (CHATMESSAGE cm in messages)
                {
                    cm.FileTransferResult = success ? 1 : 2;
                    cm.FileLocalPath = localPath;
                    new ChatRecord(cm.ChatUserId).UpdateFileReceiveResult(cm.Id, cm.FileTransferResult, localPath);
                }
            }
        }

        //群组创建: the creator's own client opens the new group
        private void ChatDI_Event4080(RECEIVE4080 r)
        {
            ContactInfo group = GroupInfo(r.SGroupID, r.SGroupName, r.SCreateID, r.TUserList);
            if (r.SCreateID == AddressBookDC.Instance.LoginUser.Id)
            {
                CreateChat(group);
            }
        }

        //群组信息
        private void ChatDI_Event4090(RECEIVE4090 r) => GroupInfo(r.SGroupID, r.SGroupName, r.SCreateID, r.TUserList);

        //群组改名
        private void ChatDI_Event4081(RECEIVE4081 r)
        {
            ContactInfo group = Contacts.FirstOrDefault(p => p.Id == r.SGroupID);
            if (group != null)
            {
                group.Name = group.GroupName = r.SGroupName;
                new ChattingContacts().ReplaceChattingContact(group);
            }
        }

        //群组成员增减: whoever is taken out of a group loses its chat
        private void ChatDI_Event4082(RECEIVE4082 r)
        {
            ContactInfo group = Contacts.FirstOrDefault(p => p.Id == r.SGroupID);
            if (group == null)
            {
                return;
            }
            foreach (string id in r.TUserList)
            {
                ContactInfo member = group.GroupContacts.FirstOrDefault(p => p.Id == id);
                if (r.BIsAddOrDel && member == null)
                {
                    ContactInfo c = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == id);
                    if (c != null)
                    {
                        group.GroupContacts.Insert(group.GroupContacts.Count(p => p.Id != null), c);
                    }
                }
                else if (!r.BIsAddOrDel && member != null)
                {
                    RemoveMember(group, member);
                }
            }
            group.GroupContactsCount = "(" + group.GroupContacts.Count(p => p.Id != null) + ")";
        }

        //退出群组
        private void ChatDI_Event4083(RECEIVE4083 r)
        {
            ContactInfo group = Contacts.FirstOrDefault(p => p.Id == r.SGroupID);
            ContactInfo member = group == null ? null : group.GroupContacts.FirstOrDefault(p => p.Id == r.SUserID);
            if (member != null)
            {
                RemoveMember(group, member);
                group.GroupContactsCount = "(" + group.GroupContacts.Count(p => p.Id != null) + ")";
            }
        }

        private void RemoveMember(ContactInfo group, ContactInfo member)
        {
            group.GroupContacts.Remove(member);
            if (member.Id == AddressBookDC.Instance.LoginUser.Id)
            {
                Contacts.Remove(group);
                new ChattingContacts().DeleteChattingContacts(group.Id);
                if (SelectContact == group)
                {
                    SelectContact = Contacts.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The group's chat, made and listed when it is not yet there.
        /// </summary>
        private ContactInfo Group(string groupId, string groupName)
        {
            ContactInfo group = Contacts.FirstOrDefault(p => p.Id == groupId);
            if (group == null)
            {
                group = new ContactInfo { Id = groupId, GroupId = groupId, Name = groupName, GroupName = groupName };
                Contacts.Insert(0, group);
            }
            return group;
        }

        /// <summary>
        /// Sets a group's name, creator and members. The members are the address book's contacts,
        /// followed by the add item (GroupContactItemTemplateType 1) and, for the creator, the
        /// remove item (2).
        /// </summary>
        private ContactInfo GroupInfo(string groupId, string groupName, string createId, string[] userList)
        {
            ContactInfo group = Group(groupId, groupName);
            group.Name = group.GroupName = groupName;
            group.GroupCreateId = createId;
            group.GroupContacts.Clear();
            foreach (string id in userList)
            {
                ContactInfo c = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == id);
                if (c != null)
                {
                    group.GroupContacts.Add(c);
                }
            }
            group.GroupContactsCount = "(" + group.GroupContacts.Count + ")";
            group.GroupContacts.Add(new ContactInfo { GroupContactItemTemplateType = 1 });
            if (createId == AddressBookDC.Instance.LoginUser.Id)
            {
                group.GroupContacts.Add(new ContactInfo { GroupContactItemTemplateType = 2 });
            }
            new ChattingContacts().ReplaceChattingContact(group);
            return group;
        }
    }
}
