/*
 * Holds one member's directory entry for Json.NET binding, with the same ten keys and types as
 * RECEIVE4014: user id, name, department id and name, job, avatar address and MD5 text, online and
 * departure flags, and platform. Each property is a bare wrapper over a field whose name is also
 * its JSON key. Keys missing from the JSON leave null strings and false flags.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4025
    {
        private string sUserID;
        private string sPicAdd;
        /// <summary>
        /// Read alone, false may mean either a sent false or a missing key. A JSON null makes
        /// Json.NET throw.
        /// </summary>
        private bool bIsOnLine;
        /// <summary>
        /// Plain text with no fixed set of values, and it may be null even when bIsOnLine is true.
        /// </summary>
        private string sPlatform;
        private bool bIsDeparture;
        /// <summary>
        /// Kept separately from sDeptName. Nothing here checks that the id and the name belong to
        /// the same department.
        /// </summary>
        private string sDeptId;
        private string sName;
        private string sDeptName;
        private string sJob;
        private string sFileMD5;

        /// <summary>
        /// 用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")] 
        public string SUserID
        {
            set { sUserID = value; }
            get { return sUserID; }
        }

        /// <summary>
        /// 头像的文件地址<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sPicAdd")] 
        public string SPicAdd
        {
            set { sPicAdd = value; }
            get { return sPicAdd; }
        }

        /// <summary>
        /// 在线状态<type val="bool" />
        /// </summary>
        [JsonProperty(PropertyName = "bIsOnLine")] 
        public bool BIsOnLine
        {
            set { bIsOnLine = value; }
            get { return bIsOnLine; }
        }

        /// <summary>
        /// 在线时的平台<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sPlatform")] 
        public string SPlatform
        {
            set { sPlatform = value; }
            get { return sPlatform; }
        }

        /// <summary>
        /// 离线/离开状态<type val="bool"/>
        /// </summary>
        [JsonProperty(PropertyName = "bIsDeparture")] 
        public bool BIsDeparture
        {
            set { bIsDeparture = value; }
            get { return bIsDeparture; }
        }

        /// <summary>
        /// 部门ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDeptId")] 
        public string SDeptId
        {
            set { sDeptId = value; }
            get { return sDeptId; }
        }

        /// <summary>
        /// 用户姓名<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sName")] 
        public string SName
        {
            set { sName = value; }
            get { return sName; }
        }

        /// <summary>
        /// 部门名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDeptName")] 
        public string SDeptName
        {
            set { sDeptName = value; }
            get { return sDeptName; }
        }

        /// <summary>
        /// 用户职位<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sJob")] 
        public string SJob
        {
            set { sJob = value; }
            get { return sJob; }
        }

        /// <summary>
        /// This key has no doc text. Its MD5 casing matches RECEIVE4014 and RECEIVE4017, while
        /// RECEIVE4009 and RECEIVE4015 use sFileMd5. Json.NET's case-insensitive fallback binds
        /// either spelling on read.
        /// </summary>
        [JsonProperty(PropertyName = "sFileMD5")] 
        public string SFileMD5
        {
            set { sFileMD5 = value; }
            get { return sFileMD5; }
        }

    }
}
