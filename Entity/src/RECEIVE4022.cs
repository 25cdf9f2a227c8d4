/*
 * Holds one sub-department's id and name for Json.NET binding.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4022
    {
        private string sDeptId;
        /// <summary>
        /// Its key is written SDeptName with a capital S. On read, Json.NET also matches sDeptName
        /// through its case-insensitive fallback.
        /// </summary>
        private string sDeptName;

        /// <summary>
        /// 子部门ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDeptId")] 
        public string SDeptId
        {
            set { sDeptId = value; }
            get { return sDeptId; }
        }

        /// <summary>
        /// 子部门名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "SDeptName")] 
        public string SDeptName
        {
            set { sDeptName = value; }
            get { return sDeptName; }
        }

    }
}
