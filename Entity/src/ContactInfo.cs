/*
 * Holds one contact, group or chat-list entry for binding. Every setter stores its value and then
 * raises PropertyChanged with that property's name, even when the value is unchanged. The same
 * type plays several roles: the login user, whose Id, Name and instance Chat.Send stamps on
 * outgoing messages; an entry in the chat list; and a target in the forward picker. A non-empty
 * GroupId is what marks an entry as a group. Several flags hold per-screen selection state that
 * other code resets: EndMultipleCheck clears MultipleCheck, and the forward screen clears
 * ForwardCheck when it unloads.
 */
using System;
using System.Collections.ObjectModel;

namespace Entity
{
    /// <summary>
    /// A contact, a group or a chat partner as the screens bind it.
    /// </summary>
    public class ContactInfo : PropertyChangedBase
    {
        /// <summary>
        /// Chats are matched by this value. The forward screen reuses the existing chat whose Id
        /// equals the chosen contact's, and it leaves the login user out by comparing Id. Chat.Send
        /// sends the chat's Id as sUserID or sGroupID.
        /// </summary>
        private string id;
        public string Id
        {
            get { return id; }
            set { id = value; RaisePropertyChanged(() => Id); }
        }
        /// <summary>
        /// Chat.Send copies the login user's Name into each message's SenderName.
        /// </summary>
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged(() => Name); }
        }
        private string authority;
        public string Authority
        {
            get { return authority; }
            set { authority = value; RaisePropertyChanged(() => Authority); }
        }
        private string avatarUrl;
        public string AvatarUrl
        {
            get { return avatarUrl; }
            set { avatarUrl = value; RaisePropertyChanged(() => AvatarUrl); }
        }
        private string avatarMD5;
        public string AvatarMD5
        {
            get { return avatarMD5; }
            set { avatarMD5 = value; RaisePropertyChanged(() => AvatarMD5); }
        }
        private string bigAvatarUrl;
        public string BigAvatarUrl
        {
            get { return bigAvatarUrl; }
            set { bigAvatarUrl = value; RaisePropertyChanged(() => BigAvatarUrl); }
        }
        private string bigAvatarMd5;
        public string BigAvatarMd5
        {
            get { return bigAvatarMd5; }
            set { bigAvatarMd5 = value; RaisePropertyChanged(() => BigAvatarMd5); }
        }
        private string departmentId;
        public string DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; RaisePropertyChanged(() => DepartmentId); }
        }
        private string job;
        public string Job
        {
            get { return job; }
            set { job = value; RaisePropertyChanged(() => Job); }
        }
        private string platForm;
        public string PlatForm
        {
            get { return platForm; }
            set { platForm = value; RaisePropertyChanged(() => PlatForm); }
        }
        private string groupTag;
        public string GroupTag
        {
            get { return groupTag; }
            set { groupTag = value; RaisePropertyChanged(() => GroupTag); }
        }
        private string sortTag;
        public string SortTag
        {
            get { return sortTag; }
            set { sortTag = value; RaisePropertyChanged(() => SortTag); }
        }
        /// <summary>
        /// A non-empty value makes Chat.Send treat the chat as a group and puts the entry into the
        /// forward screen's ForwardGroups. Both null and empty mean a person.
        /// </summary>
        private string groupId;
        public string GroupId
        {
            get { return groupId; }
            set { groupId = value; RaisePropertyChanged(() => GroupId); }
        }
        private string groupName;
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; RaisePropertyChanged(() => GroupName); }
        }
        private string groupCreateId;
        public string GroupCreateId
        {
            get { return groupCreateId; }
            set { groupCreateId = value; RaisePropertyChanged(() => GroupCreateId); }
        }
        private string groupContactsCount;
        public string GroupContactsCount
        {
            get { return groupContactsCount; }
            set { groupContactsCount = value; RaisePropertyChanged(() => GroupContactsCount); }
        }
        private bool isOnline;
        public bool IsOnline
        {
            get { return isOnline; }
            set { isOnline = value; RaisePropertyChanged(() => IsOnline); }
        }
        private bool isDeparture;
        public bool IsDeparture
        {
            get { return isDeparture; }
            set { isDeparture = value; RaisePropertyChanged(() => IsDeparture); }
        }
        private bool isDisable;
        public bool IsDisable
        {
            get { return isDisable; }
            set { isDisable = value; RaisePropertyChanged(() => IsDisable); }
        }
        private bool isUnread;
        public bool IsUnread
        {
            get { return isUnread; }
            set { isUnread = value; RaisePropertyChanged(() => IsUnread); }
        }
        private bool microphoneState;
        public bool MicrophoneState
        {
            get { return microphoneState; }
            set { microphoneState = value; RaisePropertyChanged(() => MicrophoneState); }
        }
        /// <summary>
        /// Marks the entry as a chosen forward target. When ForwardMessage unloads, it clears this
        /// on every entry in ForwardContacts.
        /// </summary>
        private bool forwardCheck;
        public bool ForwardCheck
        {
            get { return forwardCheck; }
            set { forwardCheck = value; RaisePropertyChanged(() => ForwardCheck); }
        }
        private bool groupCheck;
        public bool GroupCheck
        {
            get { return groupCheck; }
            set { groupCheck = value; RaisePropertyChanged(() => GroupCheck); }
        }
        /// <summary>
        /// Starts true, unlike the other flags here, which start false.
        /// </summary>
        private bool groupEnabled = true;
        public bool GroupEnabled
        {
            get { return groupEnabled; }
            set { groupEnabled = value; RaisePropertyChanged(() => GroupEnabled); }
        }
        /// <summary>
        /// Holds multi-select state. EndMultipleCheck clears it on the selected chat, on each of
        /// that chat's GroupContacts and on the login user.
        /// </summary>
        private bool multipleCheck;
        public bool MultipleCheck
        {
            get { return multipleCheck; }
            set { multipleCheck = value; RaisePropertyChanged(() => MultipleCheck); }
        }
        private bool meetingRoomManagerCheck;
        public bool MeetingRoomManagerCheck
        {
            get { return meetingRoomManagerCheck; }
            set { meetingRoomManagerCheck = value; RaisePropertyChanged(() => MeetingRoomManagerCheck); }
        }
        private bool showDetailClose;
        public bool ShowDetailClose
        {
            get { return showDetailClose; }
            set { showDetailClose = value; RaisePropertyChanged(() => ShowDetailClose); }
        }
        private int flag;
        public int Flag
        {
            get { return flag; }
            set { flag = value; RaisePropertyChanged(() => Flag); }
        }
        private int gender;
        public int Gender
        {
            get { return gender; }
            set { gender = value; RaisePropertyChanged(() => Gender); }
        }
        private int liveIsOpen;
        public int LiveIsOpen
        {
            get { return liveIsOpen; }
            set { liveIsOpen = value; RaisePropertyChanged(() => LiveIsOpen); }
        }
        private int screenShareIsOpen;
        public int ScreenShareIsOpen
        {
            get { return screenShareIsOpen; }
            set { screenShareIsOpen = value; RaisePropertyChanged(() => ScreenShareIsOpen); }
        }
        private int contactItemSelectState;
        public int ContactItemSelectState
        {
            get { return contactItemSelectState; }
            set { contactItemSelectState = value; RaisePropertyChanged(() => ContactItemSelectState); }
        }
        private int chatItemSelectState;
        public int ChatItemSelectState
        {
            get { return chatItemSelectState; }
            set { chatItemSelectState = value; RaisePropertyChanged(() => ChatItemSelectState); }
        }
        private int groupContactItemTemplateType;
        public int GroupContactItemTemplateType
        {
            get { return groupContactItemTemplateType; }
            set { groupContactItemTemplateType = value; RaisePropertyChanged(() => GroupContactItemTemplateType); }
        }
        /// <summary>
        /// Holds DateTime.MinValue until something assigns it.
        /// </summary>
        private DateTime lastChatMessageTime;
        public DateTime LastChatMessageTime
        {
            get { return lastChatMessageTime; }
            set { lastChatMessageTime = value; RaisePropertyChanged(() => LastChatMessageTime); }
        }
        /// <summary>
        /// Stays null until it is set; nothing here fills it from an AreaInfo's Managers.
        /// </summary>
        private AreaInfo myAreaInfo;
        public AreaInfo MyAreaInfo
        {
            get { return myAreaInfo; }
            set { myAreaInfo = value; RaisePropertyChanged(() => MyAreaInfo); }
        }
        private DepartmentInfo myDepartmentInfo;
        public DepartmentInfo MyDepartmentInfo
        {
            get { return myDepartmentInfo; }
            set { myDepartmentInfo = value; RaisePropertyChanged(() => MyDepartmentInfo); }
        }
        /// <summary>
        /// Starts as an empty collection, so a new entry can be bound and enumerated without a null
        /// check. Multi-select ticks ForwardCheck on these messages, and the forward screen reads
        /// the ticked ones from the selected chat. Replacing the collection raises PropertyChanged,
        /// while adding to it raises only the collection's own change events.
        /// </summary>
        private ObservableCollection<CHATMESSAGE> myChatMessages = new ObservableCollection<CHATMESSAGE>();
        public ObservableCollection<CHATMESSAGE> MyChatMessages
        {
            get { return myChatMessages; }
            set { myChatMessages = value; RaisePropertyChanged(() => MyChatMessages); }
        }
        /// <summary>
        /// Holds the members of a group entry and starts empty. EndMultipleCheck walks it to clear
        /// each member's MultipleCheck.
        /// </summary>
        private ObservableCollection<ContactInfo> groupContacts = new ObservableCollection<ContactInfo>();
        public ObservableCollection<ContactInfo> GroupContacts
        {
            get { return groupContacts; }
            set { groupContacts = value; RaisePropertyChanged(() => GroupContacts); }
        }
    }
}
