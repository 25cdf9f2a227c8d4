/*
 * Chooses an icon for a chat file message from two bound values. values[0] is a FileType, and
 * values[1] is the UserControl whose resources are searched. The enum cases are grouped by
 * category, and each group maps to one named ImageSource resource. Any FileType not listed gets
 * chat_file_unknown.
 */
using CustomControl;
using CustomEnum;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace View.Converter
{
    /// <summary>
    /// The class is internal, so it can only be used from within this assembly.
    /// </summary>
    internal class FileTypeImage : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null type returns no icon before the unboxing cast below, which would throw on
            // null.
            if (values[0] == null)
            {
                return null;
            }
            // The unboxing cast requires a boxed FileType exactly; for example, a boxed int throws
            // here.
            var fileType = (FileType)values[0];
            // The `as` cast gives null if values[1] is not a UserControl, and the FindResource
            // calls below would then throw. So the binding must pass the hosting control itself.
            var uc = values[1] as UserControl;
            switch (fileType)
            {
                #region 音乐
                case FileType.Audio_mp3:
                case FileType.Audio_wav:
                case FileType.Audio_ogg:
                    // FindResource searches the control, its ancestors and the application
                    // resources, and throws if the key is not found anywhere. The `as ImageSource`
                    // turns a found resource of another type into null.
                    return uc.FindResource("chat_file_music") as ImageSource;
                #endregion

                #region 视频
                case FileType.Video_mp4:
                case FileType.Video_mov:
                case FileType.Video_mpg:
                case FileType.Video_avi:
                case FileType.Video_flv:
                case FileType.Video_rm:
                    return uc.FindResource("chat_file_video") as ImageSource;
                #endregion

                #region 图片
                case FileType.Picture_png:
                case FileType.Picture_jpg:
                case FileType.Picture_bmp:
                case FileType.Picture_gif:
                case FileType.Picture_jpeg:
                case FileType.Picture_ico:
                    return uc.FindResource("chat_file_pic") as ImageSource;
                #endregion

                #region 文本文件
                case (FileType.Text_txt):
                    return uc.FindResource("chat_file_txt") as ImageSource;
                #endregion

                #region word
                case FileType.Word_doc:
                case FileType.Word_docx:
                    return uc.FindResource("chat_file_word") as ImageSource;
                #endregion

                #region excel
                case FileType.Excel_xls:
                case FileType.Excel_xlsx:
                    return uc.FindResource("chat_file_excel") as ImageSource;
                #endregion

                #region pdf
                case (FileType.Pdf_pdf):
                    return uc.FindResource("chat_file_pdf") as ImageSource;
                #endregion

                #region ppt
                case FileType.PPT_ppt:
                case FileType.PPT_pptx:
                    return uc.FindResource("chat_file_ppt") as ImageSource;
                #endregion

                #region 压缩文件
                case FileType.Compression_zip:
                case FileType.Compression_rar:
                    return uc.FindResource("chat_file_compression") as ImageSource;
                #endregion
                // Any FileType without a case here lands in this branch, including enum members
                // added later, and shows the unknown-file icon.
                default:
                    #region 未知文件
                    return uc.FindResource("chat_file_unknown") as ImageSource;
                    #endregion
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
