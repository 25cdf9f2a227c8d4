using DataBase;
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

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
    }
}
