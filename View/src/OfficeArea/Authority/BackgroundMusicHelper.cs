/*
 * Gives the process one shared BackgroundMusicHelper, created lazily with double-checked locking;
 * all window handling comes from NavigateBase for BackgroundMusicWindow.
 */
using System.Windows;

namespace View.OfficeArea.Authority
{
    public class BackgroundMusicHelper : NavigateBase<BackgroundMusicWindow>
    {
        private static object _lock = new object();

        private static BackgroundMusicHelper instance;
        public static BackgroundMusicHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        // The second null test inside the lock stops two threads that both saw
                        // null from each building an instance.
                        if (instance == null)
                        {
                            instance = new BackgroundMusicHelper();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
