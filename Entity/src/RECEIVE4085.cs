/*
 * Newtonsoft mapping for one group chat message: group id and name, sender user id, send time and
 * message text, each tied by JsonProperty to a key with the same spelling.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4085
    {
        private string sGroupID;
        private string sGroupName;
        private string sUserID;
        /// <summary>
        /// The send time stays a raw string, so sorting by it compares text, not time.
        /// </summary>
        private string sSendTime;
        /// <summary>
        /// Null when the key is absent, so guard before using the text.
        /// </summary>
        private string sMessage;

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
        [JsonProperty(PropertyName = "sSendTime")]
        public string SSendTime
        {
            get { return sSendTime; }
            set { sSendTime = value; }
        }
        [JsonProperty(PropertyName = "sMessage")]
        public string SMessage
        {
            get { return sMessage; }
            set { sMessage = value; }
        }
        [JsonProperty(PropertyName = "sGroupName")]
        public string SGroupName
        {
            get { return sGroupName; }
            set { sGroupName = value; }
        }
    }
}
