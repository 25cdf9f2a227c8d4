using Newtonsoft.Json;

namespace Entity
{
    /// <summary>
    /// Entry describing a participant in a named meeting. Every field is a string, so all of them
    /// are null when the key is absent.
    /// </summary>
    public class RECEIVE4011
    {
        private string sMeetingId;
        private string sMeetingName;
        /// <summary>
        /// Both flags are strings, not ints or bools. Compare them as text; this record fixes no
        /// set of values for them.
        /// </summary>
        private string sFlag;
        /// <summary>
        /// Named sPlayerName here but sName in RECEIVE4014/4015. Each record keeps the server's key
        /// for its own message.
        /// </summary>
        private string sPlayerName;
        private string sPhotoAdd;
        private string sMeetingFlag;
        /// <summary>
        /// The key is "sUserID" with capital ID. RECEIVE4015 uses "sUserId", and serialized output
        /// keeps each exact casing.
        /// </summary>
        private string sUserID;

        /// <summary>
        /// 会议ID<type val="string" />Cms_meeting
        /// </summary>
        [JsonProperty(PropertyName = "sMeetingId")] 
        public string SMeetingId
        {
            set { sMeetingId = value; }
            get { return sMeetingId; }
        }

        /// <summary>
        /// 会议名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMeetingName")] 
        public string SMeetingName
        {
            set { sMeetingName = value; }
            get { return sMeetingName; }
        }

        /// <summary>
        /// 与会者标识<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sFlag")] 
        public string SFlag
        {
            set { sFlag = value; }
            get { return sFlag; }
        }

        /// <summary>
        /// 与会者名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sPlayerName")] 
        public string SPlayerName
        {
            set { sPlayerName = value; }
            get { return sPlayerName; }
        }

        /// <summary>
        /// 与会者头像<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sPhotoAdd")] 
        public string SPhotoAdd
        {
            set { sPhotoAdd = value; }
            get { return sPhotoAdd; }
        }

        /// <summary>
        /// 会议的类型名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMeetingFlag")] 
        public string SMeetingFlag
        {
            set { sMeetingFlag = value; }
            get { return sMeetingFlag; }
        }

        /// <summary>
        /// 用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")] 
        public string SUserID
        {
            set { sUserID = value; }
            get { return sUserID; }
        }

    }
}
