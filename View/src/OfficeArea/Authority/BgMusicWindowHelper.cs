/*
 * Gives the background music window one shared, lazily created helper whose Win property returns
 * the window held by its NavigateBase base.
 */
using System.Windows;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// 背景音乐窗口
    /// </summary>
    public class BgMusicWindowHelper : NavigateBase<BgMusicWindow>
    {
        private static BgMusicWindowHelper instance;
        private static readonly object _lock = new object();

        public BgMusicWindow Win
        {
            get { return base.mainWindow; }
        }

        /// <summary>
        /// The inner null check under the lock stops a thread that waited on the lock from creating
        /// a second helper.
        /// </summary>
        public static BgMusicWindowHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new BgMusicWindowHelper();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
