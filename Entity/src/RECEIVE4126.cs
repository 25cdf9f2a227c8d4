/*
 * Binds the whiteboard request body sampled below through Json.NET, one property per JSON key
 * named in each attribute. Setters store values unchanged, so this class checks none of the ranges
 * or formats given in the sample comment.
 */
using Newtonsoft.Json;
using System;

namespace Entity
{
    public class RECEIVE4126
    {
        /*
"sManagerId":"75",                        //会议管理员id
"sTypeUrl":"DocumentConvert-VFormat",     // 会议白板类型2(图片填写对应的“桶内对象名称”，PPT/页面填写对应的“接口地址”)
"sFileMD5":"4687898667577",               // 文档md5(会议白板类型为“3-页面”时，该字段的值随即赋值，可以不填)
"sMeetName":"年会白板1",                    //会议名字
"sMeetingId":"1115",                //String	白板所在的会议ID,5到8位数的数字
"nIsFree":false,                              //Boolean	true为普通白板，false为个人白板
"nPicHigh":9,                               //Int	白板高度限制，按像素大小，约定为80--8192，比如800代表 800px
"nPicWide":90                               //Int	白板宽度限制，按像素大小，约定为80--8192，比如800代表 800px
   */
        private string sManagerId;
        private string sTypeUrl;
        private string sFileMD5;
        private string sMeetName;
        /// <summary>
        /// Height in pixels; an absent key leaves 0, below the 80 to 8192 range stated above.
        /// </summary>
        private int nPicHigh;
        /// <summary>
        /// Kept as a string, so the five-to-eight-digit rule above is not checked and leading zeros
        /// survive.
        /// </summary>
        private string sMeetingId;
        /// <summary>
        /// An absent key leaves false, which the sample comment maps to a personal whiteboard.
        /// </summary>
        private bool nIsFree;
        private int nPicWide;
        [JsonProperty(PropertyName = "sManagerId")]
        public string SManagerId
        {
            get { return sManagerId; }
            set { sManagerId = value; }
        }

        [JsonProperty(PropertyName = "sTypeUrl")]
        public string STypeUrl
        {
            get { return sTypeUrl; }
            set { sTypeUrl = value; }
        }
        [JsonProperty(PropertyName = "sMeetName")]
        public string SMeetName
        {
            get { return sMeetName; }
            set { sMeetName = value; }
        }

        [JsonProperty(PropertyName = "nPicHigh")]
        public int NPicHigh
        {
            get { return nPicHigh; }
            set { nPicHigh = value; }
        }
        [JsonProperty(PropertyName = "sMeetingId")]
        public string SMeetingId
        {
            get { return sMeetingId; }
            set { sMeetingId = value; }
        }
        [JsonProperty(PropertyName = "nIsFree")]
        public bool NIsFree
        {
            get { return nIsFree; }
            set { nIsFree = value; }
        }
        /// <summary>
        /// Same 80 to 8192 pixel bound as the height; no check ties width and height together.
        /// </summary>
        [JsonProperty(PropertyName = "nPicWide")]
        public int NPicWide
        {
            get { return nPicWide; }
            set { nPicWide = value; }
        }
        [JsonProperty(PropertyName = "sFileMD5")]
        public string SFileMD5
        {
            get { return sFileMD5; }
            set { sFileMD5 = value; }
        }

    }
}
