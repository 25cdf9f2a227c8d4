/*
 * Defines the JSON shapes of three file-transfer messages and the states of an entry request.
 * RECEIVE4035 describes a file offered for download with its name, path, ID, total length, send
 * time and suffix. RECEIVE4036 ties a file ID to a local slice path and a flag. RECEIVE4037
 * reports how many bytes have been transferred for a file, with a direction marker. Json.NET reads
 * and writes each property through its JsonProperty name.
 */
using Newtonsoft.Json;

namespace Entity
{
    public class RECEIVE4035
    {
        private string sUserID;
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }

        /// <summary>
        /// The key is spelled "SFileName" here but "sFileName" in RECEIVE4036. Json.NET matches
        /// keys case-insensitively when reading, yet writes the exact casing given.
        /// </summary>
        private string sFileName;
        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty(PropertyName = "SFileName")]
        public string SFileName
        {
            get { return sFileName; }
            set { sFileName = value; }
        }

        private string sDownLoadFliePath;
        /// <summary>
        /// 下载地址
        /// </summary>
        [JsonProperty(PropertyName = "SDownLoadFliePath")]
        public string SDownLoadFliePath
        {
            get { return sDownLoadFliePath; }
            set { sDownLoadFliePath = value; }
        }

        private string sFeilID;
        /// <summary>
        /// 文件ID(防止传输错误)
        /// </summary>
        [JsonProperty(PropertyName = "SFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }

        /// <summary>
        /// A long, so sizes past int's limit of 2,147,483,647 bytes still fit.
        /// </summary>
        private long nFileLength;
        /// <summary>
        /// 文件总长度
        /// </summary>
        [JsonProperty(PropertyName = "NFileLength")]
        public long NFileLength
        {
            get { return nFileLength; }
            set { nFileLength = value; }
        }

        /// <summary>
        /// Kept as the sent string with no date parsing here, so its format is whatever the sender
        /// used.
        /// </summary>
        private string sSendTime;
        /// <summary>
        /// 发送时间
        /// </summary>
        [JsonProperty(PropertyName = "SSendTime")]
        public string SSendTime
        {
            get { return sSendTime; }
            set { sSendTime = value; }
        }

        private string sPostfix;
        /// <summary>
        /// 后缀
        /// </summary>
        [JsonProperty(PropertyName = "SPostfix")]
        public string SPostfix
        {
            get { return sPostfix; }
            set { sPostfix = value; }
        }
    }
    /// <summary>
    /// Uses the same user and file ID fields as RECEIVE4035, but all its JSON keys begin
    /// lower-case, plus a local path and a flag.
    /// </summary>
    public class RECEIVE4036
    {
        private string sUserID;
        /// <summary>
        /// 用户ID
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }

        private string sFileName;
        /// <summary>
        /// 文件名
        /// </summary>
        [JsonProperty(PropertyName = "sFileName")]
        public string SFileName
        {
            get { return sFileName; }
            set { sFileName = value; }
        }

        private string sFeilID;
        /// <summary>
        /// 文件ID
        /// </summary>
        [JsonProperty(PropertyName = "sFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }

        /// <summary>
        /// Path of a local slice of the file.
        /// </summary>
        private string sLocalPath;
        /// <summary>
        /// 本地切片地址
        /// </summary>
        [JsonProperty(PropertyName = "sLocalPath")]
        public string SLocalPath
        {
            get { return sLocalPath; }
            set { sLocalPath = value; }
        }

        /// <summary>
        /// Serialized as JSON true or false under the key nFlag.
        /// </summary>
        private bool nFlag;

        [JsonProperty(PropertyName = "nFlag")]
        public bool NFlag
        {
            get { return nFlag; }
            set { nFlag = value; }
        }
    }
    public class RECEIVE4037
    {
        /// <summary>
        /// A string rather than a bool or enum, so whatever text marks upload or download arrives
        /// unchanged.
        /// </summary>
        private string sDownOrUp;
        /// <summary>
        /// 上传、下载标志
        /// </summary>
        [JsonProperty(PropertyName = "sDownOrUp")]
        public string SDownOrUp
        {
            get { return sDownOrUp; }
            set { sDownOrUp = value; }
        }

        private string sUserID;
        /// <summary>
        /// UserID
        /// </summary>
        [JsonProperty(PropertyName = "sUserID")]
        public string SUserID
        {
            get { return sUserID; }
            set { sUserID = value; }
        }

        private string sFeilID;
        /// <summary>
        /// 文件ID
        /// </summary>
        [JsonProperty(PropertyName = "sFeilID")]
        public string SFeilID
        {
            get { return sFeilID; }
            set { sFeilID = value; }
        }

        /// <summary>
        /// A long count, the same width as RECEIVE4035.NFileLength, so it can cover files past 2
        /// GB.
        /// </summary>
        private long nTransferLength;
        /// <summary>
        /// 当前传输长度
        /// </summary>
        [JsonProperty(PropertyName = "nTransferLength")]
        public long NTransferLength
        {
            get { return nTransferLength; }
            set { nTransferLength = value; }
        }
    }


    /// <summary>
    /// Implicit values from 0 in this order, so inserting or reordering a member renumbers the ones
    /// after it.
    /// </summary>
    public enum ApplyEnterResult
    {
        /// <summary>
        /// Worked values: ApplyToEnter 0, Agree 4, Cancel 7, Employee_Response 9 and
        /// Employer_NotOnline 14. A stored or sent number maps back correctly only while this order
        /// holds.
        /// </summary>
        ApplyToEnter,
        Applying,
        AdminOffline,
        Decline,
        Agree,
        AdminNotOffice,
        Agreed,
        Cancel,
        Handled,
        /// <summary>
        /// From here the members carry an Employee_ or Employer_ prefix; for example,
        /// Employer_Response is 10 and Employer_Success is 12.
        /// </summary>
        Employee_Response,
        Employer_Response,
        Employer_Fail,
        Employer_Success,
        Employer_NotOffice,
        Employer_NotOnline
    }
}
