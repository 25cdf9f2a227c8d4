/*
 * Maps a message list item's background state to a brush. State "1" gives a light gray (248),
 * states "2" and "3" give a darker gray (233), and anything else, including "0", gives white.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using DataCache;

namespace View.Converter
{
    public class ItemSelectBackground : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is read with ToString, so an integer or a string state both work, but null
            // throws.
            string updatePawnMsgState = value.ToString();//消息列表项背景色变更状态（0默认状态值，1初始化，2点击，3新消息）
            #region 列表项点击背景变色
            if (updatePawnMsgState == "1")
            {
                // A new brush is created on each call; the white fallback is the shared, frozen
                // Brushes.White.
                return new SolidColorBrush(Color.FromRgb(248, 248, 248));
            }
            else if (updatePawnMsgState == "2")//选中某项
            {
                return new SolidColorBrush(Color.FromRgb(233, 233, 233));
            }
            else if (updatePawnMsgState == "3")//新消息消息
            {
                return new SolidColorBrush(Color.FromRgb(233, 233, 233));
            }
            return Brushes.White;
            #endregion
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
