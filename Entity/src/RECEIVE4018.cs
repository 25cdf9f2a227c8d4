/*
 * Holds one avatar update for Json.NET binding: the user id, the server path the picture is
 * fetched from, and the picture's path on the local machine after the update. Both paths are plain
 * strings, with no check that either exists or is well formed.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4018
    {
        private string sUserID;
        private string sNetPicPath;
        private string sLocalPicPath;

        /// <summary>
        /// 用户ID<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")] 
        public string SUserID
        {
            set { sUserID = value; }
            get { return sUserID; }
        }

        /// <summary>
        /// 服务器图片下载路径<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sNetPicPath")] 
        public string SNetPicPath
        {
            set { sNetPicPath = value; }
            get { return sNetPicPath; }
        }

        /// <summary>
        /// 更新后图片IM客户端本机路径<type val="string" />
        /// </summary>
        [JsonProperty(PropertyName = "sLocalPicPath")] 
        public string SLocalPicPath
        {
            set { sLocalPicPath = value; }
            get { return sLocalPicPath; }
        }

    }
}
