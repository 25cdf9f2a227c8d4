/*
 * Newtonsoft mapping for a file shared in a group: group id and name, sender user id, file name,
 * download path, the sFeilID value, file length, send time and suffix. Each JsonProperty pins the
 * key spelling exactly as written, including sFeilID and sDownLoadFliePath. The properties can
 * therefore be renamed without changing the JSON, while editing an attribute string changes which
 * key is read.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4087
    {
        private string sGroupID;
        private string sGroupName;
        private string sUserID;
        private string sFileName;
        private string sDownLoadFliePath;
        private string sFeilID;
        /// <summary>
        /// Held as a long, so lengths above int's 2,147,483,647 still fit; a missing key gives 0.
        /// </summary>
        private long nFileLength;
        private string sSendTime;
        /// <summary>
        /// Read separately from sFileName; nothing here joins the two or checks that they agree.
        /// </summary>
        private string sPostfix;

        [JsonProperty(PropertyName = "sGroupID")]
        public string SGroupID
        {
            get { return sGroupID; }
            set { sGroupID = value; }
        }
        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        [JsonProperty(PropertyName = "sFileName")]
        public string SFileName
        {
            get { return sFileName; }
            set { sFileName = value; }
        }
        [JsonProperty(PropertyName = "sDownLoadFliePath")]
        public string SDownLoadFliePath
        {
            get { return sDownLoadFliePath; }
            set { sDownLoadFliePath = value; }
        }
        [JsonProperty(PropertyName = "sFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }
        [JsonProperty(PropertyName = "nFileLength")]
        public long NFileLength
        {
            get { return nFileLength; }
            set { nFileLength = value; }
        }
        [JsonProperty(PropertyName = "sSendTime")]
        public string SSendTime
        {
            get { return sSendTime; }
            set { sSendTime = value; }
        }
        [JsonProperty(PropertyName = "sPostfix")]
        public string SPostfix
        {
            get { return sPostfix; }
            set { sPostfix = value; }
        }

        [JsonProperty(PropertyName = "sGroupName")]
        public string SGroupName
        {
            get { return sGroupName; }
            set { sGroupName = value; }
        }
    }
}
