/*
 * Holds one meeting attendee as bound by Json.NET: the meeting's id and name; the attendee's user
 * id, name, sex, job and department; presence flags and platform; a host marker; and two picture
 * addresses, each with an MD5 text. The pictures are sPicAdd with sFileMd5 and sOriginalPicAdd
 * with sOriginalMd5. Nothing here ties either picture to the other. Every property is a bare field
 * wrapper, and every JSON key repeats its field name.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4015
    {

        private bool bIsOnLine;
        private string sPlatform;
        private bool bIsDeparture;
        private string sMeetName;
        private string sName;
        private string sJob;
        /// <summary>
        /// Spelled sUserId here, while most records use sUserID. Json.NET matches keys
        /// case-insensitively when no exact match exists, so either spelling binds on read, but
        /// this class writes sUserId.
        /// </summary>
        private string sUserId;
        /// <summary>
        /// An absent key leaves 0, which cannot be told apart from a sent 0. A JSON null throws on
        /// read.
        /// </summary>
        private int nSex;
        private string sDeptName;
        private string sMeetingId;
        /// <summary>
        /// Stays 0 when the key is absent. Only the value 1 is described, and no other value is
        /// checked or mapped here.
        /// </summary>
        private int nFlag;
        /// <summary>
        /// Written as sFileMd5, unlike the sFileMD5 of RECEIVE4014. Like sUserId, it still binds
        /// from either casing on read.
        /// </summary>
        private string sFileMd5;
        private string sPicAdd;
        /// <summary>
        /// Stored independently of sFileMd5. No code here compares the two hashes or their
        /// addresses.
        /// </summary>
        private string sOriginalMd5;
        private string sOriginalPicAdd;

        [JsonProperty(PropertyName = "sFileMd5")] 
        public string SFileMd5
        {
            set { sFileMd5 = value; }
            get { return sFileMd5; }
        }

        [JsonProperty(PropertyName = "sPicAdd")] 
        public string SPicAdd
        {
            set { sPicAdd = value; }
            get { return sPicAdd; }
        }

        [JsonProperty(PropertyName = "sOriginalMd5")] 
        public string SOriginalMd5
        {
            set { sOriginalMd5 = value; }
            get { return sOriginalMd5; }
        }

        [JsonProperty(PropertyName = "sOriginalPicAdd")] 
        public string SOriginalPicAdd
        {
            set { sOriginalPicAdd = value; }
            get { return sOriginalPicAdd; }
        }


        /// <summary>
        /// 参加会议人员离线/离开状态 <type val="bool" />
        /// </summary>
        [JsonProperty(PropertyName = "bIsDeparture")] 
        public bool BIsDeparture
        {
            set { bIsDeparture = value; }
            get { return bIsDeparture; }
        }

        /// <summary>
        /// 参加会议人员会议标识<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMeetingId")] 
        public string SMeetingId
        {
            set { sMeetingId = value; }
            get { return sMeetingId; }
        }

        /// <summary>
        /// 参加会议人员部门名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDeptName")] 
        public string SDeptName
        {
            set { sDeptName = value; }
            get { return sDeptName; }
        }

        /// <summary>
        /// 参加会议人员主持人标识
        /// <type val="int" />
        /// <type val="1" id="1" name="主持人" />
        /// </summary>
        [JsonProperty(PropertyName = "nFlag")] 
        public int NFlag
        {
            set { nFlag = value; }
            get { return nFlag; }
        }

        /// <summary>
        /// 在线状态 参加会议人员在线状态<type val="bool" />
        /// </summary>
        [JsonProperty(PropertyName = "bIsOnLine")] 
        public bool BIsOnLine
        {
            set { bIsOnLine = value; }
            get { return bIsOnLine; }
        }

        /// <summary>
        /// 参加会议人员性别
        /// <type val="int" />
        /// <type val="0" id="0" name="女" />
        /// <type val="1" id="1" name="男" />
        /// </summary>
        [JsonProperty(PropertyName = "nSex")] 
        public int NSex
        {
            set { nSex = value; }
            get { return nSex; }
        }

        /// <summary>
        /// 参加会议人员用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sUserId")] 
        public string SUserId
        {
            set { sUserId = value; }
            get { return sUserId; }
        }

        /// <summary>
        /// 参加会议人员职位<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sJob")] 
        public string SJob
        {
            set { sJob = value; }
            get { return sJob; }
        }

        /// <summary>
        /// 在线时的平台
        /// </summary>
        [JsonProperty(PropertyName = "sPlatform")] 
        public string SPlatform
        {
            set { sPlatform = value; }
            get { return sPlatform; }
        }

        /// <summary>
        /// 参加会议人员名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sName")] 
        public string SName
        {
            set { sName = value; }
            get { return sName; }
        }

        /// <summary>
        /// 会议名称
        /// </summary>
        [JsonProperty(PropertyName = "sMeetName")] 
        public string SMeetName
        {
            set { sMeetName = value; }
            get { return sMeetName; }
        }
    }
}
