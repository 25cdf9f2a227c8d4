/*
 * Newtonsoft mapping for a meeting id string and one boolean.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4060
    {
        private bool nIsFree;
        private string sMeetingId;
        /// <summary>
        /// BIsLock is read from and written to the JSON key nIsFree, so the property name and its
        /// key differ.
        /// </summary>
        [JsonProperty(PropertyName = "nIsFree")]
        public bool BIsLock
        {
            get { return nIsFree; }
            set { nIsFree = value; }
        }

        [JsonProperty(PropertyName = "sMeetingId")]
        public string SMeetingId
        {
            get { return sMeetingId; }
            set { sMeetingId = value; }
        }
    }
}
