/*
 * Turns a bound ContactInfo into its Name for display in the meeting-room views. An unset or null
 * value shows the fixed text "无管理员" instead. ConvertBack returns null, so the binding works in one
 * direction only.
 */
using CustomControl;
using Entity;
using System;
using System.Globalization;
using System.Windows.Data;

namespace View.Converter
{
    public class MeetingRoomManagerName : IValueConverter
    {
        //convert from source to target
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != System.Windows.DependencyProperty.UnsetValue && value != null)
            {
                return (value as ContactInfo).Name;
            }
            return "无管理员";
        }

        //convert from target to source
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
