/*
 * Newtonsoft mapping for a group record: id, name, creation time, creator id and an array of user
 * entries, each bound to its JSON key by JsonProperty.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4080
    {
        private string sGroupID;
        private string sGroupName;
        /// <summary>
        /// The creation time is kept as the raw string from the JSON; nothing here parses or checks
        /// its format.
        /// </summary>
        private string sCreateTime;
        private string sCreateID;
        /// <summary>
        /// Null when the key is absent; an empty JSON array gives an empty array instead.
        /// </summary>
        private string[] tUserList;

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
        [JsonProperty(PropertyName = "sCreateTime")]
        public string SCreateTime
        {
            get { return sCreateTime; }
            set { sCreateTime = value; }
        }
        [JsonProperty(PropertyName = "sCreateID")]
        public string SCreateID
        {
            get { return sCreateID; }
            set { sCreateID = value; }
        }
        [JsonProperty(PropertyName = "tUserList")]
        public string[] TUserList
        {
            get { return tUserList; }
            set { tUserList = value; }
        }
    }
}
