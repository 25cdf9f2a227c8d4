/*
 * Turns chat messages that arrive as strings into events. Each ExecuteEventNNNN hands its data and
 * its static event to DataInterfaceBase, which deserializes the data into the matching RECEIVE
 * type with Json.NET and invokes the subscribers. The events are static while the raise methods
 * are instance methods, so subscribers attached once hear messages raised through any ChatDI
 * object. Code 4028 is the one event here that receives its data as the raw string.
 */
using Entity;

namespace DataCache
{
    /// <summary>
    /// Chat pipe messages: each payload is parsed into its RECEIVE class and raised.
    /// </summary>
    public class ChatDI : DataInterfaceBase
    {
        //单聊消息
        public delegate void Handler4016(RECEIVE4016 r4016);
        /// <summary>
        /// As a static event, it keeps each subscriber attached, and referenced, until the
        /// subscriber removes itself with -=.
        /// </summary>
        public static event Handler4016 Event4016;
        /// <summary>
        /// The data is deserialized even when there is no subscriber, so a payload that is not
        /// valid JSON for RECEIVE4016 throws out of this call whether or not anything listens.
        /// </summary>
        public void ExecuteEvent4016(string data) => ExecuteEvent<RECEIVE4016>(data, Event4016);

        //全员消息
        public delegate void Handler4027(RECEIVE4027 r4027);
        public static event Handler4027 Event4027;
        public void ExecuteEvent4027(string data) => ExecuteEvent<RECEIVE4027>(data, Event4027);

        public delegate void Handler4028(string data);
        public static event Handler4028 Event4028;
        /// <summary>
        /// No parsing happens here: the string goes to subscribers exactly as received, so each
        /// handler does its own reading.
        /// </summary>
        public void ExecuteEvent4028(string data) => ExecuteEvent(data, Event4028);

        //文件上传结果
        public delegate void Handler4034(RECEIVE4034 r4034);
        public static event Handler4034 Event4034;
        /// <summary>
        /// Subscribers run in the order they were attached. One that throws stops the rest, and
        /// DataInterfaceBase logs the exception as wrapped by DynamicInvoke.
        /// </summary>
        public void ExecuteEvent4034(string data) => ExecuteEvent<RECEIVE4034>(data, Event4034);

        public delegate void Handler4035(RECEIVE4035 r4035);
        public static event Handler4035 Event4035;
        public void ExecuteEvent4035(string data) => ExecuteEvent<RECEIVE4035>(data, Event4035);

        public delegate void Handler4036(RECEIVE4036 r4036);
        public static event Handler4036 Event4036;
        public void ExecuteEvent4036(string data) => ExecuteEvent<RECEIVE4036>(data, Event4036);

        public delegate void Handler4037(RECEIVE4037 r4037);
        public static event Handler4037 Event4037;
        public void ExecuteEvent4037(string data) => ExecuteEvent<RECEIVE4037>(data, Event4037);

        //群组创建
        public delegate void Handler4080(RECEIVE4080 r4080);
        public static event Handler4080 Event4080;
        /// <summary>
        /// The same rule holds for every typed code below: the delegate's single parameter type
        /// must match T, or DynamicInvoke throws an ArgumentException that is logged.
        /// </summary>
        public void ExecuteEvent4080(string data) => ExecuteEvent<RECEIVE4080>(data, Event4080);

        public delegate void Handler4081(RECEIVE4081 r4081);
        public static event Handler4081 Event4081;
        public void ExecuteEvent4081(string data) => ExecuteEvent<RECEIVE4081>(data, Event4081);

        public delegate void Handler4082(RECEIVE4082 r4082);
        public static event Handler4082 Event4082;
        public void ExecuteEvent4082(string data) => ExecuteEvent<RECEIVE4082>(data, Event4082);

        public delegate void Handler4083(RECEIVE4083 r4083);
        public static event Handler4083 Event4083;
        public void ExecuteEvent4083(string data) => ExecuteEvent<RECEIVE4083>(data, Event4083);

        public delegate void Handler4084(RECEIVE4084 r4084);
        public static event Handler4084 Event4084;
        public void ExecuteEvent4084(string data) => ExecuteEvent<RECEIVE4084>(data, Event4084);

        public delegate void Handler4085(RECEIVE4085 r4085);
        public static event Handler4085 Event4085;
        public void ExecuteEvent4085(string data) => ExecuteEvent<RECEIVE4085>(data, Event4085);

        public delegate void Handler4086(RECEIVE4086 r4086);
        public static event Handler4086 Event4086;
        public void ExecuteEvent4086(string data) => ExecuteEvent<RECEIVE4086>(data, Event4086);

        public delegate void Handler4087(RECEIVE4087 r4087);
        public static event Handler4087 Event4087;
        public void ExecuteEvent4087(string data) => ExecuteEvent<RECEIVE4087>(data, Event4087);

        public delegate void Handler4088(RECEIVE4088 r4088);
        public static event Handler4088 Event4088;
        public void ExecuteEvent4088(string data) => ExecuteEvent<RECEIVE4088>(data, Event4088);

        public delegate void Handler4089(RECEIVE4089 r4089);
        public static event Handler4089 Event4089;
        public void ExecuteEvent4089(string data) => ExecuteEvent<RECEIVE4089>(data, Event4089);

        public delegate void Handler4090(RECEIVE4090 r4090);
        public static event Handler4090 Event4090;
        public void ExecuteEvent4090(string data) => ExecuteEvent<RECEIVE4090>(data, Event4090);

        public delegate void Handler4119(RECEIVE4119 r4119);
        public static event Handler4119 Event4119;
        /// <summary>
        /// Adding a code takes the same three members: a delegate whose parameter is the RECEIVE
        /// type, its static event, and a raise method that passes both to ExecuteEvent&lt;T&gt;.
        /// </summary>
        public void ExecuteEvent4119(string data) => ExecuteEvent<RECEIVE4119>(data, Event4119);
    }
}
