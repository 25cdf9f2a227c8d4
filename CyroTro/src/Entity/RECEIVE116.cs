/*
 * Settings for an image save, bound by Newtonsoft.Json to JSON keys spelled exactly as in the
 * attributes below. ImagePreview uses the photo width and height as the displayed image size, the
 * portrait flag to choose how it saves, and the local directory as the save folder.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CyroTro.Entity
{
    public class RECEIVE116
    {
        private string sLocalFileDir;
        private string sCount;
        private double nPhotosWidth;
        private double nPhotosHegih;
        //上传的文件格式
        private List<string> tPM_GeShi;
        /// <summary>
        /// Compared with the string "1" by ImagePreview: "1" saves two resized copies under the
        /// media image folder, and any other value renders one file into the SLocalFileDir folder.
        /// </summary>
        private string sIsPortrait;

        [JsonProperty(PropertyName = "sIsPortrait")]
        public string SIsPortrait {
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
