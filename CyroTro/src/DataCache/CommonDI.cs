/*
 * Exposes static events that subscribers attach to, plus instance methods that turn an incoming
 * twMeeting3DEvent into a call on one of those events through the base class. The plain-string
 * events get the ANSI text unchanged. The 116, 117 and 4038 handlers first deserialize ANSI JSON
 * into typed objects.
 */
using CyroTro.Entity;
using Meeting3D;
using Newtonsoft.Json;
using CyroTro.Helper;

namespace CyroTro.DataCache
{
    public class CommonDI : DataInterfaceBase
    {
        /// <summary>
        /// Starts at -1. Nothing shown here assigns it, including ExecuteEventClientAuthority.
        /// </summary>
        public static int ClientAuthority { get; set; } = -1;

        public delegate void HandlerClientAuthority(int n);
        public static event HandlerClientAuthority EventClientAuthority;

        public delegate void Handler101(string url);
        public static event Handler101 Event101;
        public void ExecuteEvent101(twMeeting3DEvent data)
        {
            base.ExecuteEvent(data, Event101);
        }

        public delegate void Handler116(RECEIVE116 r116);
        public static event Handler116 Event116;
        public void ExecuteEvent116(twMeeting3DEvent data)
        {
            base.ExecuteEvent<RECEIVE116>(data, Event116,false);
        }

        public delegate void Handler117(RECEIVE116 r116);
        public static event Handler117 Event117;
        public void ExecuteEvent117(twMeeting3DEvent data)
        {
            // Reuses the RECEIVE116 payload type, so 116 and 117 subscribers get the same shape of
            // object.
            base.ExecuteEvent<RECEIVE116>(data, Event117, false);
        }

        public delegate void Handler4038(RECEIVE4038 r4038);
        public static event Handler4038 Event4038;
        public void ExecuteEvent4038(twMeeting3DEvent data)
        {
            base.ExecuteEvent<RECEIVE4038>(data, Event4038, false);
        }

        public delegate void Handler4039(string fileMd5);
        public static event Handler4039 Event4039;
        public void ExecuteEvent4039(twMeeting3DEvent data)
        {
            base.ExecuteEvent(data, Event4039);
        }

        public delegate void Handler4093(string language);
        public static event Handler4093 Event4093;
        public void ExecuteEvent4093(twMeeting3DEvent data)
        {
            base.ExecuteEvent(data, Event4093);
        }

        /// <summary>
        /// Invokes the event directly rather than through the base class, so an exception from a
        /// handler reaches the caller without being logged.
        /// </summary>
        public static void ExecuteEventClientAuthority(int n)
        {
            if (EventClientAuthority != null) { EventClientAuthority(n); }
        }
    }
   
}
