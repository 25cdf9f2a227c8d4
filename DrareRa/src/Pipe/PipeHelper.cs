/*
 * Connects to a named pipe on the local machine as a client and runs three background loops over
 * it. One loop reads newline-terminated lines into a receive queue; one parses each queued line as
 * PIPEDATA JSON and acts on its Code; one writes queued outgoing lines and enqueues code 6
 * whenever its queue is empty and a second has passed since the previous code 6. The two
 * ConcurrentQueues are the only hand-off between the loops and the callers of SendPipeContent and
 * SendPipeUtf8Content, which only serialize a PIPEDATA and enqueue it. Messages enqueued before
 * InitPipe connects wait until the sender loop starts. A read or write failure shuts the whole
 * application down on the UI thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DrareRa.Entity;
using DrareRa.Helper;
using Meeting3D;
using Newtonsoft.Json;

namespace DrareRa.Pipe
{
    public class PipeHelper
    {
        #region 管道方法

        /// <summary> 大管调试 </summary>
        private static string pipeName_debug= "5d7cfb4573123f0f94555596674413dd1_m";
        /// <summary> 大管发布 </summary>
        private static string pipeName_release = "6d7cfb4573123f0f94555596674413dd_m";
        #pragma warning restore IDE1006 // 命名样式
        /// <summary> 管道客户端 </summary>
        private static NamedPipeClientStream pipeClient;
        /// <summary> 管道接收内容 </summary>
        private static ConcurrentQueue<string> receiveContent = new ConcurrentQueue<string>();
        /// <summary> 管道发送内容 </summary>
        private static ConcurrentQueue<string> sendContent = new ConcurrentQueue<string>();
        /// <summary> 关闭摄像头选择窗口 </summary>
        public static event CloseCameraSelectionHandler CloseCameraSelection;
        /// <summary> 摄像头名称 </summary>
        public static string cameraName;
        /// <summary> 初始化管道 </summary>
        public static bool InitPipe()
        {
            string pipeName = pipeName_release;
            // Asynchronous opens the handle for overlapped I/O, which the ReadLineAsync and
            // WriteLineAsync loops below use.
            pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                // If no server accepts within 3000 ms, or the connect throws for any other reason,
                // InitPipe returns false and none of the loops start.
                pipeClient.Connect(3000);
            }
            catch
            {
                return false;
            }
            if (pipeClient.IsConnected)
            {
                // The loops start only on a connected pipe. InitReceiveContent and InitSender
                // never return, so each keeps a thread-pool thread busy polling with 1 ms sleeps.
                Task.Run(() => { InitReceiver(); });
                Task.Run(() => { InitReceiveContent(); });
                Task.Run(() => { InitSender(); });
                return true;
            }
            return false;
        }

        /// <summary> 初始化接收 </summary>
        public static async void InitReceiver()
        {
            try
            {
                // The reader here and the writer in InitSender share pipeClient. Disposing either
                // one when its loop fails closes the pipe, which then makes the other loop fail
                // too.
                using (StreamReader sr = new StreamReader(pipeClient))
                {
                    while (true)
                    {
                        // One message is one line of JSON. ReadLineAsync returns null at end of
                        // stream, when the host has closed the pipe; that ends the loop through
                        // the shutdown below.
                        string temp = await sr.ReadLineAsync();
                        if (temp == null) throw new EndOfStreamException();
                        // Blank and whitespace-only lines are dropped and never reach the parser.
                        if (!string.IsNullOrWhiteSpace(temp))
                        {
                            receiveContent.Enqueue(temp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteErrorLog("InitReceiver", e);
                // Invoke blocks this loop until Shutdown and Environment.Exit have run on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(() => {
                    Application.Current.Shutdown();
                    Environment.Exit(0);
                });
            }
        }

        /// <summary> 初始化接收内容 </summary>
        public static unsafe void InitReceiveContent()
        {
            while (true)
            {
                // At most one message is handled per pass, and each pass sleeps afterwards.
                if (receiveContent.TryDequeue(out string temp))
                {
                    try
                    {
                        PIPEDATA pipeMessage = JsonConvert.DeserializeObject<PIPEDATA>(temp);
                        switch (pipeMessage.Code)
                        {
                            // Code 6 is ignored here; the sender loop uses the same code for its
                            // idle message.
                            case 6:
                                break;
                            case -2:
                                // The result is discarded; non-numeric Data throws here, and the
                                // message is logged and dropped.
                                Convert.ToInt32(pipeMessage.Data);
                                break;
                            case 1:
                                TDManager.Instance.Run3d = false;
                                break;
                            // ======LiveShow======
                            case 2:
                                // 开启直播
                                LIVESHOWARGS arg = JsonConvert.DeserializeObject<LIVESHOWARGS>(pipeMessage.Data);
                                // Both ANSI buffers are allocated with AllocHGlobal semantics and are
                                // freed once the engine call returns.
                                IntPtr nameAddr = Marshal.StringToHGlobalAnsi(arg.Name);
                                IntPtr urlAddr = Marshal.StringToHGlobalAnsi(arg.Url);
                                TDManager.Instance.m_3dInterface.StartLiveShow((sbyte*)nameAddr.ToPointer(), (sbyte*)urlAddr.ToPointer());
                                Marshal.FreeHGlobal(nameAddr);
                                Marshal.FreeHGlobal(urlAddr);
                                break;
                            case 3:
                                // 结束直播
                                TDManager.Instance.m_3dInterface.ExitLiveShow();
                                break;
                            case 4:
                                // 显示部件
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    TDHelper.Instance.ShowMainWindow(null);
                                    TDHelper.Instance.SetTopmst(true);
                                    TDHelper.Instance.SetTopmst(false);
                                });
                                break;
                            case 5:
                                // 关闭部件
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // The event is raised on the UI thread because its handlers
                                    // close controls; with no subscriber the null-conditional call
                                    // does nothing.
                                    CloseCameraSelection?.Invoke();
                                });
                                break;
                            case 7:
                               // The name is stored exactly as received, without any check.
                               cameraName = pipeMessage.Data;
                                break;
                            case 8:
                                // 关闭菜单窗口
                                Application.Current.Dispatcher.Invoke(() => { TDHelper.Instance.ClearMdi(); TDHelper.Instance.HideMainWindow(); });
                                break;
                            case 9:
                                #region 切换语言
                                // 资源属于UI线程
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    // Removing the matching dictionary and adding it back moves it
                                    // to the end of MergedDictionaries, where WPF lookup gives its
                                    // keys priority over earlier dictionaries with the same keys.
                                    // Data other than "0" or "1" changes nothing.
                                    if (pipeMessage.Data == "0")
                                    {
                                        // 中文
                                        string currentPakage = "/DrareRa;component/Language/cn.xaml";
                                        var cn = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPakage));
                                        Application.Current.Resources.MergedDictionaries.Remove(cn);
                                        Application.Current.Resources.MergedDictionaries.Add(cn);
                                    }
                                    else if (pipeMessage.Data == "1")
                                    {
                                        // 英语
                                        string currentPakage = "/DrareRa;component/Language/en.xaml";
                                        var en = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPakage));
                                        Application.Current.Resources.MergedDictionaries.Remove(en);
                                        Application.Current.Resources.MergedDictionaries.Add(en);
                                    }
                                });
                                #endregion
                                break;
                            case 302:
                                // Code 302 always goes through SentMessage, even when Utf8 is set,
                                // whereas the default branch would use the UTF-8 call in that
                                // case.
                                TDManager.Instance.SentMessage(302, pipeMessage.Data);
                                break;
                            case -1:
                            case 0:
                            default:
                                // Every other code, including -1 and 0, is passed on to TDManager
                                // unchanged, and the Utf8 flag picks which send method is used.
                                if (pipeMessage.Utf8)
                                {
                                    TDManager.Instance.SentUtf8Message(pipeMessage.Code, pipeMessage.Data);
                                }
                                else
                                {
                                    TDManager.Instance.SentMessage(pipeMessage.Code, pipeMessage.Data);
                                }
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A bad line or a failing handler is logged, and the loop goes on with
                        // the next message.
                        LogHelper.WriteErrorLog("InitReceiveContent", e);
                    }
                }
                // The sleep runs after every pass, including passes that handled a message, so
                // throughput depends on the timer resolution of Thread.Sleep.
                Thread.Sleep(1);
            }
        }

        /// <summary> 初始化发送 </summary>
        public static async void InitSender()
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(pipeClient))
                {
                    // MinValue makes the first idle pass enqueue code 6 at once.
                    DateTime lastMessageDT = DateTime.MinValue;
                    while (true)
                    {
                        if (sendContent.TryDequeue(out string temp))
                        {
                            await sw.WriteLineAsync(temp);
                            // Each line is flushed as soon as it is written, so the host receives
                            // it without waiting for the writer buffer to fill.
                            sw.Flush();
                        }
                        else if (DateTime.Now.Subtract(lastMessageDT).TotalSeconds >= 1.0)
                        {
                            lastMessageDT = DateTime.Now;
                            // Code 6 is only enqueued here, so it is written on a later pass. The
                            // one-second timer restarts only for code 6, so busy traffic does not
                            // delay it once the queue drains.
                            SendPipeContent(6);
                        }
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.WriteErrorLog("InitSender", e);
                // This is the same shutdown path as the reader uses.
                Application.Current.Dispatcher.Invoke(() => {
                    Application.Current.Shutdown();
                    Environment.Exit(0);
                });
            }
        }

        /// <summary> 发送管道内容 </summary>
        /// <param name="actionCode">操作代码</param>
        public static void SendPipeContent(int actionCode)
        {
            // The message carries an empty Data string rather than null.
            SendPipeContent(actionCode, "");
        }

        /// <summary> 发送管道内容 </summary>
        /// <param name="actionCode">操作代码</param>
        /// <param name="actionData">附带数据</param>
        public static void SendPipeContent(int actionCode, string actionData)
        {
            PIPEDATA temp = new PIPEDATA { Code = actionCode, Data = actionData};
            sendContent.Enqueue(JsonConvert.SerializeObject(temp));
        }

        /// <summary> 发送管道内容 </summary>
        /// <param name="actionCode">操作代码</param>
        /// <param name="actionData">附带数据</param>
        public static void SendPipeContent(int actionCode, twMeeting3DEvent actionData)
        {
            // The engine string is copied into a managed string as ANSI before the message is
            // queued, so the queue holds no pointer into engine memory.
            IntPtr message = GetIntPtr(actionData);
            string stringMessage = Marshal.PtrToStringAnsi(message);
            PIPEDATA temp = new PIPEDATA { Code = actionCode, Data = stringMessage };
            sendContent.Enqueue(JsonConvert.SerializeObject(temp));
        }

        /// <summary> 发送管道UTF8内容 </summary>
        /// <param name="actionCode">操作代码</param>
        /// <param name="actionData">附带数据</param>
        public static void SendPipeUtf8Content(int actionCode, twMeeting3DEvent actionData)
        {
            IntPtr message = GetIntPtr(actionData);
            // If decoding fails, Data is null, and that is serialized as JSON null.
            string utf8Str = GetUtf8String(message);
            PIPEDATA temp = new PIPEDATA { Code = actionCode, Data = utf8Str };
            sendContent.Enqueue(JsonConvert.SerializeObject(temp));
        }

        /// <summary> 发送管道UTF8内容 </summary>
        /// <param name="actionCode">操作代码</param>
        /// <param name="actionData">附带数据</param>
        public static void SendPipeUtf8Content(int actionCode, string actionData)
        {
            PIPEDATA temp = new PIPEDATA { Code = actionCode, Data = actionData };
            sendContent.Enqueue(JsonConvert.SerializeObject(temp));
        }
        #endregion

        #region 工具方法
        /// <summary> 获取大管事件结构体 </summary>
        /// <param name="e">大管事件</param>
        /// <returns></returns>
        private static unsafe IntPtr GetIntPtr(twMeeting3DEvent e)
        {
            // The pointer from ReadString is only wrapped here; nothing in this class frees it.
            return new IntPtr(e.ReadString());
        }

        /// <summary> 获取调整后的UTF8字符串 </summary>
        /// <param name="ptr">指针</param>
        /// <returns>调整后的UTF8字符串</returns>
        private static string GetUtf8String(IntPtr ptr)
        {
            // Stays null if reading fails, and the caller sends it as it is.
            string utf8Str = null;
            try
            {
                // The buffer is read as UTF-8 up to its first 0 byte.
                utf8Str = Marshal.PtrToStringUTF8(ptr);
                // The string is cut at whichever comes first of a NUL or a U+FFFD replacement
                // char.
                int idx = utf8Str.IndexOf('\uFFFD');
                int idx2 = utf8Str.IndexOf('\0');
                if (idx != -1 && idx2 != -1)
                {
                    if (idx > idx2)
                    {
                        utf8Str = utf8Str.Substring(0, idx2);
                    }
                    else if (idx < idx2)
                    {
                        utf8Str = utf8Str.Substring(0, idx);
                    }
                }
                else if (idx != -1 && idx2 == -1)
                {
                    utf8Str = utf8Str.Substring(0, idx);
                }
                else if (idx == -1 && idx2 != -1)
                {
                    utf8Str = utf8Str.Substring(0, idx2);
                }
            }
            catch (Exception e)
            {
                // A zero pointer makes PtrToStringUTF8 return null, so the IndexOf call throws;
                // that failure is logged here and null is returned.
                LogHelper.WriteErrorLog("GetUtf8String", e);
            }
            return utf8Str;
        }
        #endregion

        /// <summary> 关闭摄像头选择窗口委托 </summary>
        public delegate void CloseCameraSelectionHandler();
    }
}
