/*
 * Ring-back tone preview handler of the system setting panel. It reads the sysBackToneListen
 * resource string, closes this panel, and shows a RETURNTONELIST_INFOWithoutPreviewWindow in the
 * settings MDI area with that string. Any exception along the way is shown in an info box with the
 * log helper's error caption.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using View.Other;
using DataCache;
using View.Pipe;
using Entity;
using CustomControl;
using View.Messages;
using CustomEnum;

namespace View.Setting
{
    /// <summary>
    /// SystemSetting.xaml 的交互逻辑
    /// </summary>
    public partial class SystemSetting : UserControl
    {
        /// <summary>
        /// 回铃声试听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CcibRTSMPreview_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The resource is read before the panel closes, so a missing key throws while the
                // panel is still shown.
                string url = System.Windows.Application.Current.Resources["sysBackToneListen"].ToString();
                RETURNTONELIST_INFOWithoutPreviewWindow main = new RETURNTONELIST_INFOWithoutPreviewWindow();
                SettingHelper.Instance.CloseMdi(this);
                SettingHelper.Instance.ShowMdi(main, url);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                string caption = Common.LogHelper.ErrorCancelCaption;
                // The raw exception message is shown to the user with an OK button only.
                InfoBox.Show(message, caption, MessageBoxButton.OK);
            }
        }
    }
}
