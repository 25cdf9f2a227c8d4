using System.Collections.Generic;
using Entity;

namespace DataCache
{
    /// <summary>
    ///     办公室模块事件类
    /// </summary>
    public class OfficeAreaAuthorityDI : DataInterfaceBase
    {
        #region Property and Variable accessor

        #region 公共事件委托

        /// <summary>
        ///     返回服务器IP
        /// </summary>
        /// <param name="r4101s"></param>
        public delegate void Handler4101(List<RECEIVE4101> r4101s);

        /// <summary>
        ///     返回服务器IP
        /// </summary>
        public static event Handler4101 Event4101;

        #endregion

        /// <summary>
        ///     返回服务器IP
        /// </summary>
        public void ExecuteEvent4101(string data)
        {
            // Subscribers receive the payload deserialized as a list of RECEIVE4101; decoding and
            // invocation are left to the base ExecuteEvent overload.
            ExecuteEvent<List<RECEIVE4101>>(data, Event4101);
        }

        #region 公共事件委托

        /// <summary>
        ///     服务器推送会议室状态变更 ADD
        /// </summary>
        /// <param name="r4108"></param>
        public delegate void Handler4108(RECEIVE4101 r4108);

        /// <summary>
        ///     服务器推送会议室状态变更 ADD
        /// </summary>
        public static event Handler4108 Event4108;

        #endregion

        /// <summary>
        ///     服务器推送会议室状态变更 ADD
        /// </summary>
        public void ExecuteEvent4108(string data)
        {
            // Uses the RECEIVE4101 type for the single-item payload, so a 4108 push must have the
            // same shape as one element of a 4101 list.
            ExecuteEvent<RECEIVE4101>(data, Event4108);
        }

        #region 公共事件委托

        /// <summary>
        ///     IP改变
        /// </summary>
        public delegate void Handler4109();

        /// <summary>
        ///     IP改变
        /// </summary>
        public static event Handler4109 Event4109;

        #endregion

        /// <summary>
        ///     IP改变
        /// </summary>
        public void ExecuteEvent4109(string data)
        {
            // The incoming data string is ignored; subscribers are only notified, with no
            // arguments, that the event occurred.
            ExecuteEvent(Event4109);
        }

        #region 公共事件委托

        /// <summary>
        ///     返回签证会议室列表
        /// </summary>
        /// <param name="r4110s"></param>
        public delegate void Handler4110(List<RECEIVE4110> r4110s);

        /// <summary>
        ///     返回签证会议室列表
        /// </summary>
        public static event Handler4110 Event4110;

        #endregion

        /// <summary>
        ///     返回签证会议室列表
        /// </summary>
        public void ExecuteEvent4110(string data)
        {
            // The payload is decoded as a list of RECEIVE4110 before Event4110 is raised.
            ExecuteEvent<List<RECEIVE4110>>(data, Event4110);
        }

        #region 公共事件委托

        /// <summary>
        ///     返回签证办公室信息
        /// </summary>
        /// <param name="r4111"></param>
        public delegate void Handler4111(RECEIVE4111 r4111);

        /// <summary>
        ///     返回签证办公室信息
        /// </summary>
        public static event Handler4111 Event4111;

        #endregion

        /// <summary>
        ///     返回签证办公室信息
        /// </summary>
        public void ExecuteEvent4111(string data)
        {
            ExecuteEvent<RECEIVE4111>(data, Event4111);
        }

        #region 公共事件委托

        /// <summary>
        ///     办公室播放模式回调
        /// </summary>
        /// <param name="musicPlayMode"></param>
        public delegate void Handler4112(string musicPlayMode);

        /// <summary>
        ///     办公室播放模式回调
        /// </summary>
        public static event Handler4112 Event4112;

        #endregion

        /// <summary>
        ///     办公室播放模式回调
        /// </summary>
        public void ExecuteEvent4112(string data)
        {
            // The string overload hands the raw data to subscribers as it is, without JSON
            // decoding.
            ExecuteEvent(data, Event4112);
        }

        #region 公共事件委托

        /// <summary>
        ///     推送会议室横竖屏
        /// </summary>
        /// <param name="r4115"></param>
        public delegate void Handler4115(RECEIVE4115 r4115);

        /// <summary>
        ///     推送会议室横竖屏
        /// </summary>
        public static event Handler4115 Event4115;

        #endregion

        /// <summary>
        ///     推送会议室横竖屏
        /// </summary>
        public void ExecuteEvent4115(string data)
        {
            ExecuteEvent<RECEIVE4115>(data, Event4115);
        }

