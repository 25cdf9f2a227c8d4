/*
 * Runs a named pipe server for one client and exchanges newline-delimited JSON PIPEDATA messages
 * with the process on the other end. InitPipe blocks until that client connects, then starts three
 * background loops that share two concurrent queues: a reader that queues each non-blank line, a
 * dispatcher that drains that queue and routes each message by its Code to a handler on the WPF
 * dispatcher thread, and a writer that drains the outgoing queue onto the pipe. SendPipeContent
 * and SendPipeUtf8Content only enqueue, so any thread can send. A read or write failure ends the
 * whole application unless StopPipe has set isClosePipeIng first.
 */
using Common;
using DataCache;
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using static Common.Enum;

namespace View.Pipe
{
    /// <summary>
    /// One PipeHelper owns one server stream. The reader and the writer each wrap that same stream,
    /// and the queues carry messages between the loops, so no loop calls another directly.
    /// </summary>
    public class PipeHelper
    {
        public enum EnumPipeType
        {
            PlaySongBySMusicId = 2008, PlaySongByCycle = 1112
        }

        /// <summary>
        /// Static and private, this guards only the creation of the singleton in Instance.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// 调试管道名称
        /// </summary>
        private string pipeName_debug = "5d7cfb4573123f0f94555596674413dd1";
        /// <summary>
        /// 正式管道名称
        /// </summary>
        private string pipeName_release = "6d7cfb4573123f0f94555596674413dd";
        /// <summary>
        /// 接收的信息队列
        /// </summary>
        private ConcurrentQueue<string> receiveContent = new ConcurrentQueue<string>();
        /// <summary>
        /// 发送的信息队列
        /// </summary>
        private ConcurrentQueue<string> sendContent = new ConcurrentQueue<string>();
        /// <summary>
        /// 关闭Pipe中
        /// </summary>
        private bool isClosePipeIng;

