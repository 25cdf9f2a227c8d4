/*
 * Shows a live camera feed and captures a still by rendering the video control into a JPEG in the
 * temp image folder. On confirm it copies or resizes that still into the media folder and reports
 * the file name to the host through TDManager.SentMessage. Loaded builds the file name from the
 * current time to the millisecond plus the first format entry of the RECEIVE116 argument, and
 * picks the target directory. When SIsPortrait is "1" that directory is a fixed upload image
 * folder and a second "_small" file is planned; otherwise it is SLocalFileDir with "PhotosTmp"
 * removed. The photograph button toggles between capture (Tag "0") and retake (Tag "1"). Cancel
 * and a completed confirm both close the control and delete the temp still.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DrareRa.Entity;
using DrareRa.Helper;
using CustomControl;
using CyroTro;
using ImageMagick;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WPFMediaKit.DirectShow.Controls;

namespace DrareRa.Other
{
    /// <summary>
    /// 调取摄像头窗口
    /// </summary>
    public partial class CameraPreview : UserControl
    {
        #region 成员变量
        /// <summary>父级</summary>
        private int parent;
        /// <summary>拍照窗体参数类</summary>
        private RECEIVE116 receive116;
        /// <summary>拍照类型</summary>
        private string fileExtension;
        /// <summary>拍照名称</summary>
        private string fileName;
        /// <summary>拍照路径</summary>
        private string filePath;
        /// <summary>头像</summary>
        private string fileName_small;
        /// <summary>头像路径</summary>
        private string filePath_small;
        /// <summary>原始图片地址</summary>
        private string originImage;
        /// <summary>摄像头集合</summary>
        private string[] cameraNames;
        #endregion

        #region 构造方法
        /// <summary>
        /// 调取摄像头窗口构造器
        /// </summary>
        /// <param name="r116">拍照窗体参数类</param>
        /// <param name="showParent">父级1寸2六寸0其他</param>
        public CameraPreview(RECEIVE116 r116, int showParent)
        {
            //初始化
            InitializeComponent();

            //拍照窗体参数
            receive116 = r116;

            //父级标识
            parent = showParent;
        }
        #endregion

        #region 控件方法
        /// <summary>
        /// 页面加载完成
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            // The entry is appended to the time stamp exactly as given, so any leading dot has to
            // be part of the entry itself.
            fileExtension = receive116.TPM_GeShi[0];

            //随机文件名称
            string sSaveFileName = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            //文件名称
            fileName = sSaveFileName + receive116.TPM_GeShi[0];

            // Only the portrait branch sets fileName_small and filePath_small, which only the
            // portrait branch of the confirm button reads.
            if (receive116 != null)
            {
                if (receive116.SIsPortrait == "1")
                {
                    //1寸照片目录
                    string temp = "File\\UpLoad\\Image";

                    //文件路径
                    filePath = Path.Combine(AppDataPathHelper.Instance.Media, temp, fileName);

                    //头像名称
                    fileName_small = sSaveFileName + "_small" + fileExtension;

                    //头像路径
                    filePath_small = Path.Combine(AppDataPathHelper.Instance.Media, temp, fileName_small);
                }
                else
                {
                    //除1寸照片目录
                    string temp = receive116.SLocalFileDir.Replace("PhotosTmp", "");

                    //文件路径
                    filePath = Path.Combine(AppDataPathHelper.Instance.Media, temp, fileName);
                }
            }

            //原始图片
            originImage = Path.Combine(AppDataPathHelper.Instance.TempImage, fileName);
            // If the combined path resolves outside TempImage (for example when the format entry
            // carries directory parts), originImage becomes null. GetVideoFrame then saves
            // nothing, and confirm shows the take-photo-first notice because File.Exists(null) is
            // false.
            if (!IsPathUnderFolder(originImage, AppDataPathHelper.Instance.TempImage))
            {
                originImage = null;
            }

            //加载所有摄像头
            cameraNames = MultimediaUtil.VideoInputNames;

            //检查摄像头
            if (cameraNames == null || cameraNames.Length == 0)
            {
                InfoBox.Show(Application.Current.Resources["noCameraDetectedTip"].ToString(), "", MessageBoxButton.OK);
                // The control closes before any camera is assigned to the player.
                TDHelper.Instance.CloseMdi(this);
                return;
            }

            //显示所有摄像头
            cbCamera.ItemsSource = cameraNames;

            //默认选中第一项
            cbCamera.SelectedIndex = 0;

            //视频输入设备
            videoPlayer.VideoCaptureSource = cbCamera.SelectedItem.ToString();
        }

        /// <summary>
        /// 获取视频帧
        /// </summary>
        private void GetVideoFrame()
        {
            // With no usable temp path a capture does nothing, although the button has already
            // switched to retake.
            if (string.IsNullOrEmpty(originImage))
            {
                return;
            }
            // Every capture writes to the same originImage path with FileMode.Create, so a retake
            // overwrites the previous still. The preview is then decoded from a byte copy with
            // OnLoad caching, so the image holds no open handle on the file and the file can be
            // overwritten or deleted later.
            try
            {
                //保存当前视频帧
                using (FileStream fs = new FileStream(originImage, FileMode.Create))
                {
                    // 呈现视频控件
                    RenderTargetBitmap rtb2 = new RenderTargetBitmap((int)this.videoPlayer.ActualWidth, (int)this.videoPlayer.ActualHeight,
                        96d, 96d, System.Windows.Media.PixelFormats.Default);
                    // The still is the control as drawn at 96 DPI at its current size, truncated
                    // to whole pixels, so 640.6 by 480 gives a 640 by 480 JPEG. A zero width or
                    // height makes the bitmap constructor throw, and that is logged below.
                    rtb2.Render(this.videoPlayer);

                    //JpegBitmapEncoder并赋值
                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();

                    //从最新的位图数据创建BitmapFrame
                    BitmapFrame bitmapFrame = BitmapFrame.Create(rtb2);

                    //添加帧
                    encoder.Frames.Add(bitmapFrame);

                    //保存
                    encoder.Save(fs);
                }

                //预览图
                imgPreview.Source = null;

                #region 预览图
                //文件存在
                if (File.Exists(originImage))
                {
                    //BitmapImage
                    BitmapImage bitmap = new BitmapImage();

                    //初始化
                    bitmap.BeginInit();

                    //缓存
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;

                    //读取全部字节到流对象
                    using (Stream stream = new MemoryStream(File.ReadAllBytes(originImage)))
                    {
                        //取对象
                        bitmap.StreamSource = stream;

                        //结束
                        bitmap.EndInit();

                        //冻结
                        bitmap.Freeze();
                    }

                    //赋值
                    imgPreview.Source = bitmap;

                    //显示
                    imgPreview.Visibility = Visibility.Visible;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Failures in rendering, encoding or loading the preview are only logged, and the
                // button stays in its retake state.
                LogHelper.WriteErrorLog("GetVideoFrame", ex);
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            //停止
            videoPlayer.Close();

            // The control is closed first; the temp still is removed after that.
            TDHelper.Instance.CloseMdi(this);

            // A null originImage fails File.Exists, so nothing is deleted in that case.
            if (File.Exists(originImage))
            {
                File.Delete(originImage);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            //统一路径
            filePath = filePath.Replace("/", "\\");

            if (receive116 == null)
            {
                return;
            }

            //非1寸照片
            if (receive116.SIsPortrait != "1")
            {
                // Every failure in this branch, including the path check below, ends in the
                // upload-failed notice, after which the control still closes and the temp still is
                // deleted.
                try
                {
                    //检查当前文件
                    if (!File.Exists(originImage))
                    {
                        InfoBox.Show(Application.Current.Resources["takePhotoFirst"].ToString(), "", MessageBoxButton.OK);
                        return;
                    }

                    //保存位置须在媒体目录内
                    if (!IsPathUnderFolder(filePath, AppDataPathHelper.Instance.Media))
                    {
                        // GetFullPath collapses "..", so an SLocalFileDir that climbs out of the
                        // media folder fails this check, and nothing is copied or sent.
                        throw new UnauthorizedAccessException(filePath);
                    }

                    //保存
                    File.Copy(originImage, filePath, true);

                    //拍照返回值
                    JObject jo = new JObject();

                    //文件名
                    jo.Add("sSaveFileName", fileName);

                    //文件扩展名
                    jo.Add("sPM_GeShi", fileExtension);

                    //关闭视频设备
                    videoPlayer.Close();

                    // Message 301 is sent from a pool thread after a 111 ms pause. The control
                    // closes and the temp still is deleted without waiting for it; the JSON
                    // carries only the file name and extension.
                    Task.Run(() => {
                        Thread.Sleep(111);

                        //通知大管
                        TDManager.Instance.SentMessage(301, JsonConvert.SerializeObject(jo));
                    });
                }
                catch (Exception)
                {
                    // Execution then falls through to the close and delete steps below.
                    InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                }
            }
            //1寸照片
            else
            {
                try
                {
                    //检查当前文件
                    if (!File.Exists(originImage))
                    {
                        // Returning here skips closing, so the user can take a photo and confirm
                        // again.
                        InfoBox.Show(Application.Current.Resources["takePhotoFirst"].ToString(), "", MessageBoxButton.OK);
                        return;
                    }

                    //统一路径
                    filePath_small = filePath_small.Replace("/", "\\");

                    //原图尺寸
                    int originWidth, originHeight;
                    // The dimensions are read first so that each output size can be chosen without
                    // resizing a still that already fits.
                    using (MagickImage image = new MagickImage(originImage))
                    {
                        originWidth = (int)image.Width;
                        originHeight = (int)image.Height;
                    }

                    // The photo is kept within 1242 and its small copy within 100; a smaller
                    // picture, or one that fails to compress, is copied unchanged.
                    if ((originWidth <= 1242 && originHeight <= 1242) || !CompressImg(originImage, 1242, 1242, filePath))
                    {
                        // A 1920 by 1080 still exceeds 1242 in width, so CompressImg writes it
                        // fitted inside 1242 by 1242 with its aspect kept, about 1242 by 699. A
                        // 1024 by 768 still is copied as it is.
                        File.Copy(originImage, filePath, true);
                    }
                    // The same 1920 by 1080 still becomes about 100 by 56 for the small copy.
                    if ((originWidth <= 100 && originHeight <= 100) || !CompressImg(originImage, 100, 100, filePath_small))
                    {
                        File.Copy(originImage, filePath_small, true);
                    }

                    //头像返回值
                    JObject joSmall = new JObject();
                    // Both messages carry the extension as sPostfix and the name with every
                    // occurrence of the extension text removed, so "stamp_small" plus the
                    // extension is sent as "stamp_small".
                    joSmall.Add("sPostfix", fileExtension);
                    joSmall.Add("sSaveFileName", fileName_small.Replace(fileExtension, ""));
                    // bIsShrink is "2" for the small copy and "1" for the full photo; both use
                    // message code 1013.
                    joSmall.Add("bIsShrink", "2");

                    //照片返回值
                    JObject jo = new JObject();
                    jo.Add("sPostfix", fileExtension);
                    jo.Add("sSaveFileName", fileName.Replace(fileExtension, ""));
                    jo.Add("bIsShrink", "1");

                    //关闭视频设备
                    videoPlayer.Close();

                    //通知大管，先头像后照片
                    TDManager.Instance.SentMessage(1013, JsonConvert.SerializeObject(joSmall));
                    TDManager.Instance.SentMessage(1013, JsonConvert.SerializeObject(jo));
                }
                catch (Exception)
                {
                    // As in the other branch, the notice is followed by closing the control and
                    // deleting the temp still.
                    InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                }
            }

            //关闭
            TDHelper.Instance.CloseMdi(this);

            // Every path that gets this far removes the temp still, whether or not the copy
            // succeeded.
            if (File.Exists(originImage))
            {
                File.Delete(originImage);
            }
        }

        /// <summary>
        /// 拍照
        /// </summary>
        private void BtnPhotograph_CCButtonClick(object sender, RoutedEventArgs e)
        {
            //拍照按钮
            CCButton btnPhotograph = sender as CCButton;

            //当前按钮
            if (btnPhotograph.Tag.ToString() == "0")
            {
                //切换标识
                btnPhotograph.Tag = "1";

                //显示重拍
                btnPhotograph.ContentText = Application.Current.Resources["reTake"].ToString();

                //获取视频帧
                GetVideoFrame();

                //隐藏视频
                videoPlayer.Visibility = Visibility.Collapsed;

                //暂停
                videoPlayer.Pause();
            }
            else
            {
                //隐藏预览图
                imgPreview.Visibility = Visibility.Collapsed;

                //显示视频
                videoPlayer.Visibility = Visibility.Visible;

                //切换标识
                btnPhotograph.Tag = "0";

                //显示拍照
                btnPhotograph.ContentText = Application.Current.Resources["takePhoto"].ToString();

                //继续
                videoPlayer.Play();
            }
        }

        /// <summary>
        /// 摄像头切换
        /// </summary>
        private void CbCamera_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //隐藏播放器
            videoPlayer.Visibility = Visibility.Collapsed;

            //停止
            videoPlayer.Stop();

            //摄像头参数
            if (cbCamera.SelectedItem != null)
            {
                //摄像头
                videoPlayer.VideoCaptureSource = cbCamera.SelectedItem.ToString();

                //继续
                videoPlayer.Play();

                //显示播放器
                videoPlayer.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 路径是否位于指定目录内
        /// </summary>
        private static bool IsPathUnderFolder(string path, string baseDir)
        {
            // A null or empty path counts as outside any folder.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            try
            {
                // An empty baseDir means the current working directory.
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
                // The trailing separator stops a sibling folder with the same prefix from
                // matching; with root "D:\Media\" the path "D:\Media2\a.jpg" is rejected, while
                // "D:\Media\a.jpg" passes.
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                string full = Path.GetFullPath(path);
                // Both sides are fully resolved, so "Media\..\x.jpg" resolves outside the root and
                // fails. The comparison ignores case, as Windows paths do.
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Invalid characters, unsupported formats and over-long paths all end here as "not
                // inside".
                return false;
            }
        }

        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="source">原图</param>
        /// <param name="dWidth">宽度</param>
        /// <param name="dHeight">高度</param>
        /// <param name="newFile">新图</param>
        /// <returns>是否成功</returns>
        private bool CompressImg(string source, int dWidth, int dHeight, string newFile)
        {
            // Any failure returns false, and the caller then falls back to a plain copy of the
            // original.
            try
            {
                //字节
                byte[] fileByte = File.ReadAllBytes(source);

                //新图
                newFile = newFile.Replace("/", "\\");

                // The geometry without IgnoreAspectRatio fits the image inside dWidth by dHeight
                // while keeping its proportions, so only one side reaches the limit unless the
                // image is square.
                using (MagickImage image = new MagickImage(fileByte))
                {
                    //图片大小
                    MagickGeometry mg = new MagickGeometry(dWidth, dHeight)
                    {
                        //同比例
                        IgnoreAspectRatio = false
                    };

                    //比例
                    image.Resize(mg);

                    //写入
                    image.Write(newFile);
                }

                // The output format follows from the extension of newFile.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
