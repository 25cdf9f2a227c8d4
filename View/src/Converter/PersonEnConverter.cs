/*
 * Value converter that replaces every "人" in the bound value's text with a space followed by the
 * text of the application resource "peopleNum".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace View.Converter
{
    /// <summary>
    /// 用人替换peopleNum个数
    /// </summary>
    public class PersonEnConverter : IValueConverter
    {

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, "5人" becomes "5 " followed by that resource's text; conversion back
            // returns null.
            return value.ToString().Replace("人", " " + Application.Current.Resources["peopleNum"].ToString());
        }


        #endregion

        #region IValueConverter 成员

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }


        #endregion


    }
}
