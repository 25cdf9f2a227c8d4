/*
 * Hands out one VoiceCallHelper, created on the first read of Instance. The second null check
 * inside the lock stops two threads that both saw null from each building one. Opening and
 * clearing the window come from NavigateBase.
 */
namespace View.VoiceCall
{
    /// <summary>
    /// Holds the single voice-call window (ContactDetail and ContactDetailMDI open it).
    /// </summary>
    public class VoiceCallHelper : NavigateBase<VoiceCallWindow>
    {
        private static VoiceCallHelper instance;
        private static object _lock = new object();

        public static VoiceCallHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new VoiceCallHelper();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
