/*
 * Backs the raised-hands window, whose DataContext is the shared OfficeAreaAuthorityDC instance;
 * its header sends a put-down-all-hands request through the pipe helper, and its close button and
 * Closed event both go through RaisehandsHelper.Instance.
 */
using DataCache;
using System;
using System.Windows;
using System.Windows.Input;
using View.Pipe;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// RaisehandsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RaisehandsWindow : Window
    {
        public RaisehandsWindow()
        {
            InitializeComponent();
            this.DataContext = OfficeAreaAuthorityDC.Instance;
        }

        #region 头部
        /// <summary>
        /// 一键放下所有人手
        /// </summary>
        private void BtnPutDownAll_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // Only the message type is sent; the window itself changes no hand state.
            PipeHelper.Instance.SendPipeContent(PipeMessageType.SinkPutDownAllHand, "");
        }

        /// <summary>
        /// 最小化
        /// </summary>
        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            RaisehandsHelper.Instance.CloseMainWindow();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is no longer down; the empty catch ignores
            // that.
            try { this.DragMove(); }
            catch { }
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            RaisehandsHelper.Instance.ClearnMainWindow();
        }
    }
}
