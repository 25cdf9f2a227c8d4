/*
 * Carries a server reply to an update check: whether an update exists, whether it is forced, where
 * to download it and the file's MD5.
 */
using Newtonsoft.Json;

namespace Entity
{
    /// <summary>
    /// Json.NET maps each property through its JsonProperty name. A key missing from the reply
    /// leaves the bools false and the strings null.
    /// </summary>
    public class RECEIVE3999
    {
        private bool isUpDate;
        /// <summary>
        /// 是否更新
        /// </summary>
        [JsonProperty(PropertyName = "bIsUpDate")]
        public bool IsUpDate
        {
            get { return isUpDate; }
            set { isUpDate = value; }
        }

        private bool isCoerceUpDate;
        /// <summary>
        /// 是否强制更新
        /// </summary>
        [JsonProperty(PropertyName = "bIsCoerceUpDate")]
        public bool IsCoerceUpDate
        {
            get { return isCoerceUpDate; }
            set { isCoerceUpDate = value; }
        }

        private string fileUri;
        /// <summary>
        /// 下载地址
        /// </summary>
        [JsonProperty(PropertyName = "sUpDateHttp")]
        public string FileUri
        {
            get { return fileUri; }
            set { fileUri = value; }
        }

        /// <summary>
        /// The hash stays the string as sent; this class does not compare it with any file.
        /// </summary>
        private string fileMD5;
        /// <summary>
        /// 文件MD5
        /// </summary>
        [JsonProperty(PropertyName = "sFileMD5")]
        public string FileMD5
        {
            get { return fileMD5; }
            set { fileMD5 = value; }
        }
    }
}
