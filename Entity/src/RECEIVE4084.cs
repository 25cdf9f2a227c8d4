/*
 * Newtonsoft mapping for a group id, group name and user id. The properties are declared in a
 * different order from the fields, but each JsonProperty name matches its key, so declaration
 * order does not affect reading.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4084
    {
        private string sGroupID;
        private string sGroupName;
        private string sUserID;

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
        [JsonProperty(PropertyName = "sGroupName")]
        public string SGroupName
        {
            get { return sGroupName; }
            set { sGroupName = value; }
        }
    }
}
