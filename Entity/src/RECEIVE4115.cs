/*
 * Newtonsoft mapping for a user id and a bLiveModel flag, the same two keys that RECEIVE4101 reads
 * alongside bIsLive.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4115
    {
        private string sUserID;
        private bool bLiveModel;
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
    }
}
