/*
 * Holds one department entry as bound by Json.NET: its id, its name and its member count, each
 * under a key equal to its field name. A missing key leaves null or 0.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4013
    {
        private string sDeptId;
        private string sDeptName;
        /// <summary>
        /// Taken as sent. A JSON null here makes the read fail, and nothing checks the count
        /// against any member list.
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
