/*
 * Formats a byte count with 1024-based units, choosing the first unit that keeps the number under
 * 1024. For example, 1536 becomes "1.50KB", while 500 becomes "500B" with no fixed decimals.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace View.Converter
{
    public class FileLengthText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fileLengthText = "";
            // The class's own Convert method hides System.Convert, so the full name is needed.
            // Numeric types and numeric strings are both accepted.
            var number = System.Convert.ToDouble(value);
            // The thresholds are 1024 raised to the powers 1 through 5. Formatting with
            // ToString("0.00") uses the current thread culture, not the culture parameter.
            if (number < 1024d)
            {
                fileLengthText = number + "B";
            }
            else if (number < 1048576d)
            {
                fileLengthText = (number / 1024d).ToString("0.00") + "KB";
            }
            else if (number < 1073741824d)
            {
                fileLengthText = (number / 1024d / 1024d).ToString("0.00") + "MB";
            }
            else if (number < 1099511627776d)
            {
                fileLengthText = (number / 1024d / 1024d / 1024d).ToString("0.00") + "GB";
            }
            else if (number < 1125899906842624d)
            {
                fileLengthText = (number / 1024d / 1024d / 1024d / 1024d).ToString("0.00") + "TB";
            }
            else
            {
                // Any count of 1024^5 bytes or more is shown in PB, however large it is.
                fileLengthText = (number / 1024d / 1024d / 1024d / 1024d / 1024d).ToString("0.00") + "PB";
            }
            return fileLengthText;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
