using Newtonsoft.Json;

namespace Entity
{
    /// <summary>
    /// Broadcast message to all users, with a type and authority detail.
    /// </summary>
    public class RECEIVE4027
    {
        /// <summary>
        /// The type is a string, not a number. Compare it as text.
        /// </summary>
        private string sMessageType;
        private string sMessage;
        /// <summary>
        /// An opaque string. Nothing here parses it into rules.
        /// </summary>
        private string sAuthorityDetails;
        /// <summary>
        /// Raw server time text, not parsed here.
        /// </summary>
        private string sSendTime;

        /// <summary>
        /// 消息类型 全员消息类型
        /// </summary>
        [JsonProperty(PropertyName = "sMessageType")] 
        public string SMessageType
        {
            set { sMessageType = value; }
            get { return sMessageType; }
        }

        /// <summary>
        /// 消息内容<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sMessage")] 
        public string SMessage
        {
            set { sMessage = value; }
            get { return sMessage; }
        }

        /// <summary>
        /// 消息权限详情<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sAuthorityDetails")] 
        public string SAuthorityDetails
        {
            set { sAuthorityDetails = value; }
            get { return sAuthorityDetails; }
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

    }
}
