/*
 * Chooses the "go" or "applyGo" caption for a meeting room button. It uses a role flag in
 * values[0], the isCanAddMeeting value in values[1] and the authority list held by OfficeAreaDC.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DataCache;

namespace View.Converter
{
    /// <summary>
    /// 会议室 按钮内容
    /// </summary>
    public class MeetingRoomGoContentText : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values are read with ToString, so neither may be null.
            var irole = values[0].ToString();
            var isCanAddMeeting = values[1].ToString();
            //判断
            if (!string.IsNullOrEmpty(irole) && irole == "True")
            {
                return Application.Current.Resources["go"].ToString();
            }
            //判断
            if (OfficeAreaDC.Instance.Authorities != null)
            {
                // Authority "28" gives "go" only when isCanAddMeeting is "1", and authority "29"
                // gives "go" only when it is anything else. For example, holding only "28" with
                // isCanAddMeeting "0" gives "applyGo".
                if (OfficeAreaDC.Instance.Authorities.Contains("28") && isCanAddMeeting == "1")
                {
                    return Application.Current.Resources["go"].ToString();
                }
                else if (OfficeAreaDC.Instance.Authorities.Contains("29") && isCanAddMeeting != "1")
                {
                    return Application.Current.Resources["go"].ToString();
                }
                else
                {
                    return Application.Current.Resources["applyGo"].ToString();
                }
            }
            else
            {
                // When OfficeAreaDC has no authority list, every non-"True" role gets "applyGo".
                return Application.Current.Resources["applyGo"].ToString();
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
