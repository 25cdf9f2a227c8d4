/*
 * Newtonsoft mapping for a group file record: group id, file name, the sFeilID value, a local path
 * and a boolean nFlag, each tied to its key by JsonProperty.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4088
    {
        private string sGroupID;
        private string sFileName;
        private string sFeilID;
        /// <summary>
        /// Null when absent; nothing here checks that the path exists on disk.
        /// </summary>
        private string sLocalPath;
        /// <summary>
        /// A bool although it has an n prefix; a missing key reads as false.
        /// </summary>
        private bool nFlag;

        [JsonProperty(PropertyName = "sGroupID")]
        public string SGroupID
        {
            get { return sGroupID; }
            set { sGroupID = value; }
        }
        [JsonProperty(PropertyName = "sFileName")]
        public string SFileName
        {
            get { return sFileName; }
            set { sFileName = value; }
        }
        [JsonProperty(PropertyName = "sFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }
        [JsonProperty(PropertyName = "sLocalPath")]
        public string SLocalPath
        {
            get { return sLocalPath; }
            set { sLocalPath = value; }
        }
        [JsonProperty(PropertyName = "nFlag")]
        public bool NFlag
        {
            get { return nFlag; }
            set { nFlag = value; }
        }
    }
}
