using System.Windows;

namespace View.OfficeArea.Authority
{
    //主持人-举手列表
    public class RaisehandsHelper : NavigateBase<RaisehandsWindow>
    {
        /// <summary>
        /// Lazily created once; the lock with a second null check stops two threads each creating a
        /// helper.
        /// </summary>
        private static RaisehandsHelper instance;
        private static readonly object _lock = new object();

        public static RaisehandsHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new RaisehandsHelper();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
