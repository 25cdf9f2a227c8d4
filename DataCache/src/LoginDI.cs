/*
 * Exposes login-stage messages as static events, using the same three dispatch shapes as the other
 * DataInterfaceBase classes: no data, a raw string, or a RECEIVE3999 parsed from JSON.
 */
using Entity;

namespace DataCache
{
    /// <summary>
    /// Login pipe messages: update offer (3999), 4001, logout (4002), 4118.
    /// </summary>
    public class LoginDI : DataInterfaceBase
    {
        //版本更新
        public delegate void Handler3999(RECEIVE3999 r3999);
        public static event Handler3999 Event3999;
        /// <summary>
        /// Only 3999 is parsed; 4001 and 4118 hand their strings over untouched.
        /// </summary>
        public void ExecuteEvent3999(string data) => ExecuteEvent<RECEIVE3999>(data, Event3999);

        public delegate void Handler4001(string data);
        public static event Handler4001 Event4001;
        public void ExecuteEvent4001(string data) => ExecuteEvent(data, Event4001);

        //注销
        public delegate void Handler4002();
        public static event Handler4002 Event4002;
        public void ExecuteEvent4002() => ExecuteEvent(Event4002);

        public delegate void Handler4118(string data);
        public static event Handler4118 Event4118;
        public void ExecuteEvent4118(string data) => ExecuteEvent(data, Event4118);
    }
}
