/*
 * Shows the progress of a file transfer. It reads a direction type from values[0], the total size
 * from values[2] and the transferred size from values[3]. Before any bytes have moved, it shows a
 * waiting text for upload or download. After that it shows a percentage with two decimals.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    public class FileTransferLengthText : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Every bound value is read with ToString, so none of them may be null.
            var type = values[0].ToString();
            var type2 = values[1].ToString();
            var size = values[2].ToString();
            var currentSize = values[3].ToString();
            // If either size text is empty, the result is "0.00%" with no division.
            if (!string.IsNullOrEmpty(size) && !string.IsNullOrEmpty(currentSize))
            {
                var tsize = System.Convert.ToDouble(size);
                var currentTsize = System.Convert.ToDouble(currentSize);
                // When nothing has been transferred, type "1" shows waitUpload and type "2" shows
                // waitDownload; any other type gives null.
                if (currentTsize == 0)
                {
                    if (type == "1")
                    {
                        return Application.Current.Resources["waitUpload"].ToString();
                    }

                    if (type == "2")
                    {
                        return Application.Current.Resources["waitDownload"].ToString();
                    }
                    return null;
                }
                // For example, 512 of 2048 bytes gives (512 / 2048) * 100, which is shown as
                // "25.00%".
                return ((currentTsize / tsize) * 100).ToString("0.00") + "%";
            }
            return "0.00%";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
