/*
 * Newtonsoft mapping for a transfer progress report: a direction string in sDownOrUp, a group id,
 * the sFeilID value and a transferred length.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4089
    {
        /// <summary>
        /// A string rather than a bool, so the direction travels as text.
        /// </summary>
        private string sDownOrUp;
        private string sGroupID;
        private string sFeilID;
        /// <summary>
        /// A long, so counts past 2,147,483,647 fit; an absent key means 0.
        /// </summary>
        private long nTransferLength;


        [JsonProperty(PropertyName = "sDownOrUp")]
        public string SDownOrUp
        {
            get { return sDownOrUp; }
            set { sDownOrUp = value; }
        }
        [JsonProperty(PropertyName = "sGroupID")]
        public string SGroupID
        {
            get { return sGroupID; }
            set { sGroupID = value; }
        }
        [JsonProperty(PropertyName = "sFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }
        [JsonProperty(PropertyName = "nTransferLength")]
        public long NTransferLength
        {
            get { return nTransferLength; }
            set { nTransferLength = value; }
        }
    }
}
