/*
 * Newtonsoft mapping for a group membership change: group id and name, the sHandlersID value, a
 * bIsAddOrDel flag, the list of user entries and a current-time string. The single bIsAddOrDel
 * bool carries both cases, and this class does not say which value means which.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4082
    {
        private string sGroupID;
        private string sGroupName;
        private string sHandlersID;
        /// <summary>
        /// Defaults to false when the key is missing, which cannot be told apart from an explicit
        /// false.
        /// </summary>
        private bool bIsAddOrDel;
        /// <summary>
        /// Null if tUserList is absent from the JSON.
        /// </summary>
        private string[] tUserList;
        private string sCurTime;

        [JsonProperty(PropertyName = "sGroupID")]
        public string SGroupID
        {
            get { return sGroupID; }
            set { sGroupID = value; }
        }
        [JsonProperty(PropertyName = "sGroupName")]
        public string SGroupName
        {
            get { return sGroupName; }
            set { sGroupName = value; }
        }
        [JsonProperty(PropertyName = "sHandlersID")]
        public string SHandlersID
        {
            get { return sHandlersID; }
            set { sHandlersID = value; }
        }
        [JsonProperty(PropertyName = "bIsAddOrDel")]
        public bool BIsAddOrDel
        {
            get { return bIsAddOrDel; }
            set { bIsAddOrDel = value; }
        }
        [JsonProperty(PropertyName = "tUserList")]
        public string[] TUserList
        {
            get { return tUserList; }
            set { tUserList = value; }
        }
        [JsonProperty(PropertyName = "sCurTime")]
        public string SCurTime
        {
            get { return sCurTime; }
            set { sCurTime = value; }
        }
    }
}
