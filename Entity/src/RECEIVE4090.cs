/*
 * Newtonsoft mapping for a group with its id, name, creator id and an array of user entries; it
 * matches RECEIVE4080 except that it has no creation time.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4090
    {
        private string sGroupID;
        private string sGroupName;
        private string sCreateID;
        /// <summary>
        /// Null when tUserList is missing from the JSON, and empty for an empty array.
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
