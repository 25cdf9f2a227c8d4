/*
 * Holds one chat message for binding, so a list row updates in place when a setter runs. Chat.Send
 * stamps a new message's identity, sender and transfer fields before adding it to a chat. A
 * forwarded copy carries over only the kind, text and file fields, so Id, sender and transfer
 * state are always new.
 */
namespace Entity
{
    /// <summary>
    /// One chat message; ChatType "0" marks a time row.
    /// </summary>
    public class CHATMESSAGE : PropertyChangedBase
    {
        /// <summary>
        /// Chat.Send sets a new Guid string here for every message it sends, each forwarded copy
        /// included.
        /// </summary>
        private string id;
        public string Id
        {
            get { return id; }
            set { id = value; RaisePropertyChanged(() => Id); }
        }
        /// <summary>
        /// Chat.Send sets this to the Id of the chat it sends in.
        /// </summary>
        private string chatUserId;
        public string ChatUserId
        {
            get { return chatUserId; }
            set { chatUserId = value; RaisePropertyChanged(() => ChatUserId); }
        }
        private string senderId;
        public string SenderId
        {
            get { return senderId; }
            set { senderId = value; RaisePropertyChanged(() => SenderId); }
        }
        private string senderName;
        public string SenderName
        {
            get { return senderName; }
            set { senderName = value; RaisePropertyChanged(() => SenderName); }
        }
        /// <summary>
        /// Chat.Send sets "1" on every message the user sends.
        /// </summary>
        private string messageType;
        public string MessageType
        {
            get { return messageType; }
            set { messageType = value; RaisePropertyChanged(() => MessageType); }
        }
        /// <summary>
        /// Chat.Send and SendFile use "1" for text, "2" for an image and "3" for a file. Chat.Send
        /// hands "2" to ImageTransferHelper and "3" to FileTransferHelper, and sends any other
        /// value as text over the pipe.
        /// </summary>
        private string chatType;
        public string ChatType
        {
            get { return chatType; }
            set { chatType = value; RaisePropertyChanged(() => ChatType); }
        }
        private string txtMessage;
        public string TxtMessage
        {
            get { return txtMessage; }
            set { txtMessage = value; RaisePropertyChanged(() => TxtMessage); }
        }
        private string fileName;
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; RaisePropertyChanged(() => FileName); }
        }
        private string filePostfix;
        public string FilePostfix
        {
            get { return filePostfix; }
            set { filePostfix = value; RaisePropertyChanged(() => FilePostfix); }
        }
        private string fileMd5;
        public string FileMd5
        {
            get { return fileMd5; }
            set { fileMd5 = value; RaisePropertyChanged(() => FileMd5); }
        }
        /// <summary>
        /// A forwarded copy keeps this path, so it points at the same local file, such as a
        /// screenshot PNG.
        /// </summary>
        private string fileLocalPath;
        public string FileLocalPath
        {
            get { return fileLocalPath; }
            set { fileLocalPath = value; RaisePropertyChanged(() => FileLocalPath); }
        }
        private string fileDownLoadPath;
        public string FileDownLoadPath
        {
            get { return fileDownLoadPath; }
            set { fileDownLoadPath = value; RaisePropertyChanged(() => FileDownLoadPath); }
        }
        /// <summary>
        /// Chat.Send starts every message at -1, which FileTransferResultEnum calls Sending; 0, 1
        /// and 2 are Fail, Success and HasCancle.
        /// </summary>
        private int fileTransferResult;
        public int FileTransferResult
        {
            get { return fileTransferResult; }
            set { fileTransferResult = value; RaisePropertyChanged(() => FileTransferResult); }
        }
        /// <summary>
        /// This is true when the chat's GroupId is non-empty. Text then goes out as sGroupID with
        /// the group command.
        /// </summary>
        private bool isGroup;
        public bool IsGroup
        {
            get { return isGroup; }
            set { isGroup = value; RaisePropertyChanged(() => IsGroup); }
        }
        /// <summary>
        /// The forward screen sends the messages that have this set, and EndMultipleCheck clears it
        /// on every message of the selected chat.
        /// </summary>
        private bool forwardCheck;
        public bool ForwardCheck
        {
            get { return forwardCheck; }
            set { forwardCheck = value; RaisePropertyChanged(() => ForwardCheck); }
        }
        private ContactInfo myContact;
        public ContactInfo MyContact
        {
            get { return myContact; }
            set { myContact = value; RaisePropertyChanged(() => MyContact); }
        }
    }
}
