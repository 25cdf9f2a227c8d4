/*
 * Holds one user's presence change for Json.NET binding: user id, online flag, departure flag and
 * platform. Absent keys leave null strings and false flags, so a record without bIsOnLine reads as
 * offline.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4020
    {
        private string sUserID;
        /// <summary>
        /// A JSON null here throws on read, since a bool cannot hold null. This class does not tie
        /// the two flags together.
        /// </summary>
        private bool bIsOnLine;
        private bool bIsDeparture;
        private string sPlatform;

        /// <summary>
        /// 用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")] 
        public string SUserID
        {
            set { sUserID = value; }
            get { return sUserID; }
        }

        /// <summary>
        /// 在线状态<type val="bool" />
        /// </summary>
        [JsonProperty(PropertyName = "bIsOnLine")] 
        public bool BIsOnLine
        {
            set { bIsOnLine = value; }
            get { return bIsOnLine; }
        }

        /// <summary>
        /// 离线/离开状态<type val="bool"/>
        /// </summary>
        [JsonProperty(PropertyName = "bIsDeparture")] 
        public bool BIsDeparture
        {
            set { bIsDeparture = value; }
            get { return bIsDeparture; }
        }

        /// <summary>
        /// 在线时的平台<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sPlatform")] 
        public string SPlatform
        {
            set { sPlatform = value; }
            get { return sPlatform; }
        }

    }
}
