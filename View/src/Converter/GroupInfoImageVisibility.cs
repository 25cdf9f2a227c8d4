/*
 * Decides whether a group info image is visible from two bound values, a state flag and a text.
 * The binding parameter "0", "1" or "2" selects the rule.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    public class GroupInfoImageVisibility : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            #region 过滤值
            // The defaults, state "True" and an empty text, apply when a bound value is null or
            // unset. This makes an unresolved state binding hide the image in modes "0" and "1".
            string state = "True";
            object value1 = values[0];
            if (value1 != System.Windows.DependencyProperty.UnsetValue && value1 != null)
            {
                state = value1.ToString();
            }
            string text = "";
            object value2 = values[1];
            if (value2 != System.Windows.DependencyProperty.UnsetValue && value2 != null)
            {
                text = value2.ToString();
            }
            // The parameter is read with ToString, so it may not be null.
            var type = parameter.ToString();
            #endregion

            #region 判断
            // Mode "2" ignores the state and is visible exactly when the text is empty.
            if (type == "2")
            {
                if (string.IsNullOrEmpty(text))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }

            // In every mode other than "2", a "True" state hides the image.
            if (state == "True")
            {
                return Visibility.Collapsed;
            }

            // With state "False" and an empty text, mode "0" gives Visible while mode "1" gives
            // Collapsed.
            if (string.IsNullOrEmpty(text) && type == "0")
            {
                return Visibility.Visible;
            }

            if (!string.IsNullOrEmpty(text) && type == "1")
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
            #endregion
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
