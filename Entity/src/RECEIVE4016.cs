/*
 * Holds one chat message for Json.NET binding: the sender's user id, the send time and the text.
 * The time stays a string, so no date format is parsed or checked, and any sorting by it compares
 * text.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4016
    {
        private string sUserID;
        private string sSendTime;
        private string sMessage;

        /// <summary>
        /// 消息发送者用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")] 
        public string SUserID
        {
            set { sUserID = value; }
            get { return sUserID; }
        }

        /// <summary>
        /// 消息发送时间<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sSendTime")] 
        public string SSendTime
        {
            set { sSendTime = value; }
            get { return sSendTime; }
        }

        /// <summary>
        /// 消息内容<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMessage")] 
        public string SMessage
        {
            // An empty message is kept as an empty string, distinct from the null that an absent
            // key leaves.
            set { sMessage = value; }
            get { return sMessage; }
        }

    }
}
