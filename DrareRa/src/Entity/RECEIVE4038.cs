/*
 * Newtonsoft.Json fills both fields from the keys bIsExist and sFileMD5. A key missing from the
 * JSON leaves false or null.
 */
using Newtonsoft.Json;

namespace DrareRa.Entity
{
    /// <summary>
    /// 查询所需下载的模型是否存在
    /// </summary>
    public class RECEIVE4038
    {
        private bool bIsExist;
        private string sFileMD5;

        [JsonProperty(PropertyName = "bIsExist")]
        public bool BIsExist { get => bIsExist; set => bIsExist = value; }

        [JsonProperty(PropertyName = "sFileMD5")]
        public string SFileMD5 { get => sFileMD5; set => sFileMD5 = value; }
    }
}
