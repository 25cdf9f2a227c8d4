/*
 * Newtonsoft mapping for a user id and a bIsHand flag, each read from the same-named JSON key; a
 * missing flag reads as false.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4104
    {
        private string sUserID;
        private bool bIsHand;

        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        [JsonProperty(PropertyName = "bIsHand")]
        public bool BIsHand
        {
            get { return bIsHand; }
            set { bIsHand = value; }
        }
    }
}
