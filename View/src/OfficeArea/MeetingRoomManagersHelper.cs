/*
 * Gives one shared NavigateBase helper for the MeetingRoomManagers window, which uses it to close
 * and release itself.
 */
using CustomControl;
using Entity;
using System.Windows;

namespace View.OfficeArea
{
    /// <summary>
    /// 会议室管理员
    /// </summary>
    public class MeetingRoomManagersHelper : NavigateBase<MeetingRoomManagers>
    {
        #region 单例
        private static object _lock = new object();
        private static MeetingRoomManagersHelper instance = null;
        /// <summary>
        /// The instance is created lazily with double-checked locking on _lock, so concurrent first
        /// calls all get the same helper.
        /// </summary>
        public static MeetingRoomManagersHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new MeetingRoomManagersHelper();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion
    }
}
