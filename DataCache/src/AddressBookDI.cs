/*
 * Routes address-book messages, each tied to a numeric code, to static events that callers
 * subscribe to on the class itself. Each ExecuteEventNNNN method takes the message body as a
 * string and hands it, with the matching event, to the inherited ExecuteEvent. The generic form is
 * given the payload type that event's handler expects, while codes 3997, 4024 and 4026 use the
 * non-generic form because their handlers take a plain string. Because the events are static,
 * every instance dispatches to the same subscriber list.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace DataCache
{
    /// <summary>
    /// Holds no state of its own; all dispatch goes through the static events below and the
    /// ExecuteEvent overloads inherited from DataInterfaceBase.
    /// </summary>
    public class AddressBookDI : DataInterfaceBase
    {
        /// <summary>
        /// A handler attached to any of these static events stays referenced by the class until it
        /// is removed with -=, so short-lived subscribers must unsubscribe.
        /// </summary>
        public delegate void Handler3997(string serverContactsVersion);
        /// <summary>
        /// Version update
        /// 版本更新
        /// </summary>
        public static event Handler3997 Event3997;

        public delegate void Handler4013(List<RECEIVE4013> r4013s);
        /// <summary>
        /// Pulling employee list
        /// 员工列表拉取
        /// </summary>
        public static event Handler4013 Event4013;

        public delegate void Handler4014(List<RECEIVE4014> r4014s);
        /// <summary>
        /// Pulling the department list
        /// 部门列表拉取
        /// </summary>
        public static event Handler4014 Event4014;

        public delegate void Handler4015(RECEIVE4015 r4015);
        /// <summary>
        /// Pull group list
        /// 群组列表拉取
        /// </summary>
        public static event Handler4015 Event4015;

        public delegate void Handler4017(RECEIVE4017 r4017);
        /// <summary>
        /// Analyze personal data
        /// 解析个人资料
        /// </summary>
        public static event Handler4017 Event4017;

        public delegate void Handler4020(RECEIVE4020 r4020);
        /// <summary>
        /// Add employees
        /// 增加员工
        /// </summary>
        public static event Handler4020 Event4020;

        public delegate void Handler4021(RECEIVE4021 r4021);
        /// <summary>
        /// Change staff data
        /// 修改员工资料
        /// </summary>
        public static event Handler4021 Event4021;

        public delegate void Handler4022(RECEIVE4022 r4022);
        /// <summary>
        /// Modify the department
        /// 修改部门
        /// </summary>
        public static event Handler4022 Event4022;

        public delegate void Handler4023(RECEIVE4023 r4023);
        /// <summary>
        /// Employee move department
        /// 员工移动部门
        /// </summary>
        public static event Handler4023 Event4023;

        public delegate void Handler4024(string departmentId);
        /// <summary>
        /// Delete department
        /// 删除部门
        /// </summary>
        public static event Handler4024 Event4024;

        public delegate void Handler4025(RECEIVE4025 r4025);
        /// <summary>
        /// 新增部门结束
        /// </summary>
        public static event Handler4025 Event4025;

        public delegate void Handler4026(string userId);
        /// <summary>
        /// 删除用户
        /// </summary>
        public static event Handler4026 Event4026;

        /// <summary>
        /// Carries a list of RECEIVE4020 records, where Event4020 carries a single one.
        /// </summary>
        public delegate void Handler4066(List<RECEIVE4020> r4020s);
        public static event Handler4066 Event4066;

        public void ExecuteEvent4013(string data)
        {
            // The type argument must equal the handler's parameter type; here it is a list, as
            // with 4014 and 4066, while the other generic calls use a single record.
            ExecuteEvent<List<RECEIVE4013>>(data, Event4013);
        }

        public void ExecuteEvent4014(string data)
        {
            ExecuteEvent<List<RECEIVE4014>>(data, Event4014);
        }

        public void ExecuteEvent4015(string data)
        {
            ExecuteEvent<RECEIVE4015>(data, Event4015);
        }

        public void ExecuteEvent4017(string data)
        {
            ExecuteEvent<RECEIVE4017>(data, Event4017);
        }

        public void ExecuteEvent4020(string data)
        {
            ExecuteEvent<RECEIVE4020>(data, Event4020);
        }

        public void ExecuteEvent4021(string data)
        {
            ExecuteEvent<RECEIVE4021>(data, Event4021);
        }

        public void ExecuteEvent4022(string data)
        {
            ExecuteEvent<RECEIVE4022>(data, Event4022);
        }

        public void ExecuteEvent4023(string data)
        {
            ExecuteEvent<RECEIVE4023>(data, Event4023);
        }

        public void ExecuteEvent4024(string data)
        {
            // No type argument, because Handler4024 takes the department id as a string rather
            // than a payload class.
            ExecuteEvent(data, Event4024);
        }

        public void ExecuteEvent4025(string data)
        {
            ExecuteEvent<RECEIVE4025>(data, Event4025);
        }

        public void ExecuteEvent4026(string data)
        {
            ExecuteEvent(data, Event4026);
        }

        public void ExecuteEvent3997(string data)
        {
            // Handler3997 takes the server contacts version as a plain string, so this uses the
            // non-generic overload like 4024 and 4026.
            ExecuteEvent(data, Event3997);
        }

        public void ExecuteEvent4066(string data)
        {
            // Uses List<RECEIVE4020> rather than RECEIVE4020, because Handler4066 expects the
            // list.
            ExecuteEvent<List<RECEIVE4020>>(data, Event4066);
        }
    }
}
