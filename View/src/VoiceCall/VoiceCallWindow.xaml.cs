/*
 * Shows one voice call bound to VoiceDC.Instance.Voicing and tracks it through the static VoiceDI
 * events. The constructor subscribes to events 4004 and 4005, and each handler passes its result
 * to ShowResult on the UI thread. Closing the window unsubscribes, clears Voicing and releases the
 * helper's window.
 */
using System;
using System.Windows;
using DataCache;
using Entity;

namespace View.VoiceCall
{
    /// <summary>
    /// The call in VoiceDC.Voicing: 4004 tells that the other side answered, 4005 carries a
    /// VoiceResult value; every result but 通话成功 ends the call and closes the window.
    /// </summary>
    public partial class VoiceCallWindow : Window
    {
        public VoiceCallWindow()
        {
            InitializeComponent();
            DataContext = VoiceDC.Instance.Voicing;
            VoiceDI.Event4004 += VoiceDI_Event4004;
            VoiceDI.Event4005 += VoiceDI_Event4005;
        }

        private void VoiceDI_Event4004(RECEIVE4004 r4004)
        {
            Dispatcher.Invoke(new Action(() => ShowResult(VoiceResult.通话成功)));
        }

        private void VoiceDI_Event4005(string state)
        {
            // The event carries the VoiceResult number as text, so Convert.ToInt32 throws on
            // non-numeric text. Hanging up raises 4005 with 通话结束, which reaches this same path and
            // closes the window.
            Dispatcher.Invoke(new Action(() => ShowResult((VoiceResult)Convert.ToInt32(state))));
        }

        private void ShowResult(VoiceResult result)
        {
            VoiceDC.Instance.Voicing.Result = result;
            txtState.Text = result.ToString();
            if (result != VoiceResult.通话成功)
            {
                Close();
            }
        }

        private void BtnHangUp_CCButtonClick(object sender, RoutedEventArgs e)
        {
            new VoiceDI().ActiveEvent4005(((int)VoiceResult.通话结束).ToString());
        }

        /// <summary>
        /// The events are static, so the handlers must be removed here or the closed window would
        /// go on receiving results.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            VoiceDI.Event4004 -= VoiceDI_Event4004;
            VoiceDI.Event4005 -= VoiceDI_Event4005;
            VoiceDC.Instance.Voicing = null;
            VoiceCallHelper.Instance.ClearnMainWindow();
        }
    }
}
