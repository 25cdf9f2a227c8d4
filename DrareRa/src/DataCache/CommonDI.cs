/*
 * Turns native meeting events into static .NET events. Each ExecuteEvent method reads the event's
 * text through the base class and raises the matching event. Codes 101 and 4039 pass the raw ANSI
 * string, while 116, 117 and 4038 first deserialize ANSI-read JSON into the named type. Because
 * the events are static, subscribers receive them no matter which instance runs them.
 */
using DrareRa.Entity;

namespace DrareRa.DataCache
{
    public class CommonDI : DataInterfaceBase
    {
		public delegate void Handler101(string url);
		public static event Handler101 Event101;
		public void ExecuteEvent101(Meeting3D.twMeeting3DEvent data)
        {
			ExecuteEvent(data,Event101);
        }
		public delegate void Handler116(RECEIVE116 r116);
		public static event Handler116 Event116;
		public void ExecuteEvent116(Meeting3D.twMeeting3DEvent data)
		{
			ExecuteEvent<RECEIVE116>(data, Event116, false);
		}
		/// <summary>
		/// Carries the same RECEIVE116 payload as 116 but raises a separate event, so subscribers
		/// can tell the two codes apart.
		/// </summary>
		public delegate void Handler117(RECEIVE116 r116);
		public static event Handler117 Event117;
		public void ExecuteEvent117(Meeting3D.twMeeting3DEvent data)
		{
			//从终端到Web端，背投同步的消息编码
			ExecuteEvent<RECEIVE116>(data, Event117, false);
		}

		public delegate void Handler4038(RECEIVE4038 r4038);
		public static event Handler4038 Event4038;
		public void ExecuteEvent4038(Meeting3D.twMeeting3DEvent data)
		{
			ExecuteEvent<RECEIVE4038>(data, Event4038, false);
		}

		public delegate void Handler4039(string fileMd5);
		public static event Handler4039 Event4039;
		public void ExecuteEvent4039(Meeting3D.twMeeting3DEvent data)
		{
    		ExecuteEvent(data, Event4039);
		}
	
	}
}
