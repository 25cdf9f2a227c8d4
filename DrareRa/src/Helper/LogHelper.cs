/*
 * Errors go to the local log4net "logError" logger and are also reported remotely through
 * ThriftHelper with level 1 and Host.account. Info messages stay local. ex must not be null, since
 * its Message and StackTrace are read.
 */
using System;
using log4net;
using Thrift.Transport;
using Thrift.Protocol;
using Newtonsoft.Json;
using LogServerRealize;

namespace DrareRa.Helper
{
	/// <summary>
	/// 记录日志的辅助类
	/// </summary>
	public class LogHelper
	{
		private static readonly ILog logError = LogManager.GetLogger("logError");
		private static readonly ILog logInfo = LogManager.GetLogger("logInfo");
		public static void WriteErrorLog(string error, Exception ex)
		{
			logError.Error(error, ex);
			ThriftHelper.WriteLog(Host.account, 1, "3错误信息：" + ex.Message + "堆栈信息：" + ex.StackTrace);
		}
		public static void WriteInfoLog(string info)
		{
			logInfo.Info(info);
		}
	}
}
