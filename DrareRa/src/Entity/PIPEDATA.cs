/*
 * Plain holder for one named-pipe message: a numeric code, the text payload, and a flag telling
 * whether that text is UTF-8.
 */
namespace DrareRa.Entity
{
    /// <summary>
    /// 记录命名管道发送的数据和状态
    /// </summary>
    public class PIPEDATA
    {
        private int code;
        private bool utf8;
        private string data;

        public int Code { get => code; set => code = value; }
        public bool Utf8 { get => utf8; set => utf8 = value; }
        public string Data { get => data; set => data = value; }
    }
}
