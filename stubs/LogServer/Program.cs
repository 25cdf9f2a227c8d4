// Stand-in for the remote log server that the programs' ThriftHelpers call: a small Thrift
// WriteLogService server (compact protocol, port 8899) that prints every log entry it receives.
using System;
using System.Threading;
using System.Threading.Tasks;
using LogServerRealize;
using Thrift;
using Thrift.Processor;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;
using Thrift.Transport.Server;

namespace LogServer
{
    public class Program : WriteLogService.IAsync
    {
        public Task WriteLog(string json, CancellationToken cancellationToken = default)
        {
            Console.WriteLine(json);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Serves on 127.0.0.1:port until the token is cancelled.
        /// </summary>
        public static Task Serve(int port, CancellationToken token)
        {
            var server = new TSimpleAsyncServer(
                new TSingletonProcessorFactory(new WriteLogService.AsyncProcessor(new Program())),
                new TServerSocketTransport(new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, port), new TConfiguration()),
                new TTransportFactory(), new TTransportFactory(),
                new TCompactProtocol.Factory(), new TCompactProtocol.Factory(), (Microsoft.Extensions.Logging.ILogger)null);
            return server.ServeAsync(token);
        }

        public static void Main(string[] args)
        {
            Console.WriteLine("Log server listening on 127.0.0.1:8899");
            Serve(8899, CancellationToken.None).Wait();
        }
    }
}
