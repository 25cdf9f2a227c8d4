/*
 * Binds a whiteboard request body like the sample below through Json.NET, one property per key
 * named in its attribute. Beyond the manager, type, file, meeting and size fields, it carries a
 * current head count, a meeting style code and two permission lists. Setters keep values as given,
 * so this class checks none of the ranges, codes or permission strings in the sample comment.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Entity
{
    public class RECEIVE4127
    {
        /*
"sManagerId":"75",                        //会议管理员id
"nCurPersonNum":10,                       //Int	白板大概目前会议人数，约定：1-人员上限之间（1万）
"sTypeUrl":"DocumentConvert-VFormat",     // 会议白板类型2(图片填写对应的“桶内对象名称”，PPT/页面填写对应的“接口地址”)
"sFileMD5":"4687898667577",               // 文档md5(会议白板类型为“3-页面”时，该字段的值随即赋值，可以不填)
"sMeetName":"年会白板1",                    //会议名字
"sMeetingId":"1115",                //String	白板所在的会议ID,5到8位数的数字
"nMeetStyle":6,                             //Int	白板所在的会议的类型(0-自由式，1-研讨式，2-会议式，3-课堂式，4-讲座式，5-小班课，6-领导报告式(默认会议式))
"nIsFree":false,                              //Boolean	true为普通白板，false为个人白板
"nPicHigh":9,                               //Int	白板高度限制，按像素大小，约定为80--8192，比如800代表 800px
"nPicWide":90,                               //Int	白板宽度限制，按像素大小，约定为80--8192，比如800代表 800px
"tAuthorityName":["mutel","sv","kickout"],     //数组	设置本次会议白板白板被初始化授权完成的会员，只是激活该权限，但是请注意发言权限是区分性别的，使用的是如下值之一"mute"，"unmute"，"mutew"，"unmutew"，"mutem"，
"tAuthorityId":["2","3","12"]               // 数组	设置本次会议白板白板被初始化授权完成的会员，只是激活该权限，但是请注意发言权限是区分性别的，使用的是如下值之一"2", "3","4","5"
   */
        private string sManagerId;
        /// <summary>
        /// Head count as an int; an absent key leaves 0, outside the 1 to 10000 range given above.
        /// </summary>
        private int nCurPersonNum;
        private string sTypeUrl;
        private string sFileMD5;
        private string sMeetName;
        /// <summary>
        /// Height in pixels, as is the width below; an absent key leaves 0, below the stated 80 to
        /// 8192 bound.
        /// </summary>
        private int nPicHigh;
        private string sMeetingId;
        /// <summary>
        /// Style code as a bare int with no enum; an absent key leaves 0, the first style in the
        /// list above, and the class applies no other default.
        /// </summary>
        private int nMeetStyle;
        /// <summary>
        /// An absent key leaves false, which the sample maps to a personal whiteboard.
        /// </summary>
        private bool nIsFree;
        private int nPicWide;
        /// <summary>
        /// Names and ids arrive as two separate lists; nothing here checks that they match in
        /// length or order, and an absent key leaves either list null rather than empty.
        /// </summary>
        private List<string> tAuthorityName;
        private List<string> tAuthorityId;
        [JsonProperty(PropertyName = "sManagerId")]
        public string SManagerId
        {
            get { return sManagerId; }
            set { sManagerId = value; }
        }
        [JsonProperty(PropertyName = "nCurPersonNum")]
        public int NCurPersonNum
        {
            get { return nCurPersonNum; }
            set { nCurPersonNum = value; }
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
        [JsonProperty(PropertyName = "nMeetStyle")]
        public int NMeetStyle
        {
            get { return nMeetStyle; }
            set { nMeetStyle = value; }
        }
        [JsonProperty(PropertyName = "nIsFree")]
        public bool NIsFree
        {
            get { return nIsFree; }
            set { nIsFree = value; }
        }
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
        [JsonProperty(PropertyName = "tAuthorityName")]
        public List<string> TAuthorityName
        {
            get { return tAuthorityName; }
            set { tAuthorityName = value; }
        }
        /// <summary>
        /// Ids are kept as strings, as in the sample's "2", "3" and "12".
        /// </summary>
        [JsonProperty(PropertyName = "tAuthorityId")]
        public List<string> TAuthorityId
        {
            get { return tAuthorityId; }
            set { tAuthorityId = value; }
        }
    }
}
