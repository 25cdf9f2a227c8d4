/*
 * Shows a live camera feed, captures one frame as a JPEG in the temp image folder and, on confirm,
 * places it in the media folder and sends an upload message through TDManager. Loading builds a
 * timestamped file name and the target paths, checks that each stays inside its base folder, then
 * lists the cameras. The photograph button switches between capturing and retaking, using its Tag.
 * Confirm needs the captured file; portrait mode ("1") writes a full image capped at 1242 pixels
 * and a 100-pixel thumbnail and sends two messages, and the other mode copies once and sends one.
 * Cancel and confirm both close the control and delete the temp file.
 */
using CyroTro.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFMediaKit.DirectShow.Controls;

namespace CyroTro.Other
{
    /// <summary>
    /// CameraPreview.xaml 的交互逻辑
    /// </summary>
    public partial class CameraPreview : UserControl
    {
        private int parent;

        /// <summary>
        /// Request data: TPM_GeShi[0] supplies the file extension, SIsPortrait picks the mode, and
        /// SLocalFileDir gives the target folder when SIsPortrait is not "1".
        /// </summary>
        private Entity.RECEIVE116 receive116;

        /// <summary>
        /// Appended to the timestamp to form file names, and sent as sPostfix or sPM_GeShi in the
        /// upload message.
        /// </summary>
        private string fileExtension;
        private string fileName;
        private string filePath;

        /// <summary>
        /// Set only in portrait mode; stays null otherwise, which also skips its folder check on
        /// load.
        /// </summary>
        private string fileName_small;
        private string filePath_small;

        /// <summary>
        /// Temp capture path under TempImage; set to null when a path check fails, so GetVideoFrame
        /// then writes nothing.
        /// </summary>
        private string originImage;

        private string[] cameraNames;

        public CameraPreview(Entity.RECEIVE116 r116 , int showParent)
        {
            InitializeComponent();

            receive116 = r116;

            parent = showParent;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            fileExtension = receive116.TPM_GeShi[0];

            // The base name is 17 digits down to milliseconds; with extension ".jpg" the names
            // become base + ".jpg" and base + "_small.jpg".
            string originalFileName = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            fileName = originalFileName + receive116.TPM_GeShi[0];

            if (receive116 != null)
            {
                if (receive116.SIsPortrait == "1")
                {
                    //自定义关联
                    string dirPath = @"File\UpLoad\Image";
                    filePath = Path.Combine(AppDataPathHelper.Instance.Media, dirPath, fileName);

                    //小图
                    fileName_small = originalFileName + "_small" + fileExtension;
                    filePath_small = Path.Combine(AppDataPathHelper.Instance.Media, dirPath, fileName_small);
                }
                else
                {
                    //后台配置关联
                    string dirPath = receive116.SLocalFileDir.Replace("PhotosTmp", "");
                    filePath = Path.Combine(AppDataPathHelper.Instance.Media, dirPath, fileName);
                }
            }

            originImage = Path.Combine(AppDataPathHelper.Instance.TempImage, fileName);

            // Each built path must resolve inside its base folder, so ".." segments in the
            // configured folder cannot move the file elsewhere; on failure the control shows a
            // message and closes before any camera is opened.
            if ((filePath != null && !IsInsideFolder(AppDataPathHelper.Instance.Media, filePath))
                || (filePath_small != null && !IsInsideFolder(AppDataPathHelper.Instance.Media, filePath_small))
                || !IsInsideFolder(AppDataPathHelper.Instance.TempImage, originImage))
            {
                originImage = null;
                CustomControl.InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                TDHelper.Instance.CloseMdi(this);
                return;
            }

            // An empty or null list ends the load with a message, and no capture source is set.
            cameraNames = MultimediaUtil.VideoInputNames;

            if (cameraNames == null || cameraNames.Length == 0)
            {
                CustomControl.InfoBox.Show(Application.Current.Resources["noCameraDetectedTip"].ToString(), "", MessageBoxButton.OK);
                TDHelper.Instance.CloseMdi(this);
                return;
            }

            cbCamera.ItemsSource = cameraNames;
            cbCamera.SelectedIndex = 0;

            // The capture source is chosen by the device name string shown in the combo box.
            videoPlayer.VideoCaptureSource = cbCamera.SelectedItem.ToString();
        }

