/*
 * Holds one user's presence and avatar data for Json.NET binding: user id, name, department id,
 * avatar address and MD5 text, online and departure flags, and platform. Each property just wraps
 * its field, so absent keys leave null strings and false flags.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4017
    {
        private string sUserID;
        private string sPicAdd;
        private string sFileMD5;
        private bool bIsOnLine;
        private string sPlatform;
        /// <summary>
        /// Its JSON key is BIsDeparture with a capital B, where RECEIVE4014, RECEIVE4020 and
        /// RECEIVE4025 use bIsDeparture. On read, Json.NET's case-insensitive fallback fills it
        /// from either spelling. Serialization, however, writes the capital form, so a consumer
        /// that matches keys exactly will not see bIsDeparture.
        /// </summary>
        private bool bIsDeparture;
        private string sDeptId;
        private string sName;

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
        [JsonProperty(PropertyName = "BIsDeparture")] 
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
        /// This key has no doc text. Its casing matches RECEIVE4014 and RECEIVE4025.
        /// </summary>
        [JsonProperty(PropertyName = "sFileMD5")] 
        public string SFileMD5
        {
            set { sFileMD5 = value; }
            get { return sFileMD5; }
        }
    }
}
