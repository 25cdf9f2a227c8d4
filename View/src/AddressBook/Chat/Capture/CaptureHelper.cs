using System;

namespace View.AddressBook.Chat.Capture
{
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Drawing;
    using System.Windows.Interop;
    using System.Windows.Media;

    /// <summary>
    /// 截图帮助类
    /// </summary>
    public class CaptureHelper
    {
        /// <summary>
        /// 捕捉屏幕图片
        /// </summary>
        /// <param name="x">起始x坐标</param>
        /// <param name="y">起始y坐标</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <returns></returns>
        public static BitmapSource CaptureScreen(double x,double y,double width,double height)
        {
            //创建一个画板，指向屏幕
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            //根据dpi计算得到实际屏幕的宽高
            float scalingX = g.DpiX / 96;
            //回收画板
            g.Dispose();

            // Coordinates arrive in WPF units of 1/96 inch; DpiX/96 turns them into physical
            // pixels. At 144 DPI the factor is 1.5, so x=100 becomes 150. The same factor scales
            // both axes, and the cast drops any fraction.
            x = (int)(x * scalingX);
            y = (int)(y * scalingX);
            width = (int)(width * scalingX);
            height = (int)(height * scalingX); ;

            int StartX = Convert.ToInt32(x);//起始坐标X
            int StartY = Convert.ToInt32(y);//起始坐标Y

            int W_Width = Convert.ToInt32(width);
            int W_Height = Convert.ToInt32(height);
            using (Bitmap b = new Bitmap(W_Width, W_Height))
            using (Graphics g1 = Graphics.FromImage(b))
            {
                // Copies the screen rectangle starting at (StartX, StartY) to the bitmap's origin,
                // so the bitmap holds exactly the selected area.
                g1.CopyFromScreen(StartX, StartY, 0, 0, new System.Drawing.Size(W_Width, W_Height));
                // The conversion runs inside the using block, so g1 and b are disposed only after
                // the pixels have been read.
                return BitmapToBitmapSource (b);
            }
        }

        /// <summary>
        /// Bitmap=>BitmapSource
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static BitmapSource BitmapToBitmapSource(Bitmap bmp)
        {
            // Int32Rect.Empty takes the whole HBITMAP, and the empty size options keep its pixel
            // size. The BitmapSource copies the pixels, so the HBITMAP is deleted afterwards.
            IntPtr hBitmap = bmp.GetHbitmap();
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            return source;
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// 截图-》BitmapSource
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="StartX"></param>
        /// <param name="StartY"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        public static BitmapSource Cut(BitmapSource bitmap, int StartX, int StartY, int iWidth, int iHeight)
        {
            // A width or height of zero or less returns null before any clamping.
            if (iWidth <= 0 || iHeight <= 0)
            {
                return null;
            }
            else//Create image.
            {
                
                try
                {
                    // The start point is clamped into the image: X to 2 through Width-1, and Y to
                    // 0 through Height-1.
                    if (StartX < 2)
                    {
                        StartX = 2;
                    }
                    if (StartX >= bitmap.Width)
                    {
                        StartX = (int)bitmap.Width - 1;
                    }
                    if (StartY < 0)
                    {
                        StartY = 0;
                    }
                    if (StartY >= bitmap.Height)
                    {
                        StartY = (int)bitmap.Height - 1;
                    }
                    // The size shrinks so the region ends one pixel before the right or bottom
                    // edge. With Width 100, StartX 90 and iWidth 20, iWidth becomes 9.
                    if (StartX + iWidth >= bitmap.Width)
                    {
                        iWidth = (int)(bitmap.Width - StartX - 1);
                    }
                    if (StartY + iHeight >= bitmap.Height)
                    {
                        iHeight = (int)(bitmap.Height - StartY - 1);
                    }
                    Int32Rect cropFromRect = new Int32Rect(StartX, StartY, iWidth, iHeight);
                    // Bytes per row come from the source format, which the cut keeps. At 32 bpp, a
                    // width of 9 gives a stride of 36.
                    int stride = bitmap.Format.BitsPerPixel * cropFromRect.Width / 8;  // for 32bpp images, iWidth*4. This pattern works for almost any pixel format 
                    byte[] cropengImageData = new byte[cropFromRect.Height * stride];  // create an array to hold image data 
                    //Now, we copy the pixels to the byte array: 
                    bitmap.CopyPixels(cropFromRect, cropengImageData, stride, 0);
                    var img = BitmapSource.Create(iWidth, iHeight, 0, 0, bitmap.Format, bitmap.Palette, cropengImageData, stride);
                    return img;
                }
                catch
                {
                    // Any failure while copying or creating the image also yields null.
                    return null;
                }
            }
        }

        /// <summary>
        /// 截图-》Bitmap
        /// </summary>
        /// <param name="b"></param>
        /// <param name="StartX"></param>
        /// <param name="StartY"></param>
        /// <param name="iWidth"></param>
        /// <param name="iHeight"></param>
        /// <returns></returns>
        public static Bitmap Cut(Bitmap b, int StartX, int StartY, int iWidth, int iHeight)
        {
            if (b == null)
            {
                return null;
            }
            int w = b.Width;
            int h = b.Height;
            // A start past the right or bottom edge returns null.
            if (StartX >= w || StartY >= h)
            {
                return null;
            }
            // Here the size is clipped exactly to the edge. With w 100, StartX 90 and iWidth 20,
            // iWidth becomes 10.
            if (StartX + iWidth > w)
            {
                iWidth = w - StartX;
            }
            if (StartY + iHeight > h)
            {
                iHeight = h - StartY;
            }

            try
            {
                // The output is always 24bpp RGB, so any alpha channel is dropped.
                Bitmap bmpOut = new Bitmap(iWidth, iHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                Graphics g = Graphics.FromImage(bmpOut);
                // The source and destination rectangles have the same size, so pixels are copied
                // one to one with no scaling.
                g.DrawImage(b, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(StartX, StartY, iWidth, iHeight), GraphicsUnit.Pixel);

                g.Dispose();
                return bmpOut;

            }
            catch (Exception)
            {
                // Bitmap creation throws for a non-positive size, and that case ends here as null.
                return null;
            }
        }

        /// <summary>
        /// BitmapSource=》Bitmap
        /// </summary>
        /// <param name="bitmapSource"></param>
        /// <returns></returns>
        public static Bitmap BitmapSourceToBitmap(BitmapSource bitmapSource)
        {
            using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
            {
                // The image is converted by encoding it to BMP in memory and letting
                // System.Drawing decode that stream.
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapSource));
                enc.Save(outStream);
                // GDI+ reads a bitmap made from a stream from that stream for the bitmap's whole
                // life, so a copy that holds its own pixels is returned before the stream closes.
                using (System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(outStream))
                {
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(decoded);
                    outStream.Close();
                    return bitmap;
                }
            }
        }

        /// <summary>
        /// 复制Bitmap图片
        /// </summary>
        /// <param name="sourceBitmap"></param>
        /// <returns></returns>
        public static Bitmap DeepClone(Bitmap sourceBitmap)
        {
            // A full-size rectangle with the same pixel format returns a new Bitmap of identical
            // size and format.
            return sourceBitmap.Clone(new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height), sourceBitmap.PixelFormat);
        }
    }
}
