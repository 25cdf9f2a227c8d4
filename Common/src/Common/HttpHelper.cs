/*
 * Fetches a URL as a stream through one HttpClient shared by all calls.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;

namespace Common
{
	public class HttpHelper
	{
		private static readonly HttpClient hc;

		static HttpHelper()
		{
			hc = new HttpClient();
			hc.DefaultRequestHeaders.ProxyAuthorization = null;
		}

		/// <summary>
		/// 获取一个关于文件的流
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static Task<Stream> GetStream(string url)
		{
			try
			{
				// Request failures appear when the task is awaited; exceptions thrown before the
				// task is returned are logged and handed back as a faulted task.
				return hc.GetStreamAsync(url);
			}
			catch (Exception ex)
			{
				LogHelper.WriteErrorLog("HttpHelper.GetStream",ex);
				return Task.FromException<Stream>(ex);
			}
		}
	}
}
