/*
 * Shows a contact's large avatar inside a user control. On load it takes the ContactInfo from
 * DataContext, sends a pipe request for that contact's detail info and subscribes to
 * AddressBookDC.UpdateBigAvatar, which is unsubscribed again on unload. When an update for the
 * same contact Id arrives, the image comes from a BigAvatar cache folder if the cached file's MD5
 * matches the one given. Otherwise the image is downloaded on a background task with retries, and
 * results reach the UI through the Dispatcher. The default image is shown when there is no URL or
 * when every attempt fails.
 */
using Common;
using CustomControl;
using DataCache;
using Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using View.Pipe;

namespace View.AddressBook
{
    /// <summary>
    /// AvatarViewer.xaml 的交互逻辑
    /// </summary>
    public partial class AvatarViewer : UserControl
    {
        public AvatarViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 下载次数
        /// </summary>
        private int downLoadCount = 0;

        /// <summary>
        /// Contact taken from DataContext on load. Update events are matched against its Id, and
        /// nothing is loaded while it is null.
        /// </summary>
        private ContactInfo ci;

        private void AvatarViewer_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeStyle();
            // A DataContext of any other type leaves ci null, so the method returns before sending
            // a request or subscribing.
            ci = DataContext as ContactInfo;

            //服务器URL可能会变化，每次请求下载信息

            if (ci == null)
                return;

            // Nothing is drawn here; the avatar appears only when an UpdateBigAvatar event for
            // this contact is raised after the subscription below.
            PipeHelper.Instance.SendPipeContent((int)CS_S4_PE.Proto_CS_GetUserDetailInfoReq, ci.Id);

            // Paired with the removal in UserControl_Unloaded. Removing a new delegate works
            // because delegates compare equal by target and method.
            AddressBookDC.Instance.UpdateBigAvatar += new AddressBookDC.UpdateBigAvatarHandler(Instance_UpdateBigAvatar);
        }

        /// <summary>
        /// 更换样式
        /// </summary>
        private void ChangeStyle()
        {
            // Only the General authority gets the white title style; other authorities keep the
            // XAML defaults.
            if (CommonDC.Instance.ClientInfo.ClientAuthority == (int)ClientAuthorityType.General)
            {
                grid_title.Background = Brushes.White;
                lbl_line.Visibility = Visibility.Visible;
                btnClose.ContentImage = btnClose.NormalImage = this.FindResource("close_black") as ImageSource;
                btnClose.Width = btnClose.Height = 16;
            }
        }

