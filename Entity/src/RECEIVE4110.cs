/*
 * Newtonsoft mapping for one music entry: id, name, URL, a numeric nMusicCrc and a total time.
 * RECEIVE4120 reads the same five keys but types the last two as strings.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4110
    {
        private string sMusicId;
        private string sMusicName;
        private string sMusicUrl;
        /// <summary>
        /// Held as a long, so any integer up to 9,223,372,036,854,775,807 fits; an absent key gives
        /// 0.
        /// </summary>
        private long nMusicCrc;
        /// <summary>
        /// A double, so fractional values survive; no unit is fixed here.
        /// </summary>
        private double nTotalTime;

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
        public long NMusicCrc
        {
            get { return nMusicCrc; }
            set { nMusicCrc = value; }
        }
        [JsonProperty(PropertyName = "nTotalTime")]
        public double NTotalTime
        {
            get { return nTotalTime; }
            set { nTotalTime = value; }
        }
    }
}
