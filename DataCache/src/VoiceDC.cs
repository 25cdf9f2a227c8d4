/*
 * Holds the voice item currently being read in a singleton that is created on first use. It uses
 * double-checked locking on a private lock object. Clearn drops the instance, so the next Instance
 * access builds a new one whose Voicing has its default value.
 */
using Entity;

namespace DataCache
{
    public class VoiceDC : DataCacheBase
    {
        private static object _lock = new object();

        private static VoiceDC instance;

        public static VoiceDC Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new VoiceDC();
                        }
                    }
                }
                return instance;
            }
        }

        public static void Clearn()
        {
            instance = null;
        }

        //是否正在读语言
        private VoiceInfo voicing;
        public VoiceInfo Voicing
        {
            get { return voicing; }
            set
            {
                voicing = value;
            }
        }

    }
}
