/*
 * Holds one meeting record for JSON exchange through Json.NET, with every key of RECEIVE4007 plus
 * the current attendee count and a meeting-kind number. Each property wraps one private field with
 * no check, and each JsonProperty key equals that field's name. Renaming a property therefore
 * keeps the wire key, but editing a key string changes it. Keys missing from the JSON leave null
 * strings, zero ints and a false flag.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4008
    {
        private string sManagerId;
        /// <summary>
        /// The count is taken straight from the JSON. Nothing here keeps it non-negative or in step
        /// with any attendee list, and a number outside the int range makes Json.NET fail the read.
        /// </summary>
        private int nCurPersonNum;
        private string sTypeUrl;
        private string sFileMD5;
        private string sMeetName;
        private int nPicHigh;
        private string sMeetingId;
        /// <summary>
        /// Kept as a bare int, and this class maps none of its values to names. A 0 left by an
        /// absent key cannot be told apart from a 0 that was sent.
        /// </summary>
        private int nMeetStyle;
        /// <summary>
        /// A bool under an int-style name: Json.NET turns a JSON 1 into true and a 0 into false,
        /// and writes true or false when serializing.
        /// </summary>
        private bool nIsFree;
        private int nPicWide;

        /// <summary>
        /// 主持人用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sManagerId")] 
        public string SManagerId
        {
            set { sManagerId = value; }
            get { return sManagerId; }
        }

        /// <summary>
        /// 当前参加会议接入人员数<type val="int" />
        /// </summary>
        [JsonProperty(PropertyName = "nCurPersonNum")] 
        public int NCurPersonNum
        {
            set { nCurPersonNum = value; }
            get { return nCurPersonNum; }
        }

        /// <summary>
        /// 头像的文件地址<type val="string" />
        /// ftp://ip:port/files/user/update/20190601001.jpg
        /// </summary>
        [JsonProperty(PropertyName = "sTypeUrl")] 
        public string STypeUrl
        {
            set { sTypeUrl = value; }
            get { return sTypeUrl; }
        }

        /// <summary>
        /// 会议名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMeetName")] 
        public string SMeetName
        {
            set { sMeetName = value; }
            get { return sMeetName; }
        }

        /// <summary>
        /// 上传图片高度<type val="int" />
        /// </summary>
        [JsonProperty(PropertyName = "nPicHigh")] 
        public int NPicHigh
        {
            set { nPicHigh = value; }
            get { return nPicHigh; }
        }

        /// <summary>
        /// 会议ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMeetingId")] 
        public string SMeetingId
        {
            set { sMeetingId = value; }
            get { return sMeetingId; }
        }

        /// <summary>
        /// 会议种类<type val="int" />Cms_roomtype
        /// </summary>
        [JsonProperty(PropertyName = "nMeetStyle")] 
        public int NMeetStyle
        {
            set { nMeetStyle = value; }
            get { return nMeetStyle; }
        }

        /// <summary>
        /// 是否自由讨论<type val="int"/><type val="Ture" id="1" />自由讨论<type val="False" id="0" />主持人主持
        /// </summary>
        [JsonProperty(PropertyName = "nIsFree")] 
        public bool NIsFree
        {
            set { nIsFree = value; }
            get { return nIsFree; }
        }

        /// <summary>
        /// 上传图片宽度<type val="int" />
        /// </summary>
        [JsonProperty(PropertyName = "nPicWide")] 
        public int NPicWide
        {
            set { nPicWide = value; }
            get { return nPicWide; }
        }

        [JsonProperty(PropertyName = "sFileMD5")] 
        public string SFileMD5
        {
            set { sFileMD5 = value; }
            get { return sFileMD5; }
        }
    }
}
