/*
 * Picks the image resource for a music play mode. Mode "1" gives sxbf, "2" gives lbxh and "3"
 * gives dqxh, and any other value gives sjbf. These are the same mode values MusicPlayModeText
 * uses.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    public class MusicPlayModeImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var playmode = value.ToString();
            if (playmode == "1")
            {
                // The ResourceDictionary indexer returns null for a missing key instead of
                // throwing, and the resource is returned without a cast.
                return Application.Current.Resources["sxbf"];
            }
            if (playmode == "2")
            {
                return Application.Current.Resources["lbxh"];
            }
            if (playmode == "3")
            {
                return Application.Current.Resources["dqxh"];
            }
            return Application.Current.Resources["sjbf"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
