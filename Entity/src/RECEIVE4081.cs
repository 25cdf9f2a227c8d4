/*
 * Newtonsoft mapping for a group id, a group name, an id in sHandlersID and a current-time string,
 * each tied to its JSON key by a JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4081
    {
        private string sGroupID;
        private string sGroupName;
        private string sHandlersID;
        /// <summary>
        /// Kept as the unparsed string from the JSON, with no format check.
        /// </summary>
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

        [JsonProperty(PropertyName = "sCurTime")]
        public string SCurTime
        {
            get { return sCurTime; }
            set { sCurTime = value; }
        }
    }
}
