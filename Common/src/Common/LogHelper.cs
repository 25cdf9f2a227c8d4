/*
 * Writes error and info messages to two named log4net loggers; errors are also sent through
 * ThriftHelper.WriteLog with Host.account.
 */
using log4net;
using System;

namespace Common
{
    public class LogHelper
    {
        private static readonly ILog logError = log4net.LogManager.GetLogger("logError");
        private static readonly ILog logInfo = log4net.LogManager.GetLogger("logInfo");

        public static void WriteErrorLog(string error,Exception ex)
        {
            logError.Error(error, ex);
            ThriftHelper.WriteLog(Host.account, 1, "errorInfo："+ex.Message+"stackInfo："+ex.StackTrace);
        }

        public static void WriteInfoLog(string info)
        {
            // Info messages stay in the local log only.
            logInfo.Info(info);
            
        }
    }
}
