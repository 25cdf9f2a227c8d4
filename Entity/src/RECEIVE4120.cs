/*
 * Newtonsoft mapping for a music entry with the same five keys as RECEIVE4110, but every property
 * here is a string, including NMusicCrc and NTotalTime.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4120
    {
        private string sMusicId;
        private string sMusicName;
        private string sMusicUrl;
        /// <summary>
        /// A string despite the n prefix, so the value must be parsed before any arithmetic or any
        /// comparison with the long in RECEIVE4110.
        /// </summary>
        private string nMusicCrc;
        /// <summary>
        /// Also a string; compare it as a number only after parsing.
        /// </summary>
        private string nTotalTime;

        [JsonProperty(PropertyName = "sMusicId")]
        public string SMusicId
        {
            get { return sMusicId; }
            set { sMusicId = value; }
        }
        [JsonProperty(PropertyName = "sMusicName")]
        public string SMusicName
        {
            get { return sMusicName; }
            set { sMusicName = value; }
        }
        [JsonProperty(PropertyName = "sMusicUrl")]
        public string SMusicUrl
        {
            get { return sMusicUrl; }
            set { sMusicUrl = value; }
        }
        [JsonProperty(PropertyName = "nMusicCrc")]
        public string NMusicCrc
        {
            get { return nMusicCrc; }
            set { nMusicCrc = value; }
        }
        [JsonProperty(PropertyName = "nTotalTime")]
        public string NTotalTime
        {
            get { return nTotalTime; }
            set { nTotalTime = value; }
        }
    }
}
