/*
 * Pairs a department id with a list of member strings for Json.NET binding.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4023
    {
        private string sDeptId;
        /// <summary>
        /// Null when tMemberList is absent or null, and an empty array gives an empty list. The
        /// getter returns the stored list itself, so a caller's edits change this record.
        /// </summary>
        private List<string> tMemberList;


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
        /// 部门成员列表
        /// </summary>
        [JsonProperty(PropertyName = "tMemberList")] 
        public List<string> TMemberList
        {
            set { tMemberList = value; }
            get { return tMemberList; }
        }

    }
}
