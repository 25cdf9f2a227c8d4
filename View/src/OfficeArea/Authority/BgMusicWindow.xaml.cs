/*
 * Shows a draggable, minimizable background music window bound to the shared
 * OfficeAreaAuthorityDC; closing goes through BgMusicWindowHelper, and the Closed event has the
 * helper clear its window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CustomControl;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// BgMusicWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BgMusicWindow : Window
    {
        public BgMusicWindow()
        {
            InitializeComponent();
            this.DataContext = DataCache.OfficeAreaAuthorityDC.Instance;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws once the button is released, and that exception is ignored.
                DragMove();
            }
            catch
            { }
        }

        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            BgMusicWindowHelper.Instance.CloseMainWindow();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The helper is told to clear its window only after the window has actually closed.
            BgMusicWindowHelper.Instance.ClearnMainWindow();
        }
    }
}
