/*
 * Wraps two named log4net loggers whose entries reach the root appenders configured at startup,
 * where level filters send each to its own file.
 */
namespace AppUpdate
{
    using log4net;
    using System;
    
    /// <summary>
    /// 日志操作类
    /// </summary>
    public class LogHelper
    {
        private static readonly ILog logError = LogManager.GetLogger("logError");

        private static readonly ILog logInfo = LogManager.GetLogger("logInfo");

        public static void WriteErrorLog(string error, Exception ex)
        {
            logError.Error(error, ex);
        }

        public static void WriteInfoLog(string info)
        {
            logInfo.Info(info);
        }
    }
}
