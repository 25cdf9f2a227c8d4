/*
 * Newtonsoft mapping for a user id and a bIsVoice flag; its keys and types match RECEIVE4100 and
 * RECEIVE4103 exactly.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4107
    {
        private string sUserID;

        private bool bIsVoice;

        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }

        [JsonProperty(PropertyName = "bIsVoice")]
        public bool BIsVoice
        {
            get { return bIsVoice; }
            set { bIsVoice = value; }
        }
    }
}
