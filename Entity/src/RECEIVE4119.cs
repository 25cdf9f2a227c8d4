/*
 * Newtonsoft mapping for a group count and two string arrays, sCreateIdList and tGroupList.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4119
    {
        /// <summary>
        /// An int despite the s prefix; nothing here ties it to the length of either array.
        /// </summary>
        private int sGroupCount;
        private string[] sCreateIdList;
        private string[] tGroupList;
        [JsonProperty(PropertyName = "sGroupCount")]
        public int SGroupCount
        {
            get { return sGroupCount; }
            set { sGroupCount = value; }
        }

        [JsonProperty(PropertyName = "sCreateIdList")]
        public string[] SCreateIdList
        {
            get { return sCreateIdList; }
            set { sCreateIdList = value; }
        }
        [JsonProperty(PropertyName = "tGroupList")]
        public string[] TGroupList
        {
            get { return tGroupList; }
            set { tGroupList = value; }
        }
    }
}
