/*
 * Binds a meeting id and a list of admin ids from the JSON body below, one property per key named
 * in each Json.NET attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Entity
{
    public class RECEIVE4125
    {
        /*
   BodyParam:{
                  "tSetAdminId":["222"],
                  "sMeetingId":"111"
             }*/
        
        private List<string> tSetAdminId;
        private string sMeetingId;

        /// <summary>
        /// A JSON array becomes this list; if the key is absent the property stays null, not empty.
        /// </summary>
        [JsonProperty(PropertyName = "tSetAdminId")]
        public List<string> TSetAdminId
        {
            get { return tSetAdminId; }
            set { tSetAdminId = value; }
        }
        [JsonProperty(PropertyName = "sMeetingId")]
        public string SMeetingId
        {
            get { return sMeetingId; }
            set { sMeetingId = value; }
        }

    }
}
