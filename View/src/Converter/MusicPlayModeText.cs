/*
 * Picks the text resource for a music play mode. Modes "1" through "3" map to sequentialPlay,
 * listLoop and singleLoop.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    public class MusicPlayModeText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString lets an integer 2 and a string "2" match alike, but a null value throws.
            var playmode = value.ToString();
            if (playmode == "1")
            {
                return Application.Current.Resources["sequentialPlay"];
            }
            if (playmode == "2")
            {
                return Application.Current.Resources["listLoop"];
            }
            if (playmode == "3")
            {
                return Application.Current.Resources["singleLoop"];
            }
            // Every value other than "1" to "3", including "0", shows randomPlay.
            return Application.Current.Resources["randomPlay"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
