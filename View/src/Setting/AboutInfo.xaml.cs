/*
 * Code-behind for the about panel. When the client authority is 0, the constructor swaps in the
 * setlogo_hy_red logo and shows the client version prefixed with "V". Two click handlers open the
 * address stored in a text block's Tag through the shell.
 */
namespace View.Setting
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using Other;
    using DataCache;
    using Entity;
    using CustomControl;
    using View.Pipe;
    using Common;
    /// <summary>
    /// AboutInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AboutInfo : UserControl
    {
        public AboutInfo()
        {
            InitializeComponent();

            if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                iIco.Source = FindResource("setlogo_hy_red") as ImageSource;
                tbVersion.Text = "V" + CommonDC.Instance.ClientInfo.ClientVersion;
            }
        }

        private void TbAgreement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tbAgreement.Tag.ToString()) { UseShellExecute = true });
        }

        private void TbUrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This handler reads the Tag of the sender rather than of a named element, so any
            // TextBlock wired to it opens its own address.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo((sender as TextBlock).Tag.ToString()) { UseShellExecute = true });
        }
    }
}
