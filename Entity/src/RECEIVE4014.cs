/*
 * Holds one member's directory entry for JSON exchange through Json.NET: name, user id, department
 * id and name, job, avatar address and MD5 text, and presence given as two flags plus a platform
 * string. RECEIVE4025 has the same key set, and RECEIVE4017 has it without department name and
 * job. Each property only wraps its field, so absent keys leave null strings and false flags.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4014
    {
        private string sName;
        /// <summary>
        /// Kept apart from bIsOnLine, and the class links the two flags in no way, so both may be
        /// true, or both false, at once.
        /// </summary>
        private bool bIsDeparture;
        private string sDeptId;
        private string sUserID;
        private string sPicAdd;
        private string sJob;
        /// <summary>
        /// Free text. No set of platform names is checked here, and the value may be null even when
        /// the member is marked online.
        /// </summary>
        private string sPlatform;
        private bool bIsOnLine;
        private string sDeptName;
        private string sFileMD5;

        /// <summary>
        /// 成员名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sName")] 
        public string SName
        {
            set { sName = value; }
            get { return sName; }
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
        /// 职位信息<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sJob")] 
        public string SJob
        {
            set { sJob = value; }
            get { return sJob; }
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
        /// 在线状态<type val="bool" />
        /// </summary>
        [JsonProperty(PropertyName = "bIsOnLine")] 
        public bool BIsOnLine
        {
            set { bIsOnLine = value; }
            get { return bIsOnLine; }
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
        /// This key has no doc text. Its casing matches RECEIVE4007 but not the sFileMd5 of
        /// RECEIVE4009. Json.NET's case-insensitive fallback on read binds either spelling, while
        /// writing uses this one.
        /// </summary>
        [JsonProperty(PropertyName = "sFileMD5")] 
        public string SFileMD5
        {
            set { sFileMD5 = value; }
            get { return sFileMD5; }
        }
    }
}
