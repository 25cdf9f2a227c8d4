using DrareRa.Helper;
using Meeting3D;
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

namespace DrareRa.DataCache
{
    /// <summary>
    /// 数据交互类BASE
    /// </summary>
    public class DataInterfaceBase
    {
		/// <summary>
		/// Passes no arguments, so only parameterless delegates can be invoked here.
		/// </summary>
		protected virtual void ExecuteEvent(Delegate d)
        {
            d?.DynamicInvoke();
        }

		/// <summary>
		/// 执行数据回传
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		protected virtual void ExecuteEvent(twMeeting3DEvent data, Delegate d)
		{
			IntPtr ptr = GetIntPtr(data);
			string txt = Marshal.PtrToStringAnsi(ptr);
			// Unlike the generic overload, an exception thrown by a listener is not caught here
			// and reaches the caller.
			d?.DynamicInvoke(txt);
		}

		/// <summary>
		/// 执行数据回传
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		protected virtual void ExecuteEvent<T>(twMeeting3DEvent data, Delegate d, bool useUtf8)
		{
			IntPtr ptr = GetIntPtr(data);
			string txt = ""; 
			if (useUtf8)
			{
				txt = GetUtf8String(ptr);
			}
			else
			{
				txt = Marshal.PtrToStringAnsi(ptr);
			}
			
			// Deserialization sits outside the try block, so malformed JSON throws to the caller
			// and no listener is called; a null or empty text gives default(T) to listeners.
			T t = JsonConvert.DeserializeObject<T>(txt);
			try
			{
				// DynamicInvoke wraps listener exceptions in TargetInvocationException, which this
				// catch logs and swallows.
				d?.DynamicInvoke(t);
			}
			catch (Exception ex)
			{
				LogHelper.WriteErrorLog($"{d.ToString()}出现异常：", ex);
			}
			
		}

		/// <summary>
		/// 获取消息指针
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		private unsafe IntPtr GetIntPtr(twMeeting3DEvent e)
        {
            return (IntPtr)e.ReadString();
        }

        /// <summary>
        /// 获取utf8编码的字符串
        /// </summary>
        /// <param name="ptr"></param>
        private string GetUtf8String(IntPtr ptr)
        {
            // Stays null if decoding throws, so callers can receive null.
            string txt = null;
            try
            {
				//对大于0xff 的 char 类型使用Marshal.PtrToStringAnsi()便会出现这样的问题。按道理.net 默认内部编码应该是unicode，
				//对于大于0xff 的 char 类型不需要使用 utf8 encoding ,但是当 .net 类型 绑定到 com 类型时,
				//.net char 又被默认转换为 ansi 类型 ,因此在这里 char 通过 ansi 类型传回到 .net，便丢失了信息
				//按UTF8编码读取到第一个0字节
				txt = Marshal.PtrToStringUTF8(ptr);
				//这种方法比较安全，获取在字符串截取之后的非空信息
				int j = txt.IndexOf('\0');
				// Text is cut at whichever of the first NUL or the first replacement character
				// comes first; with neither present it is kept whole.
				int i = txt.IndexOf('�');
				if (j != -1 && i != -1)
				{
					if (j > i)
					{
						txt = txt.Substring(0, i);
					}
					else if (j < i)
					{
						txt = txt.Substring(0, j);
					}
				}
				else if (j != -1 && i == -1)
				{
					txt = txt.Substring(0, j);
				}
				else if (j == -1 && i != -1)
				{
					txt = txt.Substring(0, i);
				}
            }
            catch (Exception ex)
            {
				LogHelper.WriteErrorLog(nameof(GetUtf8String), ex);
			}
			return txt;
        }
	}
}
