/*
 * Newtonsoft mapping for a three-key JSON object: a download success flag, a picture path and a
 * shrink value, each tied to its key by JsonProperty.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4042
    {
        private bool bDownSuccess;
        private string sNetPicPath;
        /// <summary>
        /// Typed as a string, not a bool like BDownSuccess, so callers compare text rather than
        /// test a flag.
        /// </summary>
        private string bIsShrink;

        [JsonProperty(PropertyName = "bIsShrink")]
        public string BIsShrink
        {
            get { return bIsShrink; }
            set { bIsShrink = value; }
        }
        [JsonProperty(PropertyName = "bDownSuccess")]
        public bool BDownSuccess
        {
            get { return bDownSuccess; }
            set { bDownSuccess = value; }
        }
        [JsonProperty(PropertyName = "sNetPicPath")]
        public string SNetPicPath
        {
            get { return sNetPicPath; }
            set { sNetPicPath = value; }
        }

    }
}
