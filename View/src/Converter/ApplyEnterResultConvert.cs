/*
 * Builds the notification text for an entry request in a multi-binding from three bound values: a
 * business type, an ApplyEnterResult and the other party's name. Type "0" maps six result cases to
 * application resource strings. Only the request line has the name appended. Any other type
 * handles just two cases, and every unmatched combination falls through to the applyToEnterOffice
 * text.
 */
using Entity;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace View.Converter
{
    public class ApplyEnterResultConvert: IMultiValueConverter
    {
        /// <summary>
        /// 消息通知“进入请求”显示文案
        /// 1、我申请进入“*****”
        /// 2、等待审核
        /// 3、"*****“邀请你加入
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            #region 过滤值
            // Every value is turned into text with ToString, so the binding must never supply null
            // here. An integer 0 and a string "0" both become "0", so either one selects the
            // single-request branch below.
            var businessType = values[0].ToString();//业务类型：0单对单请求,1区域申请
            // This is an unboxing cast, so values[1] must be a boxed ApplyEnterResult; an unset or
            // differently typed value throws here.
            var result = (ApplyEnterResult)values[1];//view层显示内容
            var name = values[2].ToString();//对方名称
            #endregion

            #region 处理结果
            if (businessType == "0")
            {
                switch (result)
                {
                    // In this branch the request line comes from Employee_Response. In the other
                    // branch Employer_Response plays that role.
                    case (ApplyEnterResult.Employee_Response):
                        return Application.Current.Resources["applyToEnter"].ToString() + name;
                    case (ApplyEnterResult.Employer_Response):
                        return Application.Current.Resources["waitResponse"].ToString();
                    case (ApplyEnterResult.Employer_Fail):
                        // This case returns a literal string rather than an application resource
                        // entry.
                        return "对方已拒绝";
                    case (ApplyEnterResult.Employer_Success):
                        return Application.Current.Resources["anotherAgreed"].ToString();
                    case (ApplyEnterResult.Employer_NotOffice):
                        return Application.Current.Resources["anotherNotInOffice"].ToString();
                    case (ApplyEnterResult.Employer_NotOnline):
                        return Application.Current.Resources["anotherNotOnline"].ToString();
                }
            }
            else
            {
                switch (result)
                {
                    // Only Employer_Response and Employer_Fail get their own text for non-"0"
                    // types.
                    case (ApplyEnterResult.Employer_Response):
                        return Application.Current.Resources["applyToEnter"].ToString() + name;
                    case (ApplyEnterResult.Employer_Fail):
                        return Application.Current.Resources["anotherCanceled"].ToString();
                }
            }
            // This is reached by any result the chosen branch doesn't handle; for example, type
            // "1" with Employer_Success shows applyToEnterOffice.
            return Application.Current.Resources["applyToEnterOffice"].ToString();
            #endregion
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