        /// <summary>
        /// Draws the player's current visual into a bitmap at its on-screen size and 96 DPI, saves
        /// it as JPEG over originImage, then shows it in imgPreview. The image is loaded from a
        /// copy of the bytes with OnLoad and then frozen, so the file stays unlocked and can be
        /// overwritten on retake or deleted later. Errors are logged and leave no preview.
        /// </summary>
        private void GetVideoFrame()
        {
            if (!string.IsNullOrEmpty(originImage))
            {
                try
                {
                    using (FileStream fs = new FileStream(originImage, FileMode.Create))
                    {
                        RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)videoPlayer.ActualWidth, (int)videoPlayer.ActualHeight, 96, 96, PixelFormats.Default);
                        renderTarget.Render(videoPlayer);

                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(renderTarget));
                        encoder.Save(fs);
                    }

                    // Cleared first, so a failed load leaves the preview empty instead of showing
                    // the previous shot.
                    imgPreview.Source = null;
                    if (File.Exists(originImage))
                    {
                        BitmapImage bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        using (Stream stream = new MemoryStream(File.ReadAllBytes(originImage)))
                        {
                            bitmapImage.StreamSource = stream;
                            bitmapImage.EndInit();
                            bitmapImage.Freeze();
                        }
                        imgPreview.Source = bitmapImage;
                        imgPreview.Visibility = Visibility.Visible;
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.WriteErrorLog("GetVideoFrame", ex);
                }
            }
        }

        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            videoPlayer.Close();
            TDHelper.Instance.CloseMdi(this);

            if (File.Exists(originImage))
            {
                File.Delete(originImage);
            }
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // The temp file exists only after a capture has written it, so confirming without a
            // photo only shows a prompt.
            if (!File.Exists(originImage))
            {
                CustomControl.InfoBox.Show(Application.Current.Resources["takePhotoFirst"].ToString(), "", MessageBoxButton.OK);
                return;
            }

            videoPlayer.Close();

            // Forward slashes become backslashes; the portrait branch does the same for the small
            // path.
            filePath = filePath.Replace("/", "\\");

            if (receive116 == null)
            {
                return;
            }

            if (receive116.SIsPortrait == "1")
            {
                filePath_small = filePath_small.Replace("/", "\\");

                try
                {
                    int fullSize = 1242;
                    int smallSize = 100;

                    // The image is opened only to read its size, which decides whether each output
                    // needs resizing.
                    ImageMagick.MagickImage magickImage = new ImageMagick.MagickImage(originImage);
                    int originWidth = (int)magickImage.Width;
                    int originHeight = (int)magickImage.Height;
                    magickImage.Dispose();

                    // Example: a 1920x1080 capture exceeds 1242, so it is fitted to about 1242x699
                    // and the thumbnail to about 100x56; a capture within the bound is copied
                    // unchanged.
                    if (originWidth > fullSize || originHeight > fullSize)
                    {
                        // If resizing fails, the unscaled capture is copied instead, so the target
                        // file is written either way.
                        if (!CompressImg(originImage, fullSize, fullSize, filePath))
                        {
                            File.Copy(originImage, filePath, true);
                        }
                    }
                    else
                    {
                        File.Copy(originImage, filePath, true);
                    }

                    if (originWidth > smallSize || originHeight > smallSize)
                    {
                        if (!CompressImg(originImage, smallSize, smallSize, filePath_small))
                        {
                            File.Copy(originImage, filePath_small, true);
                        }
                    }
                    else
                    {
                        File.Copy(originImage, filePath_small, true);
                    }

                    // sSaveFileName is the file name with the extension text removed; the
                    // timestamp holds only digits, so only the suffix goes, e.g. base + "_small".
                    JObject jObject_small = new JObject();
                    jObject_small.Add("sPostfix", fileExtension);
                    jObject_small.Add("sSaveFileName", fileName_small.Replace(fileExtension, ""));
                    jObject_small.Add("bIsShrink", "2");

                    JObject jObject = new JObject();
                    jObject.Add("sPostfix", fileExtension);
                    jObject.Add("sSaveFileName", fileName.Replace(fileExtension, ""));
                    jObject.Add("bIsShrink", "1");

                    // The thumbnail message (bIsShrink "2") is sent before the full image message
                    // (bIsShrink "1").
                    TDManager.Instance.SentMessage(Enum.TwMeetingApi.TW_API_USER_SHOW_CAMERA_UPLOAD, JsonConvert.SerializeObject(jObject_small));
                    TDManager.Instance.SentMessage(Enum.TwMeetingApi.TW_API_USER_SHOW_CAMERA_UPLOAD, JsonConvert.SerializeObject(jObject));
                }
                catch (Exception ex)
                {
                    CustomControl.InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                }
            }
            else
            {
                try
                {
                    // Non-portrait mode keeps the extension in sSaveFileName and sends it
                    // separately as sPM_GeShi.
                    File.Copy(originImage, filePath, true);

                    JObject jObject = new JObject();
                    jObject.Add("sSaveFileName", fileName);
                    jObject.Add("sPM_GeShi", fileExtension);
                    TDManager.Instance.SentMessage(Enum.TwMeetingApi.TW_API_GET_USER_APPROACH_UPLOAD, JsonConvert.SerializeObject(jObject));
                }
                catch (Exception ex)
                {
                    CustomControl.InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                }
            }

            // The control closes and the temp file is deleted even after a failed copy, which has
            // already shown its message.
            TDHelper.Instance.CloseMdi(this);

            if (File.Exists(originImage))
            {
                File.Delete(originImage);
            }
        }

        /// <summary>
        /// Tag "0" means live: capture, then pause and hide the player; any other Tag retakes by
        /// hiding the preview and resuming. The frame is captured before Pause and Hidden are
        /// applied.
        /// </summary>
        private void BtnPhotograph_CCButtonClick(object sender, RoutedEventArgs e)
        {
            CustomControl.CCButton button = sender as CustomControl.CCButton;
            if (button.Tag.ToString() == "0")
            {
                button.Tag = "1";
                button.ContentText = Application.Current.Resources["reTake"].ToString();

                GetVideoFrame();

                videoPlayer.Visibility = Visibility.Hidden;
                videoPlayer.Pause();
            }
            else
            {
                // The earlier capture stays on disk until the next capture overwrites it or
                // confirm or cancel deletes it.
                imgPreview.Visibility = Visibility.Hidden;
                videoPlayer.Visibility = Visibility.Visible;

                button.Tag = "0";
                button.ContentText = Application.Current.Resources["takePhoto"].ToString();
                videoPlayer.Play();
            }
        }

        /// <summary>
        /// A null selection leaves the player stopped and hidden.
        /// </summary>
        private void CbCamera_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            videoPlayer.Visibility = Visibility.Hidden;
            videoPlayer.Stop();

            if (cbCamera.SelectedItem != null)
            {
                videoPlayer.VideoCaptureSource = cbCamera.SelectedItem.ToString();
                videoPlayer.Play();

                videoPlayer.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Resolves both paths to full form and checks for a prefix match, ignoring case; an empty
        /// baseDir means the current folder, and any exception from resolving returns false.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string path)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
                // The trailing separator stops "Media2\x.jpg" from matching the base "Media".
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                // Example: base "Media\" and path "Media\..\x.jpg" resolve to different folders,
                // so the result is false.
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Resizes the source to fit within dWidth by dHeight, keeping the aspect ratio, and writes
        /// it to newFile. It returns true on success and false on any exception. Resize also
        /// enlarges a smaller image, and callers use this only when a side is over the bound.
        /// </summary>
        private bool CompressImg(string source, int dWidth, int dHeight, string newFile)
        {
            try
            {
                byte[] imgBytes = System.IO.File.ReadAllBytes(source);
                newFile = newFile.Replace("/", "\\");

                using (ImageMagick.MagickImage magickImage = new ImageMagick.MagickImage(imgBytes))
                {
                    ImageMagick.MagickGeometry magickGeometry = new ImageMagick.MagickGeometry((uint)dWidth, (uint)dHeight);
                    magickGeometry.IgnoreAspectRatio = false;

                    magickImage.Resize(magickGeometry);
                    magickImage.Write(newFile);
                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }
    }
}
