/*
 * Turns native event data into managed calls. Each ExecuteEvent overload invokes the given
 * delegate with one of three things: no argument, the event's ANSI string, or an object
 * deserialized from that string as JSON. For the JSON case the string is decoded as ANSI or UTF-8
 * first. The overloads are virtual and can be overridden, while pointer reading and UTF-8 decoding
 * stay private.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Meeting3D;
using Newtonsoft.Json;


namespace DrareRa.Helper
{
    /// <summary>
    /// 将数据接口的数据解析方法抽离出来
    /// </summary>
    public class DataInterfaceBase
    {
        /// <summary>
        /// 执行事件
        /// </summary>
        /// <param name="d">要执行的方法</param>
        protected virtual void ExecuteEvent(Delegate d)
        {
            // DynamicInvoke binds arguments at run time, so a delegate with the wrong parameter
            // list fails only when it is called. A null delegate is skipped.
            d?.DynamicInvoke();
        }

        /// <summary>
        /// 以此次传输的数据字符串执行事件
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="d">要执行的方法</param>
        protected virtual void ExecuteEvent(twMeeting3DEvent data, Delegate d)
        {
            IntPtr ptr = GetIntPtr(data);
            string str = Marshal.PtrToStringAnsi(ptr);
            d?.DynamicInvoke(str);
        }

        /// <summary>
        /// The delegate receives one argument of type T, built from the JSON text. A
        /// deserialization error propagates to the caller, but any exception thrown by the delegate
        /// itself is swallowed by the empty catch.
        /// </summary>
        protected virtual void ExecuteEvent<T>(twMeeting3DEvent data, Delegate d, bool useUtf8)
        {
            IntPtr ptr = GetIntPtr(data);
            string str;
            if (useUtf8)
            {
                str = GetUtf8String(ptr);
            }
            else
            {
                str = Marshal.PtrToStringAnsi(ptr);
            }
            T t = JsonConvert.DeserializeObject<T>(str);
            try
            {
                d?.DynamicInvoke(t);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取事件数据的指针
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private unsafe IntPtr GetIntPtr(twMeeting3DEvent e)
        {
            // Wraps the value returned by ReadString without copying the native text. The Marshal
            // calls copy the text into a managed string when they read it.
            return new IntPtr(e.ReadString());
        }

        private string GetUtf8String(IntPtr ptr)
        {
            string str = null;
            try
            {
                // Reads the native buffer as UTF-8 up to its first zero byte.
                str = Marshal.PtrToStringUTF8(ptr);
                // The text is cut at whichever comes first, a replacement character or a NUL.
                int novalue = str.IndexOf('�');
                int zero = str.IndexOf('\0');
                if (novalue != -1 && zero != -1)
                {
                    if (novalue > zero)
                    {
                        str = str.Substring(0, zero);
                    }
                    else if (novalue < zero)
                    {
                        str = str.Substring(0, novalue);
                    }
                }
                else if (novalue != -1 && zero == -1)
                {
                    str = str.Substring(0, novalue);
                }
                else if (novalue == -1 && zero != -1)
                {
                    str = str.Substring(0, zero);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged through LogHelper, and the method returns whatever str
                // held. That is null if the UTF-8 read itself failed.
                LogHelper.WriteErrorLog("GetUtf8String", ex);
            }
            return str;
        }
    }
}
