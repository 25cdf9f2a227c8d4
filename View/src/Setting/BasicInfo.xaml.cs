/*
 * Shows the logged-in user's basic info. Clicking the avatar image, or the grid around it, opens
 * an AvatarSetting panel in the settings MDI area. Each time the panel becomes visible, it asks
 * over the pipe for the login user's details by user id.
 */
namespace View.Setting
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Other;
    using View.Pipe;
    using DataBase;
    using DataCache;
    using Entity;

    /// <summary>
    /// BasicInfo.xaml 的交互逻辑
    /// </summary>
    public partial class BasicInfo : UserControl
    {
        public BasicInfo()
        {
            InitializeComponent();
        }

        private void ImgAvatar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AvatarSetting avatar = new AvatarSetting();
            SettingHelper.Instance.ShowMdi(avatar);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to visible sends the detail request, so hiding the panel sends
            // nothing.
            if ((bool?)e.NewValue == true)
            {
                //吊起查询联系人信息
                PipeHelper.Instance.SendPipeContent((int)CS_S4_PE.Proto_CS_GetUserDetailInfoReq, AddressBookDC.Instance.LoginUser.Id);
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The grid reuses the avatar handler with null arguments; that handler does not read
            // them.
            ImgAvatar_MouseLeftButtonDown(null, null);
        }
    }
}
