/*
 * Preview control for a chosen image. The constructor shows the file at the width and height given
 * in RECEIVE116, and UserControl_Loaded builds a timestamped name and local target path. Confirm
 * writes the output, notifies the host through TDManager, and closes through TDHelper. When
 * SIsPortrait is "1" it writes a large and a small copy and sends two 1013 messages. Otherwise it
 * saves a snapshot of the displayed image and sends one 300 message. Cancel closes without output.
 */
using DrareRa.Entity;
using CyroTro;
using ImageMagick;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DrareRa.Other
{
    /// <summary>
    /// ImagePreview.xaml 的交互逻辑
    /// </summary>
    public partial class ImagePreview : UserControl
    {
        private int parent;
        private string originImage;
        private RECEIVE116 receive116;
        private string fileExtension;
        //上传到服务器的文件名
        private string fileName;
        //上传到服务器文件的本地路径
        private string filePath;
        //缩略图文件名
        private string fileName_small;
        //缩略图文件的本地路径
        private string filePath_small;

        /// <summary>
        /// 图片预览
        /// </summary>
        /// <param name="imgSource">图片路径</param>
        /// <param name="r116">116对应的类</param>
        /// <param name="showParent">显示窗口的标记</param>
        public ImagePreview(string imgSource, RECEIVE116 r116, int showParent)
        {
            InitializeComponent();
            originImage = imgSource;
            receive116 = r116;
            // r116 must be non-null here, since NPhotosWidth and NPhotosHegih set the displayed
            // size.
            img.Width = r116.NPhotosWidth;
            img.Height = r116.NPhotosHegih;

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            //创建BitmapImage时CacheOption属性，可以用来控制此图片加载到内存后此图片是否继续与它的源有关联
            //当使用BitmapCacheOption.OnDemand作为枚举值的时候，此BitmapImage可能会与数据源一直保持关联
            //当使用BitmapCacheOption.OnLoad 作为枚举值的时候，图片加载后当前此图片将与它的数据源断开联系
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            // All bytes are read first and decoded during EndInit, so disposing the stream
            // afterwards does not break the bitmap, and the file is not kept open. Freeze makes
            // the bitmap read-only so other threads can use it.
            using (Stream stream = new MemoryStream(System.IO.File.ReadAllBytes(originImage)))
            {
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
            }

            img.Source = bitmap;

            parent = showParent;
            
        }
        /// <summary>
        /// 加载窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //获取文件扩展名
            fileExtension = originImage.Substring(originImage.LastIndexOf('.'));
            //构造上传到服务器的文件名,+上传时间精确到毫秒
            string time = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            // fileExtension keeps the dot, e.g. C:\pics\a.PNG gives .PNG. time is 17 digits
            // running from year to millisecond, so fileName is those digits plus .PNG. A path with
            // no dot makes Substring(-1) throw.
            fileName = time + fileExtension;

            //如果是008插入图片
            if (receive116 != null)
            {
                string fileDir = "";
                //是008
                if (receive116.SIsPortrait == "1")
                {
                    // Portrait output goes to File\UpLoad\Image under the media folder. A second
                    // path is built for the thumbnail, named time + _small + extension.
                    fileDir = @"File\UpLoad\Image";
                    filePath = Path.Combine(AppDataPathHelper.Instance.Media, fileDir, fileName);

                    fileName_small = time + "_small" + fileExtension;
                    filePath_small = Path.Combine(AppDataPathHelper.Instance.Media, fileDir, fileName_small);
                }
                else
                {
                    // Example: SLocalFileDir File/PhotosTmp becomes File/, and Path.Combine gives
                    // Media\File/ plus the name; a rooted subDir would make Path.Combine drop the
                    // media folder.
                    string subDir = receive116.SLocalFileDir.Replace("PhotosTmp", "");
                    filePath = Path.Combine(AppDataPathHelper.Instance.Media, subDir, fileName);
                    
                }
            }

        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // filePath is assigned only in UserControl_Loaded when receive116 is set, so this
            // handler depends on Loaded having run. Forward slashes from SLocalFileDir become
            // backslashes here.
            filePath = filePath.Replace("/", "\\");
            if (receive116 != null)
            {
                //不是008
                if (receive116.SIsPortrait != "1")
                {
                    //截图
                    DrawingVisual dv = new DrawingVisual();
                    using (DrawingContext dc = dv.RenderOpen())
                    {
                        // Drawing img through a VisualBrush with Stretch.None captures the control
                        // as displayed at its Width and Height, not the original file's pixels.
                        VisualBrush vb = new VisualBrush(img);
                        vb.Stretch = Stretch.None;

                        dc.DrawRectangle(vb, null, new Rect(0, 0, img.Width, img.Height));
                        dc.Close();
                    }
                    using (FileStream stream = new FileStream(filePath, FileMode.Create))
                    {
                        // The casts cut off fractions, e.g. 300.7 becomes 300. The output is 96
                        // DPI.
                        RenderTargetBitmap bmp = new RenderTargetBitmap((int)img.Width, (int)img.Height, 96, 96, PixelFormats.Pbgra32);
                        bmp.Render(dv);
                        // The encoder follows the extension that the file name and the host are given.
                        BitmapEncoder encoder = fileExtension.ToLower() switch
                        {
                            ".jpg" or ".jpeg" => new JpegBitmapEncoder(),
                            ".bmp" => new BmpBitmapEncoder(),
                            ".gif" => new GifBitmapEncoder(),
                            ".tif" or ".tiff" => new TiffBitmapEncoder(),
                            _ => new PngBitmapEncoder()
                        };
                        encoder.Frames.Add(BitmapFrame.Create(bmp));
                        encoder.Save(stream);
                        stream.Close();
                    }

                    // Message 300 carries the saved name with its extension and the extension
                    // alone, e.g. sSaveFileName = time + .png and sPM_GeShi = .png.
                    JObject obj = new JObject();
                    obj.Add("sSaveFileName", fileName);
                    obj.Add("sPM_GeShi", fileExtension);
                    string mes = JsonConvert.SerializeObject(obj);
                    TDManager.Instance.SentMessage(300, mes);

                    TDHelper.Instance.CloseMdi(this);
                }
                else//008头像
                {
                    filePath_small = filePath_small.Replace("/", "\\");
                    try
                    {
                        // 服务器需要大图和小图，大图需要的大小为宽度1242px，小图需要压缩的大小为宽度100px
                        int bigWidth = 1242;
                        int smallWidth = 100;
                        // Only width and height are needed here, to choose between resizing and
                        // copying.
                        MagickImage image = new MagickImage(originImage);
                        int width = image.Width;
                        int height = image.Height;
                        image.Dispose();//释放掉占用的【文件】

                        //压缩大图
                        if (width > bigWidth || height > bigWidth)
                        {
                            if (!CompressImg(originImage, bigWidth, bigWidth, filePath))
                            {
                                System.IO.File.Copy(originImage, filePath, true);
                            }
                        }
                        else
                        {
                            System.IO.File.Copy(originImage, filePath, true);
                        }

                        //压缩小图
                        if (width > smallWidth || height > smallWidth)
                        {
                            if (!CompressImg(originImage, smallWidth, smallWidth, filePath_small))
                            {
                                System.IO.File.Copy(originImage, filePath_small, true);
                            }
                        }
                        else
                        {
                            System.IO.File.Copy(originImage, filePath_small, true);
                        }

						//上传大图
						JObject obj1 = new JObject();
                        // Replace removes the extension text from the name. The 17 digits and
                        // _small contain no dot, so only the trailing extension is removed.
                        obj1.Add("sPostfix", fileExtension);
                        //不带扩展名的
                        obj1.Add("sSaveFileName", fileName.Replace(fileExtension, ""));
                        obj1.Add("bIsShrink", "1");
                        string mes1 = JsonConvert.SerializeObject(obj1);
                        
						//上传小图
						JObject obj2 = new JObject();
                        obj2.Add("sPostfix", fileExtension);
                        //不带扩展名的
                        obj2.Add("sSaveFileName", fileName_small.Replace(fileExtension, ""));
                        obj2.Add("bIsShrink", "2");
                        string mes2 = JsonConvert.SerializeObject(obj2);
                        // Both messages use 1013. The thumbnail message (bIsShrink 2) is sent
                        // before the large image message (bIsShrink 1).
                        TDManager.Instance.SentMessage(1013, mes2);
                        TDManager.Instance.SentMessage(1013, mes1);

                        TDHelper.Instance.CloseMdi(this);
                    }
                    catch (Exception)
                    {
                        // Any exception in this branch shows the localized uploadFileFailTip text
                        // and leaves the control open. This includes a failed copy.
                        CustomControl.InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                    }
                }

            }

        }

        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // Closes without writing a file or sending any message.
            TDHelper.Instance.CloseMdi(this);
        }

        /// <summary>
        /// 压缩图像
        /// </summary>
        /// <param name="source">原图地址</param>
        /// <param name="dWidth">输出图片宽度</param>
        /// <param name="dHeight">输出图片高度</param>
        /// <param name="newFile">新图地址</param>
        /// <returns></returns>
        private bool CompressImg(string source, int dWidth, int dHeight, string newFile)
        {
			try
			{
                // Reading the bytes first means ImageMagick decodes from memory and does not hold
                // the source file open.
                Byte[] imageData = File.ReadAllBytes(source);
                newFile = newFile.Replace("/", "\\");
                using (MagickImage image = new MagickImage(imageData))
                {
                    MagickGeometry size = new MagickGeometry(dWidth, dHeight);
                    //保持长宽比  (比方说dWidth dHeight与图片长宽都不一致， 那么这个表示将该图压缩到刚好小于dWidth dHeight)
                    size.IgnoreAspectRatio = false;
                    // The caller invokes this only when a side exceeds the bound, so Resize only
                    // shrinks here.
                    image.Resize(size);
                    image.Write(newFile);
                    return true;
                }
            }
            catch (Exception)
            {
                // Returning false on any failure lets the caller fall back to copying the original
                // file.
                return false;
            }
		}
	}
}
