/*
 * Newtonsoft mapping for a user id and three independent flags: bIsAddPerson, bIsVoice and
 * bIsAuthPlayer.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4113
    {
        private string sUserID;
        /// <summary>
        /// Each of the three flags falls back to false on its own when its key is missing from the
        /// JSON.
        /// </summary>
        private bool bIsAddPerson;
        private bool bIsVoice;
        private bool bIsAuthPlayer;

        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        [JsonProperty(PropertyName = "bIsAddPerson")]
        public bool BIsAddPerson
        {
            get { return bIsAddPerson; }
            set { bIsAddPerson = value; }
        }
        [JsonProperty(PropertyName = "bIsVoice")]
        public bool BIsVoice
        {
            get { return bIsVoice; }
            set { bIsVoice = value; }
        }
        [JsonProperty(PropertyName = "bIsAuthPlayer")]
        public bool BIsAuthPlayer
        {
            get { return bIsAuthPlayer; }
            set { bIsAuthPlayer = value; }
        }
    }
}
