using System;
using System.Collections.Generic;
using Entity;

namespace DataCache
{
    /// <summary>
    ///     办公室模块事件类
    /// </summary>
    public class OfficeAreaDI : DataInterfaceBase
    {
        #region Property and Variable accessor

        #region 公共事件委托

        /// <summary>
        ///     办公室摄像头工作状态
        /// </summary>
        /// <param name="state">1在工作</param>
        public delegate void Handler4006(String state);

        /// <summary>
        ///     办公室摄像头工作状态
        /// </summary>
        public static event Handler4006 Event4006;

        #endregion

        /// <summary>
        ///     办公室摄像头工作状态
        /// </summary>
        /// <param name="data"></param>
        public void ExecuteEvent4006(String data)
        {
            // The raw string is passed through without decoding; per the parameter note, "1" means
            // working.
            ExecuteEvent(data, Event4006);
        }

        #region 公共事件委托

        /// <summary>
        ///     办公室列表推送
        /// </summary>
        /// <param name="r4007s"></param>
        public delegate void Handler4007(List<RECEIVE4007> r4007s);

        /// <summary>
        ///     办公室列表推送
        /// </summary>
        public static event Handler4007 Event4007;

        #endregion

        /// <summary>
        ///     办公室列表推送
        /// </summary>
        public void ExecuteEvent4007(String data)
        {
            ExecuteEvent<List<RECEIVE4007>>(data, Event4007);
        }

        #region 公共事件委托

        /// <summary>
        ///     会议室列表推送
        /// </summary>
        /// <param name="r4008s"></param>
        public delegate void Handler4008(List<RECEIVE4008> r4008s);

        /// <summary>
        ///     会议室列表推送
        /// </summary>
        public static event Handler4008 Event4008;

        #endregion

        /// <summary>
        ///     会议室列表推送
        /// </summary>
        public void ExecuteEvent4008(String data)
        {
            // Subscribers receive the meeting-room list decoded as RECEIVE4008 items; a null list
            // means the cache clears all rooms.
            ExecuteEvent<List<RECEIVE4008>>(data, Event4008);
        }

        #region 公共事件委托

        /// <summary>
        ///     当前软件位于的区域
        /// </summary>
        public delegate void Handler4010(string areaId);

        /// <summary>
        ///     当前软件位于的区域
        /// </summary>
        public static event Handler4010 Event4010;

        #endregion


        /// <summary>
        ///     当前软件位于的区域
        /// </summary>
        public void ExecuteEvent4010(string data)
        {
            // The area id arrives as the raw string, without JSON decoding.
            ExecuteEvent(data, Event4010);
        }

        #region 公共事件委托

        /// <summary>
        ///     办公室 & 会议室申请进房
        /// </summary>
        /// <param name="r4011"></param>
        public delegate void Handler4011(RECEIVE4011 r4011);

        /// <summary>
        ///     办公室 & 会议室申请进房
        /// </summary>
        public static event Handler4011 Event4011;

        #endregion

        /// <summary>
        ///     办公室 & 会议室申请进房
        /// </summary>
        public void ExecuteEvent4011(String data)
        {
            ExecuteEvent<RECEIVE4011>(data, Event4011);
        }


        #region 公共事件委托

        /// <summary>
        ///     房主处理申请者申请
        /// </summary>
        /// <param name="accessId"></param>
        public delegate void Handler4019(String accessId);

        /// <summary>
        ///     房主处理申请者申请
        /// </summary>
        public static event Handler4019 Event4019;

        #endregion

        /// <summary>
        ///     房主处理申请者申请
        /// </summary>
        public void ExecuteEvent4019(String data)
        {
            // The raw string is passed as the user id that the cache matches against pending
            // requests.
            ExecuteEvent(data, Event4019);
        }

        #region 公共事件委托

        /// <summary>
        ///     返回软件运行的公司名字
        /// </summary>
        /// <param name="r4045"></param>
        public delegate void Handler4045(RECEIVE4045 r4045);

        /// <summary>
        ///     返回软件运行的公司名字
        /// </summary>
        public static event Handler4045 Event4045;

        #endregion

        /// <summary>
        ///     返回软件运行的公司名字
        /// </summary>
        public void ExecuteEvent4045(String data)
        {
            ExecuteEvent<RECEIVE4045>(data, Event4045);
        }

        #region 公共事件委托

        /// <summary>
        ///     组织客户端加载当前用户所在公司下的会议室
        /// </summary>
        /// <param name="r4060"></param>
        public delegate void Handler4060(RECEIVE4060 r4060);

        /// <summary>
        ///     组织客户端加载当前用户所在公司下的会议室
        /// </summary>
        public static event Handler4060 Event4060;

        #endregion

        /// <summary>
        ///     组织客户端加载当前用户所在公司下的会议室
        /// </summary>
        public void ExecuteEvent4060(String data)
        {
            ExecuteEvent<RECEIVE4060>(data, Event4060);
        }

        #region 公共事件委托

        /// <summary>
        ///     更改会议室演示者
        /// </summary>
        /// <param name="meetingRoomId"></param>
        public delegate void Handler4061(String meetingRoomId);

        /// <summary>
        ///     更改会议室演示者
        /// </summary>
        public static event Handler4061 Event4061;

        #endregion

        /// <summary>
        ///     更改会议室演示者
        /// </summary>
        public void ExecuteEvent4061(String data)
        {
            // The meeting-room id is passed through as the raw string.
            ExecuteEvent(data, Event4061);
        }
        #endregion
    }
}
