/*
 * Picks the label for a screen-control item from localized strings in the application resources.
 * The bound value is the state and the converter parameter is the mode. States 1 and 3 map to the
 * disabling and enabling strings in both modes; only the fallback label depends on the mode.
 */
using DataCache;
using System;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    /// <summary>
    /// 节点文本转换器
    /// </summary>
    public class ScreenControlItemTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string v = value.ToString();
            // Parameter "0" falls back to shareScreen; any other parameter falls back to
            // liveVideo.
            if (parameter.ToString() == "0")
            {
                if (v == "1")
                {
                    // The resource lookup is converted with ToString, so each key used here must
                    // exist in Application.Current.Resources.
                    return Application.Current.Resources["disabling"].ToString();
                }
                else if (v == "3")
                {
                    return Application.Current.Resources["enabling"].ToString();
                }
                else
                {
                    return Application.Current.Resources["shareScreen"].ToString();
                }
            }
            else
            {
                if (v == "1")
                {
                    return Application.Current.Resources["disabling"].ToString();
                }
                else if (v == "3")
                {
                    return Application.Current.Resources["enabling"].ToString();
                }
                else
                {
                    return Application.Current.Resources["liveVideo"].ToString();
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack returns null, so the label only flows from source to target.
            return null;
        }
    }
}
