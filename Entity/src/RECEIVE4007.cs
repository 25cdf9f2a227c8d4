/*
 * Holds one meeting record that Json.NET reads from or writes to JSON, and binds each property to
 * a key spelled like its field. It carries the host's user id, the meeting id and name, a
 * free-discussion flag, and an image's address, MD5 text and pixel size. The properties are plain
 * field wrappers with no checks, so any value the JSON holds, an empty string included, is kept as
 * it is.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4007
    {
        private string sManagerId;
        private string sTypeUrl;
        private string sFileMD5;
        private string sMeetName;
        private int nPicHigh;
        private string sMeetingId;
        /// <summary>
        /// Declared bool although its key is named like an int: Json.NET reads a JSON 0 or 1 here
        /// as false or true. A JSON null for this field or either int field makes deserialization
        /// throw instead of leaving the default.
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
        /// 是否自由讨论<type val="int"/><type val="Ture" id="1" />自由讨论:会议不含该选项<type val="False" id="0" />主持人主持:会议包含该选项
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
