/*
 * Chooses the border brush for a screen-control item from its state string and the client's
 * authority. States 1 and 3 get a highlight colour: a red tone when ClientAuthority is 0 and a
 * blue tone otherwise. Every other state gets a grey.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using DataCache;

namespace View.Converter
{
    /// <summary>
    /// 节点边框前景色转换器
    /// </summary>
    public class ScreenControlItemBorderBorderBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string v = value.ToString();
            if (v == "1" || v == "3")
            {
                // Inside each state branch the authority test picks between two colours, so there
                // are four possible results in all.
                if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
                {
                    return new SolidColorBrush(Color.FromRgb(179, 34, 22));
                }
                return new SolidColorBrush(Color.FromRgb(166, 202, 239));
            }
            else
            {
                // The two greys differ only slightly: RGB 221 for authority 0 and 204 otherwise.
                if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
                {
                    return new SolidColorBrush(Color.FromRgb(221, 221, 221));
                }
                return new SolidColorBrush(Color.FromRgb(204, 204, 204));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
