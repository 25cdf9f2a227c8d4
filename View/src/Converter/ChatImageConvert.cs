/*
 * Loads a chat image from a local file path as a small, frozen bitmap. The first bound value is a
 * message type and the second is the path. Only type "2" with an existing file yields an image;
 * every other case yields null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace View.Converter
{
    public class ChatImageConvert : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null path returns before ToString is called on it.
            if (values[1] == null)
            {
                return null;
            }
            var type = values[0].ToString();
            var imagePath = values[1].ToString();
            if (type == "2" && !string.IsNullOrEmpty(imagePath))
            {
                if (File.Exists(imagePath))
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    // With OnLoad, the whole stream is decoded during EndInit. That is why the
                    // FileStream can be disposed right after and the file is not kept open.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    // Only the width is set, so WPF scales the height to keep the aspect ratio,
                    // and the decoded bitmap stays small in memory.
                    bi.DecodePixelWidth = 200;
                    using (var fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                    {
                        bi.StreamSource = fs;
                        bi.EndInit();
                        // Freezing makes the bitmap immutable so it can be shared across threads.
                        bi.Freeze();
                    }
                    return bi;
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