        private void Instance_UpdateBigAvatar(ContactInfo contactInfo)
        {
            if (ci != null)
            {
                // Events for other contacts are ignored. The event's own ContactInfo is used, so
                // its URL and MD5 are the fresh ones rather than those held in ci.
                if (contactInfo.Id == ci.Id)
                {
                    Instance_LoadAvatar(contactInfo);
                }
            }
        }


        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.CloseMdi(this);
        }

        /// <summary>
        /// 查看头像（加载或下载）
        /// </summary>
        /// <param name="contactInfo"></param>
        private void Instance_LoadAvatar(ContactInfo contactInfo)
        {
            //如果为走下载旧货界面(第一个版本头像)
            if (string.IsNullOrEmpty(contactInfo.BigAvatarUrl))
            {
                imgAvatar.Source = this.FindResource("default_avatar") as ImageSource;
                gJump.Visibility = Visibility.Collapsed;
                return;
            }

            // All big avatars share one folder under the image path, and CreatePath runs before
            // any file in it is read or written.
            string avatarPath = System.IO.Path.Combine(AppDataPathHelper.Instance.Image, "BigAvatar");
            FileHelper.CreatePath(avatarPath);

            string avatar = string.Empty;
            // The cache name joins the last two URL segments with no separator, e.g.
            // .../ab12/photo.jpg gives ab12photo.jpg. With two or fewer segments only the URL's
            // file name part is used.
            string[] avatarArray = contactInfo.BigAvatarUrl.Split('/');
            if (avatarArray.Length > 2)
            {
                avatar = avatarArray[avatarArray.Length - 2] + avatarArray[avatarArray.Length - 1];
            }
            else
            {
                avatar = System.IO.Path.GetFileName(contactInfo.BigAvatarUrl);
            }
            string bigAvatar = System.IO.Path.Combine(avatarPath, avatar);
            // A cached file is shown only when its MD5 equals BigAvatarMd5. A different hash
            // starts a download that overwrites it.
            if (File.Exists(bigAvatar))
            {
                string bigAvatarMd5 = Common.FileHelper.GetMD5HashFromFile(bigAvatar);
                if (bigAvatarMd5 != contactInfo.BigAvatarMd5)
                {
                    // The download runs on a thread-pool task and this method returns at once; the
                    // image changes later through the Dispatcher.
                    Task.Run(() => { DownLoadAvatar(contactInfo, bigAvatar); });
                    return;
                }
                using (FileStream fs = new FileStream(bigAvatar, FileMode.Open, FileAccess.Read))
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    // OnLoad reads the whole stream during EndInit, so the file can close when the
                    // using block ends.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = fs;
                    bi.EndInit();
                    bi.Freeze();
                    imgAvatar.Source = bi;
                    gJump.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Task.Run(() => { DownLoadAvatar(contactInfo, bigAvatar); });
            }
        }
        /// <summary>
        /// 递归下载原图（最大3次）
        /// </summary>
        /// <param name="contactInfo"></param>
        /// <param name="avatar"></param>
        private async void DownLoadAvatar(ContactInfo contactInfo, string avatar)
        {
            // The count is checked before it is increased, so values 0 to 3 each allow an attempt:
            // four tries, then the default image. It is reset then and after a good download, so a
            // later update gets its four tries again. The count is per instance.
            if (downLoadCount > 3)
            {
                downLoadCount = 0;
                this.Dispatcher.Invoke(() =>
                {
                    imgAvatar.Source = this.FindResource("default_avatar") as ImageSource;
                    gJump.Visibility = Visibility.Collapsed;
                });
                return;
            }
            downLoadCount++;
            Stream imgStream = null;
            try
            {
                // The response is copied to the cache path with FileMode.Create, which truncates
                // any older or partial file.
                imgStream = await HttpHelper.GetStream(contactInfo.BigAvatarUrl);
                using (FileStream fs = new FileStream(avatar, FileMode.Create, FileAccess.ReadWrite))
                {
                    imgStream.CopyTo(fs);
                }
                imgStream.Close();
                imgStream.Dispose();
                bool IsValid = true;
                // The saved file is read back and hashed so that a partial write is caught; a
                // mismatch leaves IsValid false and falls through to another attempt.
                using (FileStream fs = new FileStream(avatar, FileMode.Open, FileAccess.Read))
                {
                    //某次图片下载一半出现异常，Md5对不上，重新下载；
                    if (FileHelper.GetMD5HashFromStream(fs) != contactInfo.BigAvatarMd5)
                    {
                        IsValid = false;
                    }
                }
                if (IsValid)
                {
                    using (FileStream fs = new FileStream(avatar, FileMode.Open, FileAccess.Read))
                    {
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.StreamSource = fs;
                        bi.EndInit();
                        bi.Freeze();
                        // The bitmap was built and frozen on the background thread, which lets it
                        // be handed to the UI thread here.
                        this.Dispatcher.Invoke(() =>
                        {
                            imgAvatar.Source = bi;
                            gJump.Visibility = Visibility.Collapsed;
                        });
                        downLoadCount = 0;
                        return;
                    }
                }
                // Hash mismatch: another attempt starts for the same path, without being awaited.
                DownLoadAvatar(contactInfo, avatar);
            }
            catch
            {
                // An exception from the request, the file writes or the decode closes the response
                // stream if one was received, then starts another attempt.
                if (imgStream != null)
                {
                    imgStream.Close();
                    imgStream.Dispose();
                }
                DownLoadAvatar(contactInfo, avatar);
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches from the event on unload so that later updates no longer reach this
            // control.
            AddressBookDC.Instance.UpdateBigAvatar -= new AddressBookDC.UpdateBigAvatarHandler(Instance_UpdateBigAvatar);
        }
    }
}
