/*
 * Picks the "applyGo" or "go" caption for an area join button, and the binding parameter decides
 * how the bound value is read. In mode "0" the value is treated as a user id. Any other mode
 * treats it as a flag whose text must be "True" to show "go".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DataCache;

namespace View.Converter
{
    /// <summary>
    /// 申请加入区域 会议室 按钮内容
    /// </summary>
    public class AreaGoContentText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the parameter and the value are read with ToString, so neither may be null.
            var mode = parameter.ToString();
            var valueText = value.ToString();
            if (mode == "0")
            {
                // The value "" or the logged-in user's own Id from AddressBookDC gives "go". Any
                // other id gives "applyGo".
                if (!string.IsNullOrEmpty(valueText) && valueText != AddressBookDC.Instance.LoginUser.Id)
                {
                    return Application.Current.Resources["applyGo"].ToString();
                }
                return Application.Current.Resources["go"].ToString();
            }
            else
            {
                if (valueText == "True")
                {
                    return Application.Current.Resources["go"].ToString();
                }
                return Application.Current.Resources["applyGo"].ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
