/*
 * Base for event dispatchers. It reads the native string behind a twMeeting3DEvent, decodes it as
 * ANSI or UTF-8, and may parse it as JSON. The result goes to a delegate through DynamicInvoke. A
 * null delegate is skipped, and handler exceptions are logged instead of rethrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

using Newtonsoft.Json;

using Meeting3D;
using CyroTro.Helper;

namespace CyroTro.DataCache
{
    public class DataInterfaceBase
    {
        protected virtual void ExecuteEvent(Delegate d)
        {
            try
            {
                // DynamicInvoke wraps handler exceptions in TargetInvocationException, which the
                // catch logs. For a multicast delegate, a handler that throws stops the ones after
                // it.
                d?.DynamicInvoke();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(d.ToString() + "errorInfo：", ex);
            }
        }

        protected virtual void ExecuteEvent(twMeeting3DEvent data, Delegate d)
        {
            // The string is read before the try, so a failure while reading reaches the caller.
            var retStr = Marshal.PtrToStringAnsi(GetIntPtr(data));

            try
            {
                d?.DynamicInvoke(retStr);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(d.ToString() + "errorInfo：", ex);
            }
        }

        protected virtual void ExecuteEvent<T>(twMeeting3DEvent data, Delegate d, bool useUtf8)
        {
            var ptr = GetIntPtr(data);
            string ret;
            if (useUtf8)
            {
                ret = GetUtf8String(ptr);
            }
            else
            {
                ret = Marshal.PtrToStringAnsi(ptr);
            }

            // This is also outside the try, so malformed JSON throws to the caller. The JSON text
            // null yields default(T), which is still passed to the handler.
            var retObj = JsonConvert.DeserializeObject<T>(ret);
            try
            {
                d?.DynamicInvoke(retObj);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(d.ToString() + "errorInfo：", ex);
            }
        }

        /// <summary>
        /// 私有方法：获取Ptr
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private IntPtr GetIntPtr(twMeeting3DEvent e)
        {
            unsafe
            {
                // Wraps the raw pointer returned by ReadString, which needs the unsafe context.
                return new IntPtr(e.ReadString());
            }
        }

        /// <summary>
        /// Reads the pointer as UTF-8 up to its first NUL byte.
        /// </summary>
        private string GetUtf8String(IntPtr ptr)
        {
            string utf8Str = null;
            try
            {
                //按UTF-8编码读取到第一个NUL字节
                utf8Str = Marshal.PtrToStringUTF8(ptr);
                var pos1 = utf8Str.IndexOf('\ufffd');
                var pos2 = utf8Str.IndexOf('\0');
                if (pos1 != -1 && pos2 != -1)
                {
                    if (pos1 > pos2)
                        utf8Str = utf8Str.Substring(0, pos2);
                    else if (pos1 < pos2)
                        utf8Str = utf8Str.Substring(0, pos1);
                }
                else if (pos1 != -1 && pos2 == -1)
                {
                    utf8Str = utf8Str.Substring(0, pos1);
                }
                else if (pos1 == -1 && pos2 != -1)
                {
                    utf8Str = utf8Str.Substring(0, pos2);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("GetUtf8String", ex);
            }
            // If reading or trimming threw, this returns whatever was assigned before the
            // exception (null if the read itself failed), after logging the error.
            return utf8Str;
        }

    }
}
