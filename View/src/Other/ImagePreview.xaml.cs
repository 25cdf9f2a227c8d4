// Joined from CyroTro/src/Other/ImagePreview (the 3D program's copy): in the 2D program the
// engine messages go through the pipe and the page is an overlay of the settings window.
using Common;
using CustomControl;
using ImageMagick;
using View.Pipe;
using View.Setting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace View.Other
{
    /// <summary>
    /// ImagePreview.xaml 的交互逻辑
    /// </summary>
    public partial class ImagePreview : UserControl
    {
        /// <summary>
        /// Path of the picture the user chose. The constructor reads it for display, and Loaded and
        /// Confirm take its extension and copy or resize it from there.
        /// </summary>
        private string originImage;

        /// <summary>
        /// Engine request that sets the display size and the save path. SIsPortrait "1" selects the
        /// portrait branch, which writes a full and a small copy of the file. Any other value
        /// renders the shown image into one file under the folder from SLocalFileDir.
        /// </summary>
        Entity.RECEIVE116 receive116;
        string fileExtension;
        string fileName;
        string filePath;

        string fileName_small;
        string filePath_small;
        /// <summary>
        /// The image element takes the engine's pixel width and height rather than the bitmap's own
        /// size, and Confirm later renders the element at exactly that size.
        /// </summary>
        public ImagePreview(string imgSource, Entity.RECEIVE116 r116)
        {
            InitializeComponent();
            originImage = imgSource;
            receive116 = r116;
            //图像全分辨率显示时宽高跟原图无二
            img.Width = r116.NPhotosWidth;
            img.Height = r116.NPhotosHegih;

            //以下语句可在p.Source加载后不会被文件占用
            BitmapImage temp = new BitmapImage();
            temp.BeginInit();
            // OnLoad makes EndInit decode the whole stream at once, so the bitmap keeps no
            // reference to the MemoryStream that the using block disposes; Freeze then makes it
            // read-only.
            temp.CacheOption = BitmapCacheOption.OnLoad;
            using (Stream htmlStreamSource =
                    new MemoryStream(File.ReadAllBytes(originImage)))
            {
                temp.StreamSource = htmlStreamSource;
                temp.EndInit();
                temp.Freeze();
            }
            //再设置图像源
            img.Source = temp;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Keeps the dot: "photo.v2.png" gives ".png". A path with no dot makes LastIndexOf
            // return -1 and Substring throw.
            fileExtension = originImage.Substring(originImage.LastIndexOf('.'));
            DateTime dt = DateTime.Now;
            // Millisecond timestamp of 17 digits, so each opened preview gets its own name unless
            // two load in the same millisecond; the small copy reuses it, pairing "T.png" with
            // "T_small.png".
            string timestampPart = dt.ToString("yyyyMMddHHmmssfff");
            fileName = timestampPart + fileExtension;
            //图纸存盘绝对路径
            if (receive116 != null)
            {
                if (receive116.SIsPortrait == "1")//不是单纯的图纸（头像）的特殊处理
                {
                    string rltDir = @"File\UpLoad\Image";
                    filePath = System.IO.Path.Combine(AppDataPathHelper.Instance.Media,rltDir, fileName);
                    //需要同时保持两张图
                    fileName_small = timestampPart + "_small" + fileExtension;
                    filePath_small = System.IO.Path.Combine(AppDataPathHelper.Instance.Media,rltDir, fileName_small);
                }
                else
                {
                    //图纸存盘相对工程文件路径
                    string rltDir = receive116.SLocalFileDir.Replace("PhotosTmp", "");
                    // Every occurrence of "PhotosTmp" is removed from the engine's folder before
                    // it is combined under the Media root.
                    filePath = System.IO.Path.Combine(AppDataPathHelper.Instance.Media,rltDir, fileName);
                }
            }
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            filePath = filePath.Replace("/", @"\");
            if (receive116 == null)
            {
                return;
            }
            if (receive116.SIsPortrait != "1")
            {
                //用户设置的图片
                DrawingVisual dv = new DrawingVisual();
                using (DrawingContext dc = dv.RenderOpen())
                {
                    // Stretch.None draws the image at its natural size from the top-left corner,
                    // so the rectangle of img.Width by img.Height captures it without scaling.
                    VisualBrush v = new VisualBrush(img);
                    v.Stretch = Stretch.None;
                    dc.DrawRectangle(v, null, new Rect(0, 0, img.Width, img.Height));
                    dc.Close();
                }

                //以上兼容全分辨率的图片。以下用于保存图片
                using (FileStream ms = new FileStream(filePath, FileMode.Create))
                {
                    // At 96 DPI one device-independent unit is one pixel, so a 640 by 480 request
                    // renders a 640 by 480 bitmap; the casts drop any fraction.
                    RenderTargetBitmap rb2 = new RenderTargetBitmap((Int32)img.Width, (Int32)img.Height, 96, 96, PixelFormats.Pbgra32);
                    rb2.Render(dv);
                    // The encoder follows the extension that the file name and the host are given.
                    BitmapEncoder encoder = fileExtension.ToLower() switch
                    {
                        ".jpg" or ".jpeg" => new JpegBitmapEncoder(),
                        ".bmp" => new BmpBitmapEncoder(),
                        ".gif" => new GifBitmapEncoder(),
                        ".tif" or ".tiff" => new TiffBitmapEncoder(),
                        _ => new PngBitmapEncoder()
                    };
                    encoder.Frames.Add(BitmapFrame.Create(rb2));
                    encoder.Save(ms);
                    ms.Close();
                }

                JObject jsonObj1 = new JObject();
                jsonObj1.Add("sSaveFileName", fileName);
                jsonObj1.Add("sPM_GeShi", fileExtension);
                // The engine is told the saved name and extension under code 300 only after the
                // file is written, and then the overlay closes.
                PipeHelper.Instance.SendPipeContent(300, JsonConvert.SerializeObject(jsonObj1));
                SettingHelper.Instance.CloseMdi(this);
            }

            #region 多分辨率处理
            else
            {
                filePath_small = filePath_small.Replace("/", @"\");
                try
                {
                    // Bounding boxes for the two copies: 1242 by 1242 for the full one and 100 by
                    // 100 for the small one.
                    int maxLength = 1242;
                    int maxLength_small = 100;

                    using (var image = new MagickImage(originImage))
                    {
                        int originWidth = (int)image.Width;
                        int originHeight = (int)image.Height;
                        image.Dispose();
                        // Only a picture wider or taller than the box is resized, so 2000 by 1000
                        // becomes 1242 by 621. One that fits, or that fails to resize, is copied
                        // unchanged.
                        if (originWidth > maxLength || originHeight > maxLength)
                        {
                            if (!CompressImg(originImage, maxLength, maxLength, filePath))
                            {
                                File.Copy(originImage, filePath, true);
                            }
                        }
                        else
                        {
                            File.Copy(originImage, filePath, true);
                        }

                        // Same rule for the small copy: a 640 by 480 picture is copied as the full
                        // copy but shrunk to 100 by 75 here.
                        if (originWidth > maxLength_small || originHeight > maxLength_small)
                        {
                            if (!CompressImg(originImage, maxLength_small, maxLength_small, filePath_small))
                            {
                                File.Copy(originImage, filePath_small, true);
                            }
                        }
                        else
                        {
                            File.Copy(originImage, filePath_small, true);
                        }
                    }

                    // Both messages carry the name without its extension. bIsShrink "1" marks the
                    // full copy and "2" the small one, and the small copy's message is sent first.
                    JObject jsonObj1 = new JObject();
                    jsonObj1.Add("sPostfix", fileExtension);
                    jsonObj1.Add("sSaveFileName", fileName.Replace(fileExtension,""));
                    jsonObj1.Add("bIsShrink", "1");

                    JObject jsonObj2 = new JObject();
                    jsonObj2.Add("sPostfix", fileExtension);
                    jsonObj2.Add("sSaveFileName", fileName_small.Replace(fileExtension, ""));
                    jsonObj2.Add("bIsShrink","2");
                    PipeHelper.Instance.SendPipeContent((int)EventClass.ElmentEvents.UpLoadFile, JsonConvert.SerializeObject(jsonObj2));
                    PipeHelper.Instance.SendPipeContent((int)EventClass.ElmentEvents.UpLoadFile, JsonConvert.SerializeObject(jsonObj1));
                    SettingHelper.Instance.CloseMdi(this);
                }
                catch (Exception)
                {
                    // Any failure in reading, copying or sending shows the failure tip and leaves
                    // the overlay open.
                    InfoBox.Show(Application.Current.Resources["uploadFileFailTip"].ToString(), "", MessageBoxButton.OK);
                }            
            }
            #endregion
        }

        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            SettingHelper.Instance.CloseMdi(this);
        }

        private bool CompressImg(string source, int dWidth, int dHeight,string newFile)
        {
            try
            {
                // The bytes are read first, so ImageMagick works from memory rather than the
                // source file. Any exception returns false, and the caller copies the original
                // instead.
                byte[] fileBytes = File.ReadAllBytes(source);
                newFile = newFile.Replace("/", @"\");
                using (var image = new MagickImage(fileBytes))
                {
                    var size = new MagickGeometry((uint)dWidth, (uint)dHeight);
                    size.IgnoreAspectRatio = false;
                    image.Resize(size);
                    image.Write(newFile);
                    return true;
                }
            }
            catch (Exception)
            {
                return false; 
            }
        }
    }
}
