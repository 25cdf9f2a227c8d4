/*
 * Newtonsoft mapping for a music id and a bIsPlay flag, each tied to its same-named JSON key; a
 * missing flag reads as false.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4111
    {
        private string sMusicId;
        private bool bIsPlay;

        [JsonProperty(PropertyName = "sMusicId")]
        public string SMusicId
        {
            get { return sMusicId; }
            set { sMusicId = value; }
        }
        [JsonProperty(PropertyName = "bIsPlay")]
        public bool BIsPlay
        {
            get { return bIsPlay; }
            set { bIsPlay = value; }
        }
    }
}
