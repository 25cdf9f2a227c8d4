/*
 * Shows a live feed from a DirectShow camera, captures the current frame as a JPEG in the temp
 * image folder, and shows that capture in place of the feed. The temp file also serves as the
 * "photo taken" flag: GetVideoFrame creates it, Confirm will not proceed without it, and Cancel
 * and Confirm delete it after closing the view. For a portrait request, Confirm stretches the
 * capture into a 1242×1242 copy and a 100×100 thumbnail in the media upload folder, then sends one
 * upload message per file over the pipe. UserControl_Loaded has to run first, because it builds
 * every path the other handlers use.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFMediaKit.DirectShow.MediaPlayers;
using Entity;

namespace View.Other
{
    /// <summary>
    /// CameraPreview.xaml 的交互逻辑
    /// </summary>
    public partial class CameraPreview : UserControl
    {
        /// <summary>
        /// Request passed to the constructor. Its first TPM_GeShi entry supplies the file
        /// extension, and an SIsPortrait value of "1" turns on the saving and upload path in
        /// Confirm.
        /// </summary>
        RECEIVE116 receive116 = null;
        /// <summary>
        /// Extension text exactly as the request gives it. It is stripped back out of the names
        /// sent in the upload messages.
        /// </summary>
        private string fileExtension;
        private string fileName;
        /// <summary>
        /// Full paths of the full-size copy and the thumbnail in the media upload folder. Both stay
        /// null unless the request is a portrait.
        /// </summary>
        private string filePath;
        private string fileName_small;
        private string filePath_small;
        private string originImage;// 截取后的原图

        /// <summary>
        /// Names of the video input devices found at load time. They fill the camera combo box.
        /// </summary>
        private string[] cameraNames;
        public CameraPreview(RECEIVE116 r116)
        {
            InitializeComponent();
            receive116 = r116;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            fileExtension = receive116.TPM_GeShi[0];
            // Timestamp of 17 digits down to the millisecond. With an extension of ".jpg", the
            // full-size name is those digits plus ".jpg" and the thumbnail name is the same digits
            // plus "_small.jpg".
            string curDateTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            fileName = curDateTime + receive116.TPM_GeShi[0];
            if (receive116 != null)
            {
                if (receive116.SIsPortrait == "1")// 人像
                {
                    // Relative folder that is combined under the media root for both saved copies.
                    string dateImgFolder = @"File\UpLoad\Image";
                    filePath = Path.Combine(Common.AppDataPathHelper.Instance.Media, dateImgFolder, fileName);
                    fileName_small = curDateTime + "_small" + fileExtension;
                    filePath_small = Path.Combine(Common.AppDataPathHelper.Instance.Media, dateImgFolder, fileName_small);
                }
            }
            // The temp capture shares the full-size copy's file name but lives under the temp
            // image folder. It is set for every request, not only portraits.
            originImage = Path.Combine(Common.AppDataPathHelper.Instance.TempImage, fileName);
            
            cameraNames = WPFMediaKit.DirectShow.Controls.MultimediaUtil.VideoInputNames;
            // The first camera found is selected and given to the player straight away. If no
            // camera is found, the user is told and the view closes itself.
            if (cameraNames != null && cameraNames.Length > 0)
            {
                cbCamera.ItemsSource = cameraNames;
                cbCamera.SelectedIndex = 0;
                videoPlayer.VideoCaptureSource = cbCamera.SelectedItem.ToString();
            }
            else
            {
                string contentStr = Application.Current.Resources["noCameraDetectedTip"].ToString();
                string tipStr = Application.Current.Resources["alert"].ToString();
                CustomControl.InfoBox.Show(contentStr, tipStr, MessageBoxButton.OK);
                Setting.SettingHelper.Instance.CloseMdi(this);
            }
        }

        /// <summary>
        /// Renders the player's current picture to the temp JPEG, then shows that file in
        /// imgPreview. If originImage is empty, nothing happens.
        /// </summary>
        private void GetVideoFrame()
        {
            if (!string.IsNullOrEmpty(originImage))
            {
                try
                {

                    using (FileStream fs = new FileStream(originImage, FileMode.Create))
                    {
                        // The bitmap matches the player's on-screen size at 96 DPI. The saved
                        // image therefore has the player's layout size in pixels, not the camera's
                        // native resolution.
                        RenderTargetBitmap rtb = new RenderTargetBitmap((int)videoPlayer.ActualWidth, (int)videoPlayer.ActualHeight, 96, 96, PixelFormats.Default);
                        rtb.Render(videoPlayer);
                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(rtb));
                        encoder.Save(fs);
                    }
                    // Cleared before reloading, so a failed reload does not leave an earlier
                    // capture on show.
                    imgPreview.Source = null;
                    if (File.Exists(originImage))
                    {
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        // Reading the file into memory leaves no handle open on it, so a re-take
                        // can overwrite it and Cancel or Confirm can delete it. OnLoad makes the
                        // decode happen inside EndInit, before the memory stream is disposed.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        using (Stream stream = new MemoryStream(File.ReadAllBytes(originImage)))
                        {
                            image.StreamSource = stream;
                            image.EndInit();
                            image.Freeze();
                        }
                        imgPreview.Source = image;
                        imgPreview.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception ex)
                {
                    // A failed capture leaves no temp file, so Confirm asks for a photo first.
                    if (File.Exists(originImage))
                    {
                        File.Delete(originImage);
                    }
                }
            }
        }


        /// <summary>
        /// Stops the camera, closes the view and removes any capture, without sending anything.
        /// </summary>
        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            videoPlayer.Close();
            Setting.SettingHelper.Instance.CloseMdi(this);
            if (File.Exists(originImage))
            {
                File.Delete(originImage);
            }
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // No temp file means there is no capture yet, or the capture failed. The user is asked
            // to take a photo and the view stays open.
            if (!File.Exists(originImage))
            {
                string alertStr = Application.Current.Resources["takePhotoFirst"].ToString();
                CustomControl.InfoBox.Show(alertStr, "", MessageBoxButton.OK);
                return;
            }

            videoPlayer.Close();
            // Turns forward slashes into backslashes. The null-conditional keeps a non-portrait
            // request, whose filePath is null, from throwing here.
            filePath = filePath?.Replace("/", "\\");
            // With no request object the method returns here, which leaves the view open and the
            // temp file in place.
            if (receive116 == null)
            {
                return;
            }
            if (receive116.SIsPortrait == "1")
            {
                filePath_small = filePath_small.Replace("/", "\\");
                try
                {
                    // Both copies are stretched to square boxes whatever the captured aspect:
                    // 1242×1242 for the full-size copy and 100×100 for the thumbnail.
                    int originSize = 1242;
                    int smallSize = 100;
                    // The bytes are decoded twice because Compress disposes the bitmap it is
                    // given, so each size needs its own copy.
                    byte[] originBytes = File.ReadAllBytes(originImage);
                    System.Drawing.Bitmap origin = BytesToBitmap(originBytes);
                    System.Drawing.Bitmap originForSmall = BytesToBitmap(originBytes);
                    using System.Drawing.Bitmap compressed = Compress(origin, originSize, originSize);
                    using System.Drawing.Bitmap compressedSmall = Compress(originForSmall, smallSize, smallSize);

                    // If decoding or Compress failed, this bitmap is null and Save throws. That
                    // lands in the catch below, which shows the upload failure tip.
                    compressed.Save(filePath);
                    compressedSmall.Save(filePath_small);
                    Newtonsoft.Json.Linq.JObject jo = new Newtonsoft.Json.Linq.JObject();
                    jo.Add("sPostfix",fileExtension);
                    // Replace removes the extension to leave the bare name: 17 digits plus ".jpg"
                    // becomes the 17 digits, and the thumbnail name keeps its "_small".
                    jo.Add("sSaveFileName", fileName.Replace(fileExtension,""));
                    jo.Add("bIsShrink", "1");// 是否为缩略图 1:原图:2:缩略图
                    Newtonsoft.Json.Linq.JObject jo1 = new Newtonsoft.Json.Linq.JObject();
                    jo1.Add("sPostfix", fileExtension);
                    jo1.Add("sSaveFileName", fileName_small.Replace(fileExtension, ""));
                    jo1.Add("bIsShrink", "2");// 是否为缩略图 1:原图:2:缩略图
                    // The thumbnail message goes out before the full-size one. Both messages use
                    // the UpLoadFile event.
                    Pipe.PipeHelper.Instance.SendPipeUtf8Content((int)EventClass.ElmentEvents.UpLoadFile, Newtonsoft.Json.JsonConvert.SerializeObject(jo1));
                    Pipe.PipeHelper.Instance.SendPipeUtf8Content((int)EventClass.ElmentEvents.UpLoadFile, Newtonsoft.Json.JsonConvert.SerializeObject(jo));
                }
                catch (Exception ex)
                {
                    // After a failure the method still falls through to close the view and delete
                    // the temp file.
                    CustomControl.InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                }
            }
            // Non-portrait requests also reach this point, and they close without saving or
            // sending anything.
            Setting.SettingHelper.Instance.CloseMdi(this);
            if (File.Exists(originImage))
            {
                File.Delete(originImage);
            }
        }

        /// <summary>
        /// A Tag of "0" means the live feed is showing and the click takes a photo. A Tag of "1"
        /// means a capture is showing and the click goes back to the feed.
        /// </summary>
        private void BtnPhotograph_CCButtonClick(object sender, RoutedEventArgs e)
        {
            CustomControl.CCButton curBtn = sender as CustomControl.CCButton;
            if (curBtn.Tag.ToString() == "0")
            {
                curBtn.Tag = "1";
                curBtn.ContentText = Application.Current.Resources["reTake"].ToString();
                // The frame is rendered while the player is still visible and playing. The player
                // is hidden and paused only afterwards.
                GetVideoFrame();
                videoPlayer.Visibility = System.Windows.Visibility.Hidden;
                videoPlayer.Pause();
            }
            else
            {
                // A re-take does not delete the earlier temp file, so Confirm still accepts the
                // old capture until the next shot overwrites it.
                imgPreview.Visibility = System.Windows.Visibility.Hidden;
                videoPlayer.Visibility = System.Windows.Visibility.Visible;
                curBtn.Tag = "0";
                curBtn.ContentText = Application.Current.Resources["takePhoto"].ToString();
                videoPlayer.Play();
            }
        }

        /// <summary>
        /// Stops and hides the player before switching devices. If no item is selected, the player
        /// stays hidden and stopped.
        /// </summary>
        private void CbCamera_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            videoPlayer.Visibility = System.Windows.Visibility.Hidden;
            videoPlayer.Stop();
            if (cbCamera.SelectedItem != null)
            {
                videoPlayer.VideoCaptureSource = cbCamera.SelectedItem.ToString();
                videoPlayer.Play();
                videoPlayer.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Resizes encoded image bytes with ImageMagick to fit within dWidth×dHeight while keeping
        /// the aspect ratio, so 1920×1080 into 100×100 gives about 100×56. The result is written to
        /// newFile. Returns false if decoding, resizing or writing throws.
        /// </summary>
        private bool CompressImg(byte[] sourceBs, int dWidth, int dHeight, string newFile)
        {
            try
            {
                newFile = newFile.Replace("/", "\\");
                using (ImageMagick.MagickImage img = new ImageMagick.MagickImage(sourceBs))
                {
                    var size = new ImageMagick.MagickGeometry((uint)dWidth, (uint)dHeight);//宽高
                    size.IgnoreAspectRatio = false;//高宽比例,true 不保持
                    img.Resize(size);
                    //保存缩略图
                    img.Write(newFile);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Decodes image bytes into a standalone GDI+ Bitmap. Returns null if the bytes cannot be
        /// decoded.
        /// </summary>
        public static System.Drawing.Bitmap BytesToBitmap(byte[] Bytes)
        {

            System.Drawing.Bitmap bitmap = null;
            try
            {
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(Bytes);
                // GDI+ reads an image made from a stream from that stream for the image's whole
                // life, so a copy that holds its own pixels is kept before the stream closes.
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(memoryStream))
                {
                    bitmap = new System.Drawing.Bitmap(image);
                }
                memoryStream.Close();
                return bitmap;
            }
            catch (Exception ex)
            {
                return bitmap;
            }

        }
        /// <summary>
        /// 压缩图片
        /// </summary>
        /// <param name="b">原始Bitmap</param>
        /// <param name="destWidth">压缩后宽度</param>
        /// <param name="destHeight">压缩后高度</param>
        /// <returns>压缩后Bitmap</returns>
        public static System.Drawing.Bitmap Compress(System.Drawing.Bitmap b, int destWidth, int destHeight)
        {
            // Stretches the whole of b onto a new destWidth×destHeight bitmap with high-quality
            // bicubic scaling, without keeping the aspect ratio. Returns null if anything throws.
            try
            {
                System.Drawing.Image imgSource = b;
                System.Drawing.Imaging.ImageFormat thisFormat = imgSource.RawFormat;

                // sW and sH equal the target size, so the centring offsets (destWidth - sW) / 2
                // and (destHeight - sH) / 2 are both 0. A 1242 target therefore draws into the
                // rectangle (0, 0, 1242, 1242).
                int sW = 0, sH = 0;
                sW = destWidth;
                sH = destHeight;

                System.Drawing.Bitmap outBmp = new System.Drawing.Bitmap(destWidth, destHeight);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(outBmp);
                g.Clear(System.Drawing.Color.Transparent);
                // 设置画布的描绘质量         
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(imgSource, new System.Drawing.Rectangle((destWidth - sW) / 2, (destHeight - sH) / 2, sW, sH), 0, 0, imgSource.Width, imgSource.Height, System.Drawing.GraphicsUnit.Pixel);
                g.Dispose();
                System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters();
                long[] quality = new long[1];

                quality[0] = 100;

                System.Drawing.Imaging.EncoderParameter encoderParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
                encoderParams.Param[0] = encoderParam;
                // The caller's bitmap is disposed here and cannot be used after this call.
                imgSource.Dispose();
                return outBmp;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