        #region 公共事件委托

        /// <summary>
        ///     会议室退出会议，接着提交时长
        /// </summary>
        /// <param name="r4105"></param>
        public delegate void Handler4105(RECEIVE4105 r4105);

        /// <summary>
        ///     会议室退出会议，接着提交时长
        /// </summary>
        public static event Handler4105 Event4105;

        #endregion
        /// <summary>
        ///     会议室退出会议，接着提交时长
        /// </summary>
        public void ExecuteEvent4105(string data)
        {
            ExecuteEvent<RECEIVE4105>(data, Event4105);
        }

        #region 公共事件委托

        /// <summary>
        ///     获取本地IP
        /// </summary>
        public delegate void Handler4106();

        /// <summary>
        ///     获取本地IP
        /// </summary>
        public static event Handler4106 Event4106;

        #endregion

        /// <summary>
        ///     获取本地IP
        /// </summary>
        public void ExecuteEvent4106()
        {
            // Takes no payload at all, unlike the other Execute methods, so callers raise it
            // directly rather than from a server message.
            ExecuteEvent(Event4106);
        }

        #region 公共事件委托

        /// <summary>
        ///     项目属性
        /// </summary>
        /// <param name="r4107s"></param>
        public delegate void Handler4107(List<RECEIVE4107> r4107s);

        /// <summary>
        ///     项目属性
        /// </summary>
        public static event Handler4107 Event4107;

        #endregion

        /// <summary>
        ///     项目属性
        /// </summary>
        public void ExecuteEvent4107(string data)
        {
            // Subscribers receive the 4107 push decoded as a list of RECEIVE4107.
            ExecuteEvent<List<RECEIVE4107>>(data, Event4107);
        }

        #region 公共事件委托

        /// <summary>
        ///     查询属性
        /// </summary>
        /// <param name="r4113"></param>
        public delegate void Handler4113(RECEIVE4113 r4113);

        /// <summary>
        ///     查询属性
        /// </summary>
        public static event Handler4113 Event4113;

        #endregion

        /// <summary>
        ///     查询属性
        /// </summary>
        public void ExecuteEvent4113(string data)
        {
            ExecuteEvent<RECEIVE4113>(data, Event4113);
        }


        #region 公共事件委托

        /// <summary>
        ///     确认申请进房信息
        /// </summary>
        /// <param name="r4103s"></param>
        public delegate void Handler4103(List<RECEIVE4103> r4103s);

        /// <summary>
        ///     确认申请进房信息
        /// </summary>
        public static event Handler4103 Event4103;

        #endregion

        /// <summary>
        ///     确认申请进房信息
        /// </summary>
        public void ExecuteEvent4103(string data)
        {
            // The 4103 payload is a list, so one push can carry several room-entry requests.
            ExecuteEvent<List<RECEIVE4103>>(data, Event4103);
        }

        #region 公共事件委托

        /// <summary>
        ///     房主确认申请进房
        /// </summary>
        /// <param name="r4104"></param>
        public delegate void Handler4104(RECEIVE4104 r4104);

        /// <summary>
        ///     房主确认申请进房
        /// </summary>
        public static event Handler4104 Event4104;

        #endregion

        /// <summary>
        ///     房主确认申请进房
        /// </summary>
        public void ExecuteEvent4104(string data)
        {
            ExecuteEvent<RECEIVE4104>(data, Event4104);
        }

        #region 公共事件委托

        /// <summary>
        ///     返回软件是否是离线
        /// </summary>
        /// <param name="r4120"></param>
        public delegate void Handler4120(RECEIVE4120 r4120);

        /// <summary>
        ///     返回软件是否是离线
        /// </summary>
        public static event Handler4120 Event4120;

        #endregion

        /// <summary>
        ///     返回软件是否是离线
        /// </summary>
        public void ExecuteEvent4120(string data)
        {
            ExecuteEvent<RECEIVE4120>(data, Event4120);
        }

        #region 公共事件委托

        /// <summary>
        ///     一键设置办公室权限
        /// </summary>
        /// <param name="ids"></param>
        public delegate void Handler4121(List<string> ids);

        /// <summary>
        ///     一键设置办公室权限
        /// </summary>
        public static event Handler4121 Event4121;

        #endregion

        /// <summary>
        ///     一键设置办公室权限
        /// </summary>
        public void ExecuteEvent4121(string data)
        {
            // The payload is decoded as a plain list of id strings.
            ExecuteEvent<List<string>>(data, Event4121);
        }

        #endregion
    }
}
