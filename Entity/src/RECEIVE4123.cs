/*
 * Carries the admin and meeting ids of the body shown below; Json.NET fills each property from the
 * key named in its attribute.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4123
    {
        /*
   BodyParam:{
                "sAdminId":"1",
                "sMeetingId":"1110"
            }*/

        private string sAdminId;
        private string sMeetingId;

        [JsonProperty(PropertyName = "sAdminId")]
        public string SAdminId
        {
            get { return sAdminId; }
            set { sAdminId = value; }
        }

        /// <summary>
        /// Kept as text, so a value like "1110" is not parsed as a number.
        /// </summary>
        [JsonProperty(PropertyName = "sMeetingId")]
        public string SMeetingId
        {
            get { return sMeetingId; }
            set { sMeetingId = value; }
        }

    }
}
