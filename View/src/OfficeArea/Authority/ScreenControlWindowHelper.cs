/*
 * A single helper for ScreenControlWindow, built on NavigateBase, is created on first use of
 * Instance and shared by every later caller.
 */
namespace View.OfficeArea.Authority
{
    public class ScreenControlWindowHelper : NavigateBase<ScreenControlWindow>
    {
        private static object _lock = new object();
        private static ScreenControlWindowHelper instance;
        public static ScreenControlWindowHelper Instance
        {
            get
            {
                // The outer check skips the lock once created; the inner one stops two racing
                // threads both constructing.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new ScreenControlWindowHelper();
                        }
                    }
                }
                return instance;
            }
        }

        public ScreenControlWindowHelper()
        {
        }
    }
}
