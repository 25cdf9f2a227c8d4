namespace DrareRa.Entity
{
    /// <summary>
    /// 直播参数
    /// </summary>
    public class LIVESHOWARGS
    {
        /// <summary>
        /// Display name and stream address of a live show.
        /// </summary>
        private string name;
        /// <summary>
        /// 支持 RTMP, HTTP/FLV
        /// </summary>
        private string url;

        public string Name { get => name; set => name = value; }
        public string Url { get => url; set => url = value; }
    }
}
