/*
 * Newtonsoft mapping for a JSON object holding one key, sCompanyName, read into SCompanyName.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4045
    {
        private string sCompanyName;

        [JsonProperty(PropertyName = "sCompanyName")]
        public string SCompanyName
        {
            get { return sCompanyName; }
            set { sCompanyName = value; }
        }
    }
}
