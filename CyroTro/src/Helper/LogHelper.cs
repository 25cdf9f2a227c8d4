/*
 * Writes error and info messages through two named log4net loggers; errors are also sent to the
 * remote log server together with the current account.
 */
using log4net;
using System;

namespace CyroTro.Helper
{
    /// <summary>
    /// 日志助手
    /// </summary>
    public class LogHelper
    {

        private static readonly log4net.ILog logError = log4net.LogManager.GetLogger("logError");
        private static readonly log4net.ILog logInfo = log4net.LogManager.GetLogger("logInfo");

        #region 写入错误日志
        /// <summary>
        /// 写入错误日志
        /// </summary>
        /// <param name="error"></param>
        public static void WriteErrorLog(string error, Exception ex)
        {
            logError.Error(error, ex);
            // Sent at level 1 with the exception's message and stack trace; ex must not be null,
            // because ex.Message is read directly.
            ThriftHelper.WriteLog(Host.account, 1, "3errorInfo：" + ex.Message + "stackInfo：" + ex.StackTrace);
        }

        #endregion

        #region 写入信息日志
        /// <summary>
        /// 写入信息日志
        /// </summary>
        /// <param name="info"></param>
        public static void WriteInfoLog(string info)
        {
            logInfo.Info(info);
        }
        #endregion

    }
}
