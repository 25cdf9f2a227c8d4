/*
 * Multi-binding converter that turns a text value into a FlowDocument. Each bracketed token with a
 * matching face_ resource becomes a 20×20 image, and everything else stays as text. The second
 * binding value must be the CCRichTextBox to fill, because AddRecord assigns the new document to
 * it and also returns it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using CustomControl;

namespace View.Converter
{
    public class RichTextBoxDocument : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                        System.Globalization.CultureInfo culture)
        {
            String strText = "";
            // An unset or null text gives null instead of a document.
            if (values[0] != DependencyProperty.UnsetValue && values[0] != null)
            {
                strText = values[0].ToString();
                CCRichTextBox rtb = values[1] as CCRichTextBox;
                return AddRecord(strText, rtb);
            }
            else
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                        object parameter,System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Example: for "hi [smile] x [y", the first pass adds the run "hi " and looks up
        /// face_smile. If it exists an image is added, otherwise the literal "[smile]". That leaves
        /// " x [y". The loop then stops because no ] follows the [, and the tail is added as plain
        /// text.
        /// </summary>
        private FlowDocument AddRecord(string lastTxt, CCRichTextBox ccrtb)
        {
            var s = "[";
            var e = "]";
            var faceDocument = new FlowDocument();
            var newParagraph = new Paragraph();
            faceDocument.Blocks.Add(newParagraph);
            ccrtb.Document = faceDocument;
            // The loop runs only while a ] appears after the first [; a ] before any [ stays in
            // the leading text run.
            while (lastTxt.IndexOf(s) >= 0 && lastTxt.IndexOf(e, lastTxt.IndexOf(s)) >= 0)
            {
                // Run and InlineUIContainer constructors given ContentEnd append themselves there,
                // so these locals are never read again.
                var run = new Run(lastTxt.Substring(0, lastTxt.IndexOf(s)), faceDocument.ContentEnd);
                lastTxt = lastTxt.Substring(lastTxt.IndexOf(s));
                var key = lastTxt.Substring(1, lastTxt.IndexOf(e) - 1);
                var sKey = "face_" + key;
                //判断资源字典里是否存在表情资源
                if (Application.Current.Resources.Contains(sKey))
                {
                    var img = new Image
                        {
                            Width = 20,
                            Height = 20,
                            Margin = new Thickness(2),
                            Uid = key,
                            Source = Application.Current.Resources[sKey] as BitmapImage
                        };
                    var img1 = new InlineUIContainer(img, faceDocument.ContentEnd);
                    lastTxt = lastTxt.Substring(lastTxt.IndexOf(e) + 1);
                }
                else
                {
                    // Tokens with no face resource keep their brackets and are written out as
                    // text.
                    var tempLoc = lastTxt.IndexOf(e) + 1;
                    var run1 = new Run(lastTxt.Substring(0, tempLoc), faceDocument.ContentEnd);
                    lastTxt = lastTxt.Substring(tempLoc);
                }
            }
            if (lastTxt != "")
            {
                var run = new Run(lastTxt, faceDocument.ContentEnd);
            }
            return faceDocument;
        }
    }
}
