/*
 * Main settings window. The constructor registers gridMdi as the helper's MDI host and binds the
 * container, basic info and system setting panels to SettingDC and the login user. Each of the
 * four menu handlers checks its own button, unchecks the other three, and sets
 * SettingDC.Instance.SelectMenu to 0, 1, 2 or 3 for basic info, system, about or clear cache. When
 * the window unloads, the current settings are saved through SystemConfiguration. After it closes,
 * the helper's ClearnMainWindow is called.
 */
namespace View.Setting
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using View.Pipe;
    using DataBase;
    using DataCache;
    using Common;

    /// <summary>
    /// SettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingWindow : Window
    {
        /// <summary>
        /// 设置主窗口
        /// </summary>
        public SettingWindow()
        {
            InitializeComponent();
            // This must follow InitializeComponent so that gridMdi exists when it is handed to the
            // helper.
            SettingHelper.Instance.SetMdiGrid(gridMdi);
            this.gridContainer.DataContext = SettingDC.Instance;
            this.basicInfo.DataContext = AddressBookDC.Instance.LoginUser;
            this.systemSetting.DataContext = SettingDC.Instance.Setting;
        }

        /// <summary>
        /// 窗体打开后设置默认值
        /// </summary>
        public void SetFirst()
        {
            //设置选中的菜单项
            CcibBasic_CCImageButtonClick(null, null);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Checks the basic menu button on load without touching SelectMenu.
            this.ccibBasic.IsCheckedThis = true;
        }

        /// <summary>
        /// 基本信息菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CcibBasic_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.ccibBasic.IsCheckedThis = true;
            this.ccibSystem.IsCheckedThis = false;
            this.ccibAbout.IsCheckedThis = false;
            this.ccibClearnCache.IsCheckedThis = false;
            // Index 0 is basic info; the system, about and clear cache handlers use 1, 2 and 3.
            SettingDC.Instance.SelectMenu = 0;
        }

        /// <summary>
        /// 系统设置菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CcibSystem_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.ccibBasic.IsCheckedThis = false;
            this.ccibSystem.IsCheckedThis = true;
            this.ccibAbout.IsCheckedThis = false;
            this.ccibClearnCache.IsCheckedThis = false;
            SettingDC.Instance.SelectMenu = 1;
        }

        /// <summary>
        /// 关于菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CcibAbout_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.ccibBasic.IsCheckedThis = false;
            this.ccibSystem.IsCheckedThis = false;
            this.ccibAbout.IsCheckedThis = true;
            this.ccibClearnCache.IsCheckedThis = false;
            SettingDC.Instance.SelectMenu = 2;
        }

        private void CcibClearnCache_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.ccibBasic.IsCheckedThis = false;
            this.ccibSystem.IsCheckedThis = false;
            this.ccibAbout.IsCheckedThis = false;
            this.ccibClearnCache.IsCheckedThis = true;
            SettingDC.Instance.SelectMenu = 3;
        }

        /// <summary>
        /// 关闭按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            // The close button goes through the helper's HideMainWindow rather than calling Close
            // here.
            SettingHelper.Instance.HideMainWindow();
        }

        /// <summary>
        /// 鼠标拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException when the left button is not down, so
                // any exception is swallowed and no drag happens.
                this.DragMove();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 关闭窗体时的操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            //缓存设置
            new SystemConfiguration().ReplaceSystemConfiguration(SettingDC.Instance.Setting);
        }

        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            // Minimizing is local to the window; the helper's ShowMainWindow later restores it to
            // Normal.
            WindowState = WindowState.Minimized;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs after the window has closed, letting the helper drop its link to this instance.
            SettingHelper.Instance.ClearnMainWindow();
        }
    }
}
