/*
 * Holds the single, lazily created helper for MicrophoneWindow, which reaches it through Instance
 * both from its close button and from its Closed event.
 */
using System.Windows;

namespace View.OfficeArea.Authority
{
    //主持人-打开麦克风人员列表
    public class MicrophoneHelper : NavigateBase<MicrophoneWindow>
    {
        private static MicrophoneHelper instance;
        private static readonly object _lock = new object();

        /// <summary>
        /// Checked again under the lock so threads racing on first access end up with the same
        /// helper.
        /// </summary>
        public static MicrophoneHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new MicrophoneHelper();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
