/*
 * Turns a draft's list of CPData pieces into a one-line preview string. Plain text pieces are
 * appended as they are. A text piece containing both '[' and ']' is replaced by the emotionsTxt
 * resource, and image or file pieces add imgTxt or fileTxt.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    public class DraftMessageFormat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var content = "";
            // The value must be a List<CPData>. With the `as` cast, any other value becomes null
            // and the foreach throws.
            foreach (var item in value as List<CPData>)
            {
                // A piece whose text is exactly Environment.NewLine is not shown as text; it drops
                // through to the image and file checks.
                if (item.Txt != null && item.Txt != Environment.NewLine)
                {
                    // The whole piece is replaced, so "hi [smile]" contributes only the
                    // emotionsTxt text, and "hi" is not shown.
                    if (item.Txt.Contains('[') && item.Txt.Contains(']'))
                    {
                        content += Application.Current.Resources["emotionsTxt"].ToString();
                    }
                    else
                    {
                        content += item.Txt;
                    }
                }
                else if (item.Img != null)
                {
                    content += Application.Current.Resources["imgTxt"].ToString();
                }
                else if (item.FilePath != null)
                {
                    content += Application.Current.Resources["fileTxt"].ToString();
                }
            }
            return content;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
