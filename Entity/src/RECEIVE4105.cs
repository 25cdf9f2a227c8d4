/*
 * Newtonsoft mapping for a user id, an id string in sSpeedUuid and one bool that covers both open
 * and close.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4105
    {
        private string sUserID;
        private string sSpeedUuid;
        /// <summary>
        /// False both when the key is absent and when the JSON says false.
        /// </summary>
        private bool bIsOpenOrClose;
        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }
        [JsonProperty(PropertyName = "sSpeedUuid")]
        public string SSpeedUuid
        {
            get { return sSpeedUuid; }
            set { sSpeedUuid = value; }
        }
        [JsonProperty(PropertyName = "bIsOpenOrClose")]
        public bool BIsOpenOrClose
        {
            get { return bIsOpenOrClose; }
            set { bIsOpenOrClose = value; }
        }
    }
}
