/*
 * Gathers the client-wide message codes into static events, with one delegate, event and raise
 * method per code. Raise methods with no data call the parameterless ExecuteEvent. Those that take
 * data either pass the string straight through or deserialize it into the code's RECEIVE class
 * first. CommonDC subscribes to 4040 and 4041 to clear its caches.
 */
using Entity;

namespace DataCache
{
    /// <summary>
    /// Pipe messages of the whole client (login, close, cache clearing, ...). Payloads that have
    /// a RECEIVE class are parsed into it, the others are passed on as sent.
    /// </summary>
    public class CommonDI : DataInterfaceBase
    {
        //登录成功
        public delegate void Handler1();
        public static event Handler1 Event1;
        /// <summary>
        /// DynamicInvoke runs with no arguments, so the delegate must take none, which Handler1
        /// ensures.
        /// </summary>
        public void ExecuteEvent1() => ExecuteEvent(Event1);

        //关闭
        public delegate void Handler9();
        public static event Handler9 Event9;
        public void ExecuteEvent9() => ExecuteEvent(Event9);

        public delegate void Handler20();
        public static event Handler20 Event20;
        public void ExecuteEvent20() => ExecuteEvent(Event20);

        public delegate void Handler110(string data);
        public static event Handler110 Event110;
        /// <summary>
        /// String codes are not parsed, so even malformed text reaches subscribers; ExecuteEvent
        /// only logs what a handler throws.
        /// </summary>
        public void ExecuteEvent110(string data) => ExecuteEvent(data, Event110);

        public delegate void Handler300(string data);
        public static event Handler300 Event300;
        public void ExecuteEvent300(string data) => ExecuteEvent(data, Event300);

        public delegate void Handler301(string data);
        public static event Handler301 Event301;
        public void ExecuteEvent301(string data) => ExecuteEvent(data, Event301);

        public delegate void Handler302();
        public static event Handler302 Event302;
        public void ExecuteEvent302() => ExecuteEvent(Event302);

        public delegate void Handler303();
        public static event Handler303 Event303;
        public void ExecuteEvent303() => ExecuteEvent(Event303);

        public delegate void Handler304(string data);
        public static event Handler304 Event304;
        public void ExecuteEvent304(string data) => ExecuteEvent(data, Event304);

        public delegate void Handler305();
        public static event Handler305 Event305;
        public void ExecuteEvent305() => ExecuteEvent(Event305);

        public delegate void Handler4000();
        public static event Handler4000 Event4000;
        public void ExecuteEvent4000() => ExecuteEvent(Event4000);

        public delegate void Handler4003();
        public static event Handler4003 Event4003;
        public void ExecuteEvent4003() => ExecuteEvent(Event4003);

        public delegate void Handler4009(RECEIVE4009 r4009);
        public static event Handler4009 Event4009;
        /// <summary>
        /// RECEIVE4009 is built even when Event4009 has no subscriber, so the parsing cost and any
        /// parse error occur regardless.
        /// </summary>
        public void ExecuteEvent4009(string data) => ExecuteEvent<RECEIVE4009>(data, Event4009);

        public delegate void Handler4012();
        public static event Handler4012 Event4012;
        public void ExecuteEvent4012() => ExecuteEvent(Event4012);

        public delegate void Handler4018(RECEIVE4018 r4018);
        public static event Handler4018 Event4018;
        public void ExecuteEvent4018(string data) => ExecuteEvent<RECEIVE4018>(data, Event4018);

        public delegate void Handler4030();
        public static event Handler4030 Event4030;
        public void ExecuteEvent4030() => ExecuteEvent(Event4030);

        public delegate void Handler4031(string data);
        public static event Handler4031 Event4031;
        public void ExecuteEvent4031(string data) => ExecuteEvent(data, Event4031);

        public delegate void Handler4032(string data);
        public static event Handler4032 Event4032;
        public void ExecuteEvent4032(string data) => ExecuteEvent(data, Event4032);

        public delegate void Handler4033(string data);
        public static event Handler4033 Event4033;
        public void ExecuteEvent4033(string data) => ExecuteEvent(data, Event4033);

        //清除文件缓存
        public delegate void Handler4040();
        public static event Handler4040 Event4040;
        /// <summary>
        /// CommonDC handles this by deleting the upload and download file caches; an error from a
        /// file delete is caught and logged by ExecuteEvent.
        /// </summary>
        public void ExecuteEvent4040() => ExecuteEvent(Event4040);

        //清除全部缓存
        public delegate void Handler4041();
        public static event Handler4041 Event4041;
        /// <summary>
        /// CommonDC's handler reruns the 4040 deletion and then empties the temporary and update
        /// folders. Raising 4041 does not raise Event4040 itself, so other 4040 subscribers are not
        /// told.
        /// </summary>
        public void ExecuteEvent4041() => ExecuteEvent(Event4041);

        //语言
        public delegate void Handler4093(string data);
        public static event Handler4093 Event4093;
        /// <summary>
        /// The data is handed over unparsed; its meaning is left to the subscribers.
        /// </summary>
        public void ExecuteEvent4093(string data) => ExecuteEvent(data, Event4093);

        public delegate void Handler4100(RECEIVE4100 r4100);
        public static event Handler4100 Event4100;
        /// <summary>
        /// Handlers of every event run on the thread that calls the raise method; nothing here
        /// moves the call to another thread.
        /// </summary>
        public void ExecuteEvent4100(string data) => ExecuteEvent<RECEIVE4100>(data, Event4100);

        public delegate void Handler4102();
        public static event Handler4102 Event4102;
        public void ExecuteEvent4102() => ExecuteEvent(Event4102);

        public delegate void Handler4116(string data);
        public static event Handler4116 Event4116;
        /// <summary>
        /// With no subscribers, Event4116 is null and the call does nothing, because ExecuteEvent
        /// uses d?.DynamicInvoke.
        /// </summary>
        public void ExecuteEvent4116(string data) => ExecuteEvent(data, Event4116);
    }
}
