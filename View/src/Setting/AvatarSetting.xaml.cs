/*
 * Offers two ways to set a new avatar, and both build the same request: portrait "1", .png or .jpg
 * formats, 1280 by 1280. Taking a photo closes this panel and shows a CameraPreview in the
 * settings MDI area. Choosing a local file first opens a single-selection image dialog. Only when
 * a file is picked does it clear the MDI area, bring up the settings window and show an
 * ImagePreview of that file. Cancelling the dialog leaves this panel open.
 */
namespace View.Setting
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Other;

    using CustomControl;
    /// <summary>
    /// AvatarSetting.xaml 的交互逻辑
    /// </summary>
    public partial class AvatarSetting : UserControl
    {
        public AvatarSetting()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //拍照设置
            Entity.RECEIVE116 photoRequest = new Entity.RECEIVE116()
            {
                SIsPortrait = "1"
            };
            photoRequest.TPM_GeShi = new List<string>()
            {
                ".png",
                ".jpg"
            };
            // Width and height both get 1280, so the requested picture is square.
            photoRequest.NPhotosWidth = 1280;
            photoRequest.NPhotosHegih = 1280;

            // The panel closes itself before the camera preview is handed to the helper to show.
            SettingHelper.Instance.CloseMdi(this);
            CameraPreview window = new CameraPreview(photoRequest);
            SettingHelper.Instance.ShowMdi(window);
        }

        private void Grid_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            //拍照设置
            Entity.RECEIVE116 photoRequest = new Entity.RECEIVE116();
            photoRequest.SIsPortrait = "1";
            photoRequest.TPM_GeShi = new List<string>() { ".png", ".jpg" };
            photoRequest.NPhotosWidth = 1280;
            photoRequest.NPhotosHegih = 1280;

            //本地照片
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "Image|*.png;*.jpg"; //只有图片
            openFileDialog.Multiselect = false;
            // The shared flag is set just before the modal dialog opens and is not reset in this
            // method.
            Common.Host.showFileSelect = true;
            if (openFileDialog.ShowDialog() == true)
            {
                SettingHelper.Instance.CloseMdi(this);
                ImagePreview window = new ImagePreview(openFileDialog.FileName, photoRequest);
                // For a chosen file, the MDI area is cleared and the settings window is shown or
                // restored before the preview goes into it.
                SettingHelper.Instance.ClearMdi();
                SettingHelper.Instance.ShowMainWindow();
                SettingHelper.Instance.ShowMdi(window);
            }
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            SettingHelper.Instance.CloseMdi(this);
        }
    }
}
