using Newtonsoft.Json;

namespace Entity
{
    /// <summary>
    /// Result of a file upload.
    /// </summary>
    public class RECEIVE4034
    {
        private string sUserID;
        /// <summary>
        /// The key is spelled "sFeilID" exactly. Changing the spelling would stop it matching the
        /// server's field.
        /// </summary>
        private string sFeilID;
        /// <summary>
        /// Declared as bool although documented as an int. JSON 1 reads as true and 0 as false, and
        /// a missing key also yields false.
        /// </summary>
        private bool nFlag;
        /// <summary>
        /// Null when absent. Check it before starting a download.
        /// </summary>
        private string sDownLoadPath;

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
        /// 文件ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sFeilID")] 
        public string SFeilID
        {
            set { sFeilID = value; }
            get { return sFeilID; }
        }

        /// <summary>
        /// 上传状态 
        /// <type val="int" />
        /// <type val="Ture" id="1" />把文件保存到ftp中干活
        ///<type val="False" id="0" />直接把文件保存到ftp,不 干活
        /// </summary>
        [JsonProperty(PropertyName = "nFlag")] 
        public bool NFlag
        {
            set { nFlag = value; }
            get { return nFlag; }
        }

        /// <summary>
        /// 文件下载路径<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDownLoadPath")] 
        public string SDownLoadPath
        {
            set { sDownLoadPath = value; }
            get { return sDownLoadPath; }
        }

    }
}
