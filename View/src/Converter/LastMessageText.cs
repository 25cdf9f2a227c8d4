/*
 * Turns a CHATMESSAGE into the short preview text for its last message: fixed labels for the
 * image, file and voice-call types, and for any other type the message text with emoticon codes
 * swapped for one label and cut to 20 characters. Labels follow Common.Host.language, which
 * Convert compares with "0" for the fixed labels and with "1" for the emoticon label, so any other
 * value gives English placeholders with the Chinese emoticon label. The emoticon codes come from
 * the static list that GetAllFaceKey fills once.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace View.Converter
{
    public class LastMessageText : IValueConverter
    {
        /// <summary>
        /// 所有表情的代表字符
        /// </summary>
        static List<string> AllFaceKey = new List<string>();

        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a CHATMESSAGE, null included, yields null.
            CHATMESSAGE chatMsg = value as CHATMESSAGE;
            if (chatMsg != null)
            {
                //图片聊天消息
                if (chatMsg.ChatType == "2")
                {
                    if (Common.Host.language == "0")
                    {
                        return "[图片]";
                    }
                    else
                    {
                        return "[Image]";
                    }
                }
                //文件聊天消息
                else if (chatMsg.ChatType == "3")
                {
                    if (Common.Host.language == "0")
                    {
                        return "[文件]";
                    }
                    else
                    {
                        return "[File]";
                    }
                }
                else if (chatMsg.ChatType == "4")
                {
                    if (Common.Host.language == "0")
                    {
                        return "[语音通话]";
                    }
                    else
                    {
                        return "[VoiceCall]";
                    }
                }
                //文字聊天消息
                else
                {
                    // A null text becomes empty, so the result is "" rather than null.
                    string msg = chatMsg.TxtMessage ?? "";                    //如果有表情，将表情的代表字符替换为xx表情
                    string faceKey = "[表情]";
                    if (Common.Host.language == "1")
                    {
                        faceKey = "[emoji]";
                    }

                    foreach (string key in GetAllFaceKey())
                    {
                        msg = msg.Replace(key, faceKey);
                    }
                    // The cut comes after replacement and counts the labels: a 25-character result
                    // becomes its first 20 characters plus "...", 23 in all.
                    if (msg.Length > 20)
                    {
                        msg = msg.Substring(0, 20) + "...";
                    }
                    return msg;
                }
            }
            return null;
        }
        #endregion


        #region IValueConverter 成员

        /// <summary>
        /// Conversion back is not supported; it returns null for any input.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }


        #endregion

        /// <summary>
        /// 获取所有表情的代表字符
        /// </summary>
        public static List<string> GetAllFaceKey()
        {
            // The list is filled on the first call and the same instance is returned afterwards,
            // 20 codes in all; callers share it, so changes made to it affect later conversions.
            if (AllFaceKey.Count > 0)
            {
                return AllFaceKey;
            }
            AllFaceKey.Add("[微笑]");
            AllFaceKey.Add("[色]");
            AllFaceKey.Add("[流泪]");
            AllFaceKey.Add("[害羞]");
            AllFaceKey.Add("[大哭]");
            AllFaceKey.Add("[尴尬]");
            AllFaceKey.Add("[呲牙]");
            AllFaceKey.Add("[可爱]");
            AllFaceKey.Add("[头晕]");
            AllFaceKey.Add("[亲亲]");
            AllFaceKey.Add("[笑哭]");
            AllFaceKey.Add("[斜眼笑]");
            AllFaceKey.Add("[调皮]");
            AllFaceKey.Add("[捂脸]");
            AllFaceKey.Add("[OK]");
            AllFaceKey.Add("[抱拳]");
            AllFaceKey.Add("[感谢]");
            AllFaceKey.Add("[强]");
            AllFaceKey.Add("[加油]");
            AllFaceKey.Add("[胜利]");

            return AllFaceKey;
        }
    }
}
