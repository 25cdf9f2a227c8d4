/*
 * Holds one department entry with an id, a name and a member count, the same keys and types as
 * RECEIVE4013. Each property wraps its field, and the JSON keys repeat the field names.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4021
    {
        private string sDeptId;
        private string sDeptName;
        /// <summary>
        /// A number beyond the int range, or a JSON null, makes Json.NET fail the read.
        /// </summary>
        private int nUserNum;

        /// <summary>
        /// 部门ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDeptId")] 
        public string SDeptId
        {
            set { sDeptId = value; }
            get { return sDeptId; }
        }

        /// <summary>
        /// 部门名称<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sDeptName")] 
        public string SDeptName
        {
            set { sDeptName = value; }
            get { return sDeptName; }
        }

        /// <summary>
        /// 成员数<type val="int" />
        /// </summary>
        [JsonProperty(PropertyName = "nUserNum")] 
        public int NUserNum
        {
            set { nUserNum = value; }
            get { return nUserNum; }
        }

    }
}
