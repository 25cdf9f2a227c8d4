/*
 * Picks the foreground brush for a name or group tag. An unselected tag is always gray-blue (148,
 * 162, 180). A selected tag is blue (18, 130, 241) when it is a message sub-tag and dark gray (51,
 * 51, 51) otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace View.Converter
{
    public class NameGroupTagForeground : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values are compared as text against "True", so bound bools work, but a null
            // value throws on ToString.
            var isSelected = values[0].ToString();
            var isMessageSubTag = values[1].ToString();
            if (isSelected == "True")
            {
                //选中
                if (isMessageSubTag == "True")
                {
                    return new SolidColorBrush(Color.FromRgb(18, 130, 241));
                }
                else
                {
                    // A selected tag that is not a message sub-tag uses the same dark gray as
                    // regular text.
                    return new SolidColorBrush(Color.FromRgb(51, 51, 51));
                }
            }
            else
            {
                //未选中
                return new SolidColorBrush(Color.FromRgb(148, 162, 180));
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
