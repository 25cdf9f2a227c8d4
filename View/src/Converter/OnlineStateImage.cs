/*
 * Chooses an online status icon from four bound values: a device type, an outside flag, a login
 * flag and the ContentControl used for resource lookup. A logged-in "windows" device gets pcOnline
 * or pcOnlineDeparture depending on the outside flag. A logged-in "ios" or "android" device gets
 * phoneOnline, and every other case returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace View.Converter
{
    public class OnlineStateImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null)
            {
                return null;
            }
            // ToLower makes the device match ignore case, so "Windows" and "WINDOWS" both match
            // "windows".
            var devType = values[0].ToString().ToLower();
            // The outside and login values are read with ToString, so neither may be null.
            var isOutside = values[1].ToString();
            var isLogin = values[2].ToString();
            // A UserControl derives from ContentControl, so passing the hosting UserControl works.
            // A null result here makes FindResource throw.
            var uc = values[3] as ContentControl;
            #region 获取图片资源
            if (!string.IsNullOrEmpty(devType) && !string.IsNullOrEmpty(isLogin) && isLogin == "True")
            {
                if (devType == "windows")
                {
                    // A Windows device whose outside flag is neither "True" nor "False" gets no
                    // icon.
                    if (!string.IsNullOrEmpty(isOutside))
                    {
                        if (isOutside == "False")
                        {
                            return uc.FindResource("pcOnline") as ImageSource;
                        }
                        else if (isOutside == "True")
                        {
                            return uc.FindResource("pcOnlineDeparture") as ImageSource;
                        }
                    }
                }
                else if (devType == "ios" || devType == "android")
                {
                    return uc.FindResource("phoneOnline") as ImageSource;
                }
            }
            return null;
            #endregion
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
