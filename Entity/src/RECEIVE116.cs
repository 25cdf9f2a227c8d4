/*
 * Maps a JSON object onto six fields through Newtonsoft, with each JsonProperty attribute fixing
 * the exact key used when reading and writing. Keys absent from the JSON leave their defaults:
 * null for the strings and the list, 0 for the two doubles.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Entity
{
    public class RECEIVE116
    {
        private string sLocalFileDir;
        /// <summary>
        /// SCount and SIsPortrait are strings, not a number and a bool, so callers must parse them
        /// themselves.
        /// </summary>
        private string sCount;
        private double nPhotosWidth;
        private double nPhotosHegih;
        /// <summary>
        /// Null when the key is missing, so check it before iterating.
        /// </summary>
        private List<string> tPM_GeShi;
        private string sIsPortrait;

        [JsonProperty(PropertyName = "sIsPortrait")]
        public string SIsPortrait
        {
            get { return sIsPortrait; }
            set { sIsPortrait = value; }
        }
        [JsonProperty(PropertyName = "sLocalFileDir")]
        public string SLocalFileDir
        {
            get { return sLocalFileDir; }
            set { sLocalFileDir = value; }
        }

        [JsonProperty(PropertyName = "sCount")]
        public string SCount
        {
            get { return sCount; }
            set { sCount = value; }
        }
        [JsonProperty(PropertyName = "nPhotosWidth")]
        public double NPhotosWidth
        {
            get { return nPhotosWidth; }
            set { nPhotosWidth = value; }
        }
        [JsonProperty(PropertyName = "nPhotosHegih")]
        public double NPhotosHegih
        {
            get { return nPhotosHegih; }
            set { nPhotosHegih = value; }
        }
        [JsonProperty(PropertyName = "tPM_GeShi")]
        public List<string> TPM_GeShi
        {
            get { return tPM_GeShi; }
            set { tPM_GeShi = value; }
        }
    }
}
