/*
 * Chooses the background brush for a screen-control item from its state string. When
 * ClientAuthority is 0 the result is always white. Otherwise states 1 and 3 give a light blue,
 * state 2 gives a strong blue, and any other state gives white.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using DataCache;

namespace View.Converter
{
    /// <summary>
    /// 节点边框背景转换器
    /// </summary>
    public class ScreenControlItemBorderBackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string v = value.ToString();
            // The authority check comes before any state test, so the state has no effect for that
            // client.
            if (CommonDC.Instance.ClientInfo.ClientAuthority == 0)
            {
                return Brushes.White;
            }
            if (v == "1" || v == "3")
            {
                // A new brush is built on each call.
                return new SolidColorBrush(Color.FromRgb(228, 242, 255));
            }
            else if (v == "2")//当前在播
            {
                return new SolidColorBrush(Color.FromRgb(18, 130, 241));
            }
            else
            {
                return Brushes.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
