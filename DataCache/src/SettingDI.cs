/*
 * Exposes static events for messages 4042, 4043, 4091 and 4092. Each instance method passes the
 * raw data string and the matching event to the base ExecuteEvent. The 4042 and 4091 calls name
 * RECEIVE4042 or string[] as the type argument, and the 4043 and 4092 calls name none.
 */
using Entity;

namespace DataCache
{
    public class SettingDI : DataInterfaceBase
    {
        public delegate void Handler4042(RECEIVE4042 ui);

        /// <summary>
        /// Because the event is static, every SettingDI instance raises the same subscribers.
        /// </summary>
        public static event Handler4042 Event4042;
        public void ExecuteEvent4042(string data) => ExecuteEvent<RECEIVE4042>(data, Event4042);

        public delegate void Handler4043(string flag);

        public static event Handler4043 Event4043;
        public void ExecuteEvent4043(string data) => ExecuteEvent(data, Event4043);

        public delegate void Handler4091(string[] names);

        public static event Handler4091 Event4091;
        public void ExecuteEvent4091(string data) => ExecuteEvent<string[]>(data, Event4091);

        public delegate void Handler4092(string name);

        public static event Handler4092 Event4092;
        public void ExecuteEvent4092(string data) => ExecuteEvent(data, Event4092);
    }
}
