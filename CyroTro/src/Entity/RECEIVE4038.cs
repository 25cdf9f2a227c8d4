/*
 * Maps two JSON fields, an existence flag and a file MD5 string, onto properties through
 * Newtonsoft.Json names that match the backing fields.
 */
using Newtonsoft.Json;

namespace CyroTro.Entity
{
    public class RECEIVE4038
    {
        private bool bIsExist;
        private string sFileMD5;

        [JsonProperty(PropertyName = "bIsExist")]
        public bool BIsExist
        {
            get { return bIsExist; }
            set { bIsExist = value; }
        }
        
        [JsonProperty(PropertyName = "sFileMD5")]
        public string SFileMD5
        {
            get { return sFileMD5; }
            set { sFileMD5 = value; }
        }
    }
}
