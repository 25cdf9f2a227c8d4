/*
 * Code-behind for a draggable window whose DataContext is the shared OfficeAreaDC ApplyEnterings
 * collection, so its content follows that collection. On load it docks near the top-right of the
 * work area and adds its native handle to WindowCache.LoadedWindowHandlers, removing it on unload.
 * After loading, width changes shift Left so the right edge stays put. Closing the window has
 * ApplyEnterContainerHelper clear its reference.
 */
using DataCache;
using Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using DataBase;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Interop;

namespace View.OfficeArea
{
    /// <summary>
    /// ApplyEnterContainerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ApplyEnterContainerWindow : Window
    {
        private IntPtr myHandler;
        public ApplyEnterContainerWindow()
        {
            InitializeComponent();
            this.DataContext = OfficeAreaDC.Instance.ApplyEnterings;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Top = 10;
            this.Left = SystemParameters.WorkArea.Width - this.Width - 10;
            myHandler = new WindowInteropHelper(this).Handle;
            WindowCache.LoadedWindowHandlers.Add(myHandler);
            // SizeChanged events that arrive before this flag is set are ignored, so only resizes
            // after the initial placement move the window.
            loaded = true;
        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            WindowCache.LoadedWindowHandlers.Remove(myHandler);
        }
        #region 窗口拖动
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch { }
        }
        #endregion
        private bool loaded;
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (loaded)
            {
                // Both branches come to Left + (previous - new). For example, a width shrinking
                // from 400 to 300 moves Left right by 100, and growing from 300 to 400 moves it
                // left by 100.
                if (e.PreviousSize.Width > e.NewSize.Width)
                {
                    this.Left = this.Left + (e.PreviousSize.Width - e.NewSize.Width);
                }
                else
                {
                    this.Left = this.Left - (e.NewSize.Width - e.PreviousSize.Width);
                }

            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ApplyEnterContainerHelper.Instance.ClearnMainWindow();
        }
    }
}
