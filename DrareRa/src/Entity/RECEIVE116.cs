/*
 * Newtonsoft.Json fills this object from a JSON message. Each JsonProperty name repeats its field
 * name exactly, including the spelling nPhotosHegih. Renaming a C# property therefore leaves the
 * wire key unchanged, but editing an attribute string stops that key from matching.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DrareRa.Entity
{
    /// <summary>
    /// 接收116的类
    /// </summary>
    public class RECEIVE116
    {
        /// <summary>
        /// ImagePreview removes "PhotosTmp" from this directory and saves its output under the
        /// media folder at the path that remains.
        /// </summary>
        private string sLocalFileDir;
        private string sCount;
        private double nPhotosWidth;
        private double nPhotosHegih;
        private List<string> tPM_GeShi;
        /// <summary>
        /// sIsPortrait and sCount arrive as strings, not numbers. ImagePreview compares SIsPortrait
        /// with the text "1".
        /// </summary>
        private string sIsPortrait;

        [JsonProperty(PropertyName = "sIsPortrait")]
        public string SIsPortrait
        {
            get => sIsPortrait;
            set => sIsPortrait = value;
        }

        [JsonProperty(PropertyName = "sLocalFileDir")]
        public string SLocalFileDir
        {
            get => sLocalFileDir;
            set => sLocalFileDir = value;
        }

        [JsonProperty(PropertyName = "sCount")]
        public string SCount
        {
            get => sCount;
            set => sCount = value;
        }

        [JsonProperty(PropertyName = "nPhotosWidth")]
        public double NPhotosWidth
        {
            get => nPhotosWidth;
            set => nPhotosWidth = value;
        }

        [JsonProperty(PropertyName = "nPhotosHegih")]
        public double NPhotosHegih
        {
            get => nPhotosHegih;
            set => nPhotosHegih = value;
        }
        [JsonProperty(PropertyName = "tPM_GeShi")]
        public List<string> TPM_GeShi
        {
            get => tPM_GeShi;
            set => tPM_GeShi = value;
        }
    }
}
