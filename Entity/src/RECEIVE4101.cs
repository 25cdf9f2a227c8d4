/*
 * Newtonsoft mapping for a user id and two flags, bLiveModel and bIsLive; RECEIVE4115 carries the
 * same user id and bLiveModel keys without bIsLive.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4101
    {
        private string sUserID;
        private bool bLiveModel;
        /// <summary>
        /// Defaults to false if the key is absent.
        /// </summary>
        private bool bIsLive;

        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        [JsonProperty(PropertyName = "bLiveModel")]
        public bool BLiveModel
        {
            get { return bLiveModel; }
            set { bLiveModel = value; }
        }
        [JsonProperty(PropertyName = "bIsLive")]
        public bool BIsLive
        {
            get { return bIsLive; }
            set { bIsLive = value; }
        }
    }
}
