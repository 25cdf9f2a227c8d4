/*
 * Cache-clearing panel with two buttons. Each shows a yes/no box built from the localized
 * noResumeAndConfirmContinue and confirm resources. Only on Yes does it run an operation on a new
 * CommonDI: the clear-all button calls ExecuteEvent4041, the clear-files button ExecuteEvent4040.
 */
namespace View.Setting
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using DataBase;
    using DataCache;
    using CustomControl;
    /// <summary>
    /// ClearnCache.xaml 的交互逻辑
    /// </summary>
    public partial class ClearnCache : UserControl
    {
        public ClearnCache()
        {
            InitializeComponent();
        }

        private void CcbClearnAll_CCButtonClick(object sender, RoutedEventArgs e)
        {
            string message = Application.Current.Resources["noResumeAndConfirmContinue"].ToString();
            string caption = Application.Current.Resources["confirm"].ToString();
            var result = InfoBox.Show(message, caption, MessageBoxButton.YesNo);
            // Any result other than Yes makes no call.
            if (result == MessageBoxResult.Yes)
            {
                new CommonDI().ExecuteEvent4041();
            }
        }

        private void CcbClearnFile_CCButtonClick(object sender, RoutedEventArgs e)
        {
            string message = Application.Current.Resources["noResumeAndConfirmContinue"].ToString();
            string caption = Application.Current.Resources["confirm"].ToString();
            var result = InfoBox.Show(message, caption, MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                // Same confirmation flow as the clear-all button, differing only in the operation
                // it calls.
                new CommonDI().ExecuteEvent4040();
            }
        }
    }
}
