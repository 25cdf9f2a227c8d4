/*
 * Sends one log entry per call to the remote log server. It opens a Thrift socket to LogServer on
 * port 8899, wraps it in the compact protocol, serializes account, level and message as JSON and
 * waits for WriteLog to finish. Any failure is swallowed, so logging never throws to its caller.
 */
namespace AppUpdate
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using Thrift;
    using Thrift.Protocol;
    using Thrift.Transport;
    using Thrift.Transport.Client;
    using Newtonsoft.Json;
    using LogServerRealize;

    public class ThriftHelper
    {
        /// <summary>
        /// The remote log server's address: appSettings "LogServer" of the program's config file.
        /// </summary>
        public static string LogServer = ConfigurationManager.AppSettings["LogServer"];

        #region WriteLog()日志记录
        /// <summary>
        /// 日志记录
        /// </summary>
        /// <param name="account">用户账号</param>
        /// <param name="errorLevel">错误级别(0:信息,1:警告,2:错误,3:fatal)</param>
        /// <param name="errorInfo">错误信息</param>
        public static void WriteLog(string account, int errorLevel, string errorInfo)
        {
            TTransport transport = null;

            try
            {
                transport = new TSocketTransport(LogServer, 8899, new TConfiguration());
                WriteLogService.Client client = new WriteLogService.Client(new TCompactProtocol(transport));

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("account", account);
                dic.Add("errorLevel", errorLevel.ToString());
                dic.Add("errorInfo", errorInfo);
                // For example, {"account":"AppUpdate","errorLevel":"2","errorInfo":"..."}, with
                // the level sent as a string.
                string str = JsonConvert.SerializeObject(dic);

                // Wait blocks the calling thread until the server replies or the call fails,
                // including the UI thread when called from the dispatcher handler.
                client.WriteLog(str).Wait();
            }
            catch (Exception)
            {

            }
            finally
            {
                // Null only if the TSocketTransport constructor, which connects, threw.
                if (transport != null)
                {
                    transport.Close();
                }
            }
        }
        #endregion
    }
}
