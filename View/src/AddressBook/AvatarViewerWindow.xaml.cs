/*
 * Shows a contact's large avatar in its own draggable window. On load it reads the ContactInfo
 * from DataContext, sends a pipe request for that contact's detail info and subscribes to
 * AddressBookDC.UpdateBigAvatar. Matching updates load the image from the BigAvatar cache when the
 * MD5 agrees, or else download it on a background task with retries, showing the result through
 * the Dispatcher. Closing goes through AvatarViewerHelper, which is told again when the window has
 * closed; unloading removes the event subscription.
 */
using Common;
using DataCache;
using Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using View.Pipe;

namespace View.AddressBook
{
    /// <summary>
    /// AvatarViewerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AvatarViewerWindow : Window
    {
        public AvatarViewerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 下载次数
        /// </summary>
        private int downLoadCount = 0;

        /// <summary>
        /// Contact read from DataContext on load. Updates whose Id differs from it are ignored.
        /// </summary>
        private ContactInfo ci;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A DataContext that is not ContactInfo stops the window here, with no request sent
            // and no subscription made.
            ci = DataContext as ContactInfo;
            if (ci == null)
                return;
            //服务器URL可能会变化，每次请求下载信息

            PipeHelper.Instance.SendPipeContent((int)CS_S4_PE.Proto_CS_GetUserDetailInfoReq, ci.Id);

            // Paired with the removal in Window_Unloaded, which matches this handler by target and
            // method.
            AddressBookDC.Instance.UpdateBigAvatar += new AddressBookDC.UpdateBigAvatarHandler(Instance_UpdateBigAvatar);
        }

        private void Instance_UpdateBigAvatar(ContactInfo contactInfo)
        {
            if (ci != null)
            {
                // Only this contact's updates load an image, using the URL and MD5 carried by the
                // event.
                if (contactInfo.Id == ci.Id)
                {
                    Instance_LoadAvatar(contactInfo);
                }
            }
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            AvatarViewerHelper.Instance.CloseMainWindow();
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException when the left button is no longer
                // pressed. The exception is swallowed, so such a click does nothing.
                DragMove();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 查看头像（加载或下载）
        /// </summary>
        /// <param name="contactInfo"></param>
        private void Instance_LoadAvatar(ContactInfo contactInfo)
        {
            if (string.IsNullOrEmpty(contactInfo.BigAvatarUrl))
            {
                imgAvatar.Source = this.FindResource("default_avatar") as ImageSource;
                gJump.Visibility = Visibility.Collapsed;
                return;
            }

            // Shared cache folder for big avatars; it is created before use.
            string avatarPath = System.IO.Path.Combine(AppDataPathHelper.Instance.Image, "BigAvatar");
            FileHelper.CreatePath(avatarPath);

            string avatar = string.Empty;
            // The file name joins the last two URL segments, e.g. .../ab12/photo.jpg becomes
            // ab12photo.jpg. Shorter URLs fall back to the file name part.
            string[] avatarArray = contactInfo.BigAvatarUrl.Split('/');
            if(avatarArray.Length > 2)
            {
                avatar = avatarArray[avatarArray.Length - 2] + avatarArray[avatarArray.Length - 1];
            }
            else
            {
                avatar = System.IO.Path.GetFileName(contactInfo.BigAvatarUrl);
            }
            string bigAvatar = System.IO.Path.Combine(avatarPath, avatar);
            // A cached file is shown only when its hash equals BigAvatarMd5; otherwise it is
            // downloaded again and overwritten.
            if (File.Exists(bigAvatar))
            {
                string bigAvatarMd5 = Common.FileHelper.GetMD5HashFromFile(bigAvatar);
                if (bigAvatarMd5 != contactInfo.BigAvatarMd5)
                {
                    // The download is started on the thread pool and not awaited.
                    Task.Run(() => { DownLoadAvatar(contactInfo, bigAvatar); });
                    return;
                }
                using (FileStream fs = new FileStream(bigAvatar, FileMode.Open, FileAccess.Read))
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    // OnLoad decodes during EndInit, so closing the stream afterwards is allowed.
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
            // Counts 0 to 3 each allow an attempt, so four downloads are made before the default
            // image is shown. The reset then and after a good download gives a later update its
            // four tries again.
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
                imgStream = await HttpHelper.GetStream(contactInfo.BigAvatarUrl);
                // FileMode.Create truncates any earlier or partial copy before the response is
                // written.
                using (FileStream fs = new FileStream(avatar, FileMode.Create, FileAccess.ReadWrite))
                {
                    imgStream.CopyTo(fs);
                }
                imgStream.Close();
                imgStream.Dispose();
                bool IsValid = true;
                // Reading back and hashing the saved file catches a partial write; a mismatch
                // falls through to the retry below.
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
                        // The frozen bitmap can cross from the background thread to the UI thread.
                        this.Dispatcher.Invoke(() =>
                        {
                            imgAvatar.Source = bi;
                            gJump.Visibility = Visibility.Collapsed;
                        });
                        downLoadCount = 0;
                        return;
                    }
                }
                // Hash mismatch: a new attempt for the same path starts without being awaited.
                DownLoadAvatar(contactInfo, avatar);
            }
            catch
            {
                // Any failure closes the response stream if one was received and starts another
                // attempt.
                if (imgStream != null)
                {
                    imgStream.Close();
                    imgStream.Dispose();
                }
                DownLoadAvatar(contactInfo, avatar);
            }
        }


        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            AddressBookDC.Instance.UpdateBigAvatar -= new AddressBookDC.UpdateBigAvatarHandler(Instance_UpdateBigAvatar);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Lets the helper drop its window reference once this window has closed.
            AvatarViewerHelper.Instance.ClearnMainWindow();
        }
    }
}
