/*
 * Newtonsoft mapping that pairs a group id with a user id, each read from and written to the
 * same-named JSON key.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4083
    {
        private string sGroupID;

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
    }
}