        /// <summary>
        /// Stays null until Instance is first read, and becomes null again after Clearn.
        /// </summary>
        private static PipeHelper instance;
        /// <summary>
        /// Uses double-checked locking. The outer null test skips the lock on every read after
        /// creation. The inner test stops a second PipeHelper from being built when two threads
        /// both pass the outer test before either has assigned the field.
        /// </summary>
        public static PipeHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            // Runs at most once per null period of the field, because it is only
                            // reached while the lock is held and the field is still null.
                            instance = new PipeHelper();
                        }
                    }
                }
                // Returns the same object to every caller until Clearn sets the field back to
                // null.
                return instance;
            }
        }

        /// <summary>
        /// Assigned only in InitPipe and used by both the reader and the writer. StopPipe
        /// dereferences it, so it throws if InitPipe has not run first.
        /// </summary>
        private NamedPipeServerStream pipeServer;

        /// <summary>
        /// WaitForConnection is a synchronous call, so the calling thread is held until a client
        /// connects. If it is called on the UI thread, the window stops responding until then.
        /// </summary>
        public void InitPipe()
        {
            // The release name is the one chosen here; the debug name field is not read in this
            // method.
            var pipeName = pipeName_release;
            // The delegate is set before the wait. Anything sent through DataCacheBase.PipeSend
            // from then on is queued in sendContent and is written once InitSender starts.
            DataCacheBase.PipeSend = SendPipeContent;

            // InOut lets the one stream serve both the reader and the writer. A maximum of one
            // server instance means a second stream with this name cannot be opened while this one
            // exists. Byte mode gives no message boundaries, so the newline written by
            // WriteLineAsync is the only thing that separates messages. Asynchronous lets
            // ReadLineAsync and WriteLineAsync use overlapped I/O on the handle.
            pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            // Returns only after a client has opened the pipe. The three loops start only after
            // this, so nothing is read or written before there is a peer.
            pipeServer.WaitForConnection();
            // The flag is reset before the loops start, so the dispatcher loop does not end at
            // once on an instance that StopPipe stopped before. A failure that happens before this
            // line still sees the value left by an earlier StopPipe.
            isClosePipeIng = false;
            // The three loops run on separate pool threads and are not awaited. Their start order
            // does not matter, because the queues hold data until the matching loop gets to it.
            Task.Run(() =>
            {
                // Reads lines into receiveContent until the pipe fails or closes.
                InitReceiver();
            });
            Task.Run(() =>
            {
                // Takes lines from receiveContent and runs their handlers.
                InitReceiveContent();
            });
            Task.Run(() =>
            {
                // Writes queued outgoing messages, and sends an empty one when nothing has been
                // sent for a second.
                InitSender();
            });
        }

        /// <summary>
        /// Being async void, this method is never awaited, and an escaping exception could not be
        /// observed by the caller, so the catch below handles every failure. StreamReader uses
        /// UTF-8 by default.
        /// </summary>
        private async void InitReceiver()
        {
            // Everything up to a failure stays inside this try, so the shutdown decision is made
            // in one place.
            try
            {
                // Disposing this StreamReader also closes pipeServer. A failed read therefore
                // breaks the stream under the writer as well, and InitSender then fails on its
                // next write.
                using (var sr = new System.IO.StreamReader(pipeServer))
                {
                    // This loop has no exit condition of its own; only an exception ends it.
                    while (true)
                    {
                        // ReadLineAsync returns null when the peer closes its end, which ends the
                        // loop as a read failure.
                        var strData = await sr.ReadLineAsync();
                        // Turns end of stream into an exception, so a peer that closes cleanly
                        // takes the same path as a broken pipe.
                        if (strData == null) throw new System.IO.EndOfStreamException();

                        // Blank lines are dropped, which means the empty heartbeats from
                        // the other side never reach the dispatcher.
                        if (!string.IsNullOrWhiteSpace(strData))
                        {
                            // Only this loop adds to receiveContent and only InitReceiveContent
                            // takes from it, so lines are handled in the order they arrived.
                            this.receiveContent.Enqueue(strData);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged in both cases: a deliberate stop and a lost peer.
                LogHelper.WriteErrorLog("InitReceiver", e);

                // StopPipe sets this flag before it disconnects, so a read that fails or returns
                // null because of that stop ends here quietly and does not close the application.
                if (this.isClosePipeIng)
                    return;

                // Application.Shutdown must run on the thread that owns the Application, so the
                // call is marshalled with a synchronous Invoke.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Shutdown only starts closing the application's windows and raises its exit
                    // events.
                    Application.Current.Shutdown();
                    // Ends the process at once with exit code 0, so the other pipe loops and any
                    // remaining foreground work cannot keep it alive.
                    Environment.Exit(0);
                });
            }
        }

        /// <summary>
        /// This is the only consumer of receiveContent. Every handler except the one for Event4032
        /// runs through the synchronous Dispatcher.Invoke, so a slow handler on the UI thread
        /// delays every later message, and a UI thread blocked for good stops dispatching
        /// altogether.
        /// </summary>
        private void InitReceiveContent()
        {
            // The loop ends once StopPipe has run, so a stopped instance keeps no pool thread. An
            // exception for one message, such as a malformed JSON line or a handler throwing inside
            // Invoke, is logged and the loop goes on.
            while (!this.isClosePipeIng)
            {
                // The empty initial value is always overwritten by TryDequeue before it is read.
                string strData = "";
                // An empty queue skips straight to the short sleep at the end of the loop, which
                // makes this a polling loop.
                if (this.receiveContent.TryDequeue(out strData))
                {
                    // The try covers one message only, so a failure affects just that message.
                    try
                    {
                        // Text that is not valid JSON throws here. A line holding the JSON literal
                        // null gives a null pd, and the pd.Code read then throws. Both are caught
                        // below.
                        var pd = JsonConvert.DeserializeObject<PIPEDATA>(strData);

                        // A Code that matches no case is dropped without a log entry. Case order
                        // has no effect, and two cases with the same enum value would not compile,
                        // because the cast enum members are constants.
                        switch (pd.Code)
                        {
                            // Runs on this loop's pool thread, not the UI thread. It reads the
                            // client's authority value and queues the reply as its decimal text,
                            // so an authority value of 3 goes out as the Data string "3".
                            case (int)EnumPipeAction.Connected:
                                var code = (int)DataCache.CommonDC.Instance.ClientInfo.ClientAuthority;
                                SendPipeContent((int)EnumPipeSendAction.GetAuthority, code.ToString());
                                break;
                            // This handler stores the Data string unchanged, without parsing it or
                            // hopping to the UI thread.
                            case (int)EnumPipeAction.GetHandler:
                                var handler = pd.Data;
                                // The value is a plain string assignment; a later GetHandler
                                // message overwrites it.
                                Host.tdMainWindowHandler = handler;
                                break;
                            // This case and most of those after it create a new handler object for
                            // each message, so none of those objects keep state from one message
                            // to the next.
                            case (int)EnumPipeAction.LoginSuccess:
                                // Invoke waits until the handler returns on the UI thread. An
                                // exception the handler throws is rethrown here and logged by this
                                // loop's catch.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent1();
                                }, DispatcherPriority.Normal);
                                break;
                            // The Close message is passed to a handler like any other message. It
                            // does not change isClosePipeIng and does not stop these loops.
                            case (int)EnumPipeAction.Close:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent9();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.RelativelySitaution:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent20();
                                }, DispatcherPriority.Normal);
                                break;
                            // pd is declared inside the loop body, so each lambda captures the
                            // message that was current when it was queued.
                            case (int)EnumPipeAction.Event110:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent110(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event300:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent300(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event301:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent301(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // Event302, Event303 and Event305 pass nothing to their handlers, so
                            // any Data in these messages is ignored.
                            case (int)EnumPipeAction.Event302:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent302();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event303:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent303();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event304:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent304(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event305:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent305();
                                }, DispatcherPriority.Normal);
                                break;
                            // Login-related codes 3999, 4001, 4002 and 4118 go to LoginDI; all but
                            // 4002 pass Data on.
                            case (int)EnumPipeAction.Event3999:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new LoginDI().ExecuteEvent3999(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4000:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4000();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4001:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new LoginDI().ExecuteEvent4001(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4002:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new LoginDI().ExecuteEvent4002();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4003:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4003();
                                }, DispatcherPriority.Normal);
                                break;
                            // Codes 4004 and 4005 are the only ones routed to VoiceDI.
                            case (int)EnumPipeAction.Event4004:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new VoiceDI().ExecuteEvent4004(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4005:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new VoiceDI().ExecuteEvent4005(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // Unlike the Normal-priority calls around it, this uses the Invoke
                            // overload without a priority, which runs at Send priority, ahead of
                            // work already queued at Normal.
                            case (int)EnumPipeAction.Event4006:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4006(pd.Data);
                                });
                                break;
                            case (int)EnumPipeAction.Event4007:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4007(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4008:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4008(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4009:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4009(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4010:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4010(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4011:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4011(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // Like Event4006, this uses the default Send priority and so jumps
                            // ahead of Normal-priority work on the UI thread.
                            case (int)EnumPipeAction.Event4012:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4012();
                                });
                                break;
                            // AddressBookDI receives Data for each of its codes, including 3997
                            // and 4066 further down.
                            case (int)EnumPipeAction.Event4013:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4013(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4014:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4014(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4015:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4015(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // ChatDI handles 4016, 4027, 4028, 4034 to 4037, 4080 to 4090 and
                            // 4119, and is given Data in each case.
                            case (int)EnumPipeAction.Event4016:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4016(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4017:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4017(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4018:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4018(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4019:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4019(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4020:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4020(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4021:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4021(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4022:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4022(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4023:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4023(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4024:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4024(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4025:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4025(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4026:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4026(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4027:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4027(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4028:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4028(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4030:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4030();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4031:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4031(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // The only case that does not wait. BeginInvoke queues the handler at
                            // Background priority, below input and Normal work. This loop moves on
                            // at once, and an exception from this handler is not seen by the catch
                            // here; it surfaces on the dispatcher instead.
                            case (int)EnumPipeAction.Event4032:
                                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                                {
                                    new CommonDI().ExecuteEvent4032(pd.Data);
                                }));
                                break;
                            case (int)EnumPipeAction.Event4033:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4033(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4034:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4034(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4035:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4035(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4036:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4036(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4037:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4037(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4040:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4040();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4041:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4041();
                                }, DispatcherPriority.Normal);
                                break;
                            // SettingDI handles 4042, 4043, 4091 and 4092, each with Data.
                            case (int)EnumPipeAction.Event4042:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new SettingDI().ExecuteEvent4042(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4043:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new SettingDI().ExecuteEvent4043(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4045:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4045(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4060:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4060(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4061:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaDI().ExecuteEvent4061(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4066:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent4066(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4080:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4080(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4081:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4081(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4082:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4082(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4083:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4083(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4084:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4084(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4085:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4085(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4086:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4086(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4087:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4087(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4088:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4088(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4089:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4089(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4090:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4090(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // OfficeAreaAuthorityDI handles the 4101 to 4121 range except 4100,
                            // 4102, 4116 and 4119. Event4106 is the only one of its cases called
                            // without Data.
                            case (int)EnumPipeAction.Event4101:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4101(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4108:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4108(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4109:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4109(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4110:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4110(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4111:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4111(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4112:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4112(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // 4100, 4102 and 4116 fall between the OfficeAreaAuthorityDI codes but
                            // go to CommonDI.
                            case (int)EnumPipeAction.Event4100:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4100(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4105:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4105(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4107:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4107(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4113:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4113(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4102:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4102();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4103:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4103(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4104:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4104(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4106:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4106();
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4116:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4116(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4115:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4115(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4091:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new SettingDI().ExecuteEvent4091(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4092:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new SettingDI().ExecuteEvent4092(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4118:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new LoginDI().ExecuteEvent4118(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // This case sits out of numeric order, which is harmless because
                            // switch matching does not depend on case order.
                            case (int)EnumPipeAction.Event3997:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new AddressBookDI().ExecuteEvent3997(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4119:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new ChatDI().ExecuteEvent4119(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4093:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new CommonDI().ExecuteEvent4093(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            case (int)EnumPipeAction.Event4120:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4120(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                            // Like every case above it, this ends with a break. C# does not allow
                            // falling through into the next case.
                            case (int)EnumPipeAction.Event4121:
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    new OfficeAreaAuthorityDI().ExecuteEvent4121(pd.Data);
                                }, DispatcherPriority.Normal);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // One bad line or one failing handler is logged and the next message is handled.
                        LogHelper.WriteErrorLog("InitReceiveContent", e);
                    }
                }

                // Runs after every iteration, whether or not a message was handled, so the loop
                // yields between messages. The real pause depends on the system timer resolution
                // and can be several milliseconds.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 发送管道信息
        /// </summary>
        private async void InitSender()
        {
            // Like InitReceiver, this is async void, and every failure ends in the catch below.
            try
            {
                // StreamWriter writes UTF-8 without a byte order mark by default. Disposing it
                // closes pipeServer, which in turn ends the reader.
                using (var sw = new System.IO.StreamWriter(pipeServer))
                {
                    // MinValue makes the first idle test true at once, so an empty message is
                    // queued on the first pass if nothing else is waiting.
                    var lastSend = DateTime.MinValue;

                    // Like the reader loop, this has no exit condition of its own; a failed write
                    // ends it through the catch.
                    while (true)
                    {
                        // Overwritten by TryDequeue before use.
                        string strData = "";
                        // Only this loop takes from sendContent, so messages go out in the order
                        // they were queued.
                        if (this.sendContent.TryDequeue(out strData))
                        {
                            // WriteLineAsync appends Environment.NewLine, which is the delimiter
                            // the peer splits messages on.
                            await sw.WriteLineAsync(strData);
                            // Without this flush, short messages would stay in the writer's buffer
                            // and the peer would not receive them until the buffer filled.
                            sw.Flush();

                            // Updated only after an actual write, so the idle timer measures the
                            // time since the last message that really went out.
                            lastSend = DateTime.Now;
                        }
                        else if (DateTime.Now.Subtract(lastSend).TotalSeconds >= 1)
                        {
                            // While idle, the empty message makes the writer touch the pipe about
                            // once a second, so a peer that has gone away is noticed as a write
                            // failure. For example, if the last write was at 10:00:00.000 and
                            // nothing is queued, a pass at 10:00:01.005 queues it, the next pass
                            // writes it, and lastSend becomes about 10:00:01.006. The message goes
                            // through SendPipeContent, so it has the same JSON framing as every
                            // other message.
                            SendPipeContent((int)EnumPipeSendAction.Send, "");
                        }

                        // Keeps the polling loop from spinning a core while both the queue and the
                        // idle timer have nothing to do.
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception e)
            {
                // Reached both when StopPipe closes the stream and when the peer goes away.
                LogHelper.WriteErrorLog("InitSender", e);

                // This is the same flag check as in the reader. It lets a deliberate StopPipe
                // finish without taking the application down.
                if (this.isClosePipeIng)
                    return;

                // Marshalled to the UI thread for the same reason as in InitReceiver.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Starts the WPF shutdown on the owning thread.
                    Application.Current.Shutdown();
                    // Ends the process immediately after the shutdown request, so the loops cannot
                    // keep it alive.
                    Environment.Exit(0);
                });
            }
        }

        /// <summary>
        /// 发送信息
        /// </summary>
        /// <param name="actionCode"></param>
        /// <param name="content"></param>
        public void SendPipeContent(int actionCode, string content)
        {
            // Never blocks and does no I/O. Messages queued before InitPipe starts the writer wait
            // in sendContent until it runs. The Utf8 flag is not set here.
            var pd = new PIPEDATA();
            // The receiving side dispatches on this number.
            pd.Code = actionCode;
            // A null content is serialized as a JSON null, not as an empty string.
            pd.Data = content;

            // SerializeObject without indentation escapes newlines inside strings, so each message
            // becomes exactly one line, which the line-based framing on both ends needs.
            this.sendContent.Enqueue(JsonConvert.SerializeObject(pd));
        }

        /// <summary>
        /// 发送utf8信息
        /// </summary>
        /// <param name="actionCode"></param>
        /// <param name="content"></param>
        public void SendPipeUtf8Content(int actionCode, string content)
        {
            // Works like SendPipeContent, except that it also sets the Utf8 flag.
            var pd = new PIPEDATA();
            pd.Code = actionCode;
            // The flag is the only difference in the serialized message. The content itself is not
            // re-encoded here.
            pd.Utf8 = true;
            pd.Data = content;

            // Goes into the same queue as SendPipeContent, so the two kinds of message keep their
            // relative order.
            this.sendContent.Enqueue(JsonConvert.SerializeObject(pd));
        }

        /// <summary>
        /// Setting the flag first is what makes the reader and writer failures caused by the
        /// following calls return quietly instead of shutting the application down. It also ends
        /// the dispatcher loop. A second call runs against an already disposed stream.
        /// </summary>
        public void StopPipe()
        {
            // Must come before Disconnect. If the order were reversed, a loop could see the broken
            // pipe while the flag is still false and exit the process.
            isClosePipeIng = true;
            // Drops the client's connection, which makes any pending read or write on the stream
            // fail or end.
            pipeServer.Disconnect();
            // Closes the server handle, so the pipe name is freed for a later InitPipe.
            pipeServer.Close();
            // Releases the stream object as well.
            pipeServer.Dispose();
        }

        /// <summary>
        /// Resets only the static reference. The old instance, with its stream, queues and running
        /// loops, is not stopped here; the next Instance read builds a new object with empty
        /// queues.
        /// </summary>
        public static void Clearn()
        {
            // The write is not done under _lock, so it does not coordinate with an Instance read
            // running at the same time.
            instance = null;
        }
    }
}
