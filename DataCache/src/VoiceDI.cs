/*
 * Routes messages 4004 and 4005 to static events through the base ExecuteEvent. ActiveEvent4005
 * raises Event4005 directly with a state string and does nothing when no handler is subscribed.
 */
using Entity;

namespace DataCache
{
    public class VoiceDI : DataInterfaceBase
    {
        public delegate void Handler4004(RECEIVE4004 r4004);

        public static event Handler4004 Event4004;
        public void ExecuteEvent4004(string data) => ExecuteEvent<RECEIVE4004>(data, Event4004);

        public delegate void Handler4005(string state);

        public static event Handler4005 Event4005;
        public void ExecuteEvent4005(string data) => ExecuteEvent(data, Event4005);
        public void ActiveEvent4005(string state) => Event4005?.Invoke(state);


    }
}
