/*
 * Sends one log record to a remote Thrift service on each call, over a new socket that is closed
 * afterwards.
 */
using LogServerRealize;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Transport.Client;

namespace CyroTro.Helper
{
    public class ThriftHelper
    {
        /// <summary>
        /// The remote log server's address: appSettings "LogServer" of the program's config file.
        /// </summary>
        public static string LogServer = ConfigurationManager.AppSettings["LogServer"];

        public static void WriteLog(string account, int errorLevel, string errorInfo)
        {
            TTransport transport = null;
            try
            {
                // Port 8899 with a 3000 ms timeout; the host comes from the LogServer app setting.
                transport = new TSocketTransport(LogServer, 8899, new TConfiguration(), 3000);
                //此处使用了压缩协议传输，和服务端的一致即可
                WriteLogService.Client service = new WriteLogService.Client(new TCompactProtocol(transport));
                Dictionary<string, string> logInfo = new Dictionary<string, string>();
                logInfo.Add("account", account);
                logInfo.Add("errorLevel", errorLevel + "");
                logInfo.Add("errorInfo", errorInfo);
                // The record is a JSON object of three strings, such as
                // {"account":"x","errorLevel":"1","errorInfo":"..."}; Wait() blocks the caller
                // until the call finishes.
                service.WriteLog(JsonConvert.SerializeObject(logInfo)).Wait();
            }
            catch (Exception)
            {

            }
            finally
            {
                // Failures inside the try are swallowed, so an unreachable log server does not
                // reach the caller; the transport is closed whether or not the send succeeded.
                if (transport != null)
                {
                    transport.Close();
                }
            }
        }
    }
}
