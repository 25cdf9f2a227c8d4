/*
 * Newtonsoft mapping for a file result tied to a user: a user id, the sFeilID value, a boolean
 * nFlag and a download path.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4086
    {
        private string sUserID;
        private string sFeilID;
        /// <summary>
        /// A bool despite the n prefix; a missing key leaves it false.
        /// </summary>
        private bool nFlag;
        /// <summary>
        /// Null when absent, so check it before building a path from it.
        /// </summary>
        private string sDownLoadPath;

        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        [JsonProperty(PropertyName = "sFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }
        [JsonProperty(PropertyName = "nFlag")]
        public bool NFlag
        {
            get { return nFlag; }
            set { nFlag = value; }
        }
        [JsonProperty(PropertyName = "sDownLoadPath")]
        public string SDownLoadPath
        {
            get { return sDownLoadPath; }
            set { sDownLoadPath = value; }
        }
    }
}
