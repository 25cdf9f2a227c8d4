/*
 * A WPF control holding display data for a file being sent: an image, a name and a size, all as
 * dependency properties for its default style to bind to.
 */
namespace CustomControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// 文件发送
    /// </summary>
    [Serializable] //序列化
    public class SendFileInfo : Control
    {
        static SendFileInfo()
        {
            // Points the default style key at this type so the theme style for SendFileInfo
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SendFileInfo), new FrameworkPropertyMetadata(typeof(SendFileInfo)));
        }

        public static readonly DependencyProperty FileImageProperty = DependencyProperty.Register("FileImage", typeof(ImageSource), typeof(SendFileInfo));

        public ImageSource FileImage
        {
            get { return GetValue(FileImageProperty) as ImageSource; }
            set { SetValue(FileImageProperty, value); }
        }

        public static readonly DependencyProperty FileNameProperty = DependencyProperty.Register("FileName", typeof(string), typeof(SendFileInfo));

        public string FileName
        {
            get { return GetValue(FileNameProperty) as string; }
            set { SetValue(FileNameProperty, value); }
        }

        /// <summary>
        /// FileSize is a string, so any unit or formatting is chosen by the caller; the getters
        /// return null while a property is unset.
        /// </summary>
        public static readonly DependencyProperty FileSizeProperty = DependencyProperty.Register("FileSize", typeof(string), typeof(SendFileInfo));

        public string FileSize
        {
            get { return GetValue(FileSizeProperty) as string; }
            set { SetValue(FileSizeProperty, value); }
        }
    }
}
