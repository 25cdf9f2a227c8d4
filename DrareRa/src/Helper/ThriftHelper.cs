/*
 * Sends one log entry to a remote Thrift service. Each call opens a new socket with a 3000 ms
 * timeout and sends a JSON object with account, errorLevel and errorInfo over the compact
 * protocol. The socket is closed in finally. Any failure inside the try is swallowed, so the
 * caller is not interrupted by logging.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Thrift.Protocol;
using Thrift.Transport;
using LogServerRealize;
using Newtonsoft.Json;

namespace DrareRa.Helper
{
    public class ThriftHelper
    {
        public static void WriteLog(string account, int errorLevel, string errorInfo)
        {
            TTransport transport = null;
            try
            {
                transport = new TSocket("203.0.113.10", 8899, 3000);

                var service = new WriteLogService.Client(new TCompactProtocol(transport));
                transport.Open();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("account", account);
                dic.Add("errorLevel", errorLevel.ToString());
                dic.Add("errorInfo", errorInfo);
                service.WriteLog(JsonConvert.SerializeObject(dic));
            }
            catch (Exception)
            {
            }
            finally
            {
                if (transport != null)
                {
                    transport.Close();
                }
            }
        }
    }
}
