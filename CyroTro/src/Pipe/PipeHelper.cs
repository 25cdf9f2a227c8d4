/*
 * Connects as a client to a local named pipe and runs three background loops around two queues. A
 * reader adds each non-blank line to receiveContent. A dispatcher takes lines from that queue,
 * parses them as PIPEDATA and acts on Code; codes it does not handle are forwarded to TDManager. A
 * writer sends the lines in sendContent, which the SendPipeContent and SendPipeUtf8Content
 * overloads fill with serialized PIPEDATA, and adds a heartbeat after one idle second. InitPipe
 * must succeed before anything is sent, since every loop uses pipeClient. A failure in the reader
 * or the writer shuts the application down.
 */
using CyroTro.DataCache;
using CyroTro.Entity;
using CyroTro.Helper;
using Meeting3D;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace CyroTro.Pipe
{
    public class PipeHelper
    {
        /// <summary>
        /// One duplex stream shared by the reader and the writer; each wraps it in its own
        /// StreamReader or StreamWriter, and disposing either closes the pipe for both.
        /// </summary>
        private static NamedPipeClientStream pipeClient;

        static string pipeName_debug = "5d7cfb4573123f0f94555596674413dd1";
        static string pipeName_release = "6d7cfb4573123f0f94555596674413dd";

        /// <summary>
        /// Raw lines handed from the reader to the dispatcher, in arrival order.
        /// </summary>
        private static ConcurrentQueue<string> receiveContent = new ConcurrentQueue<string>();
        /// <summary>
        /// Serialized messages from any thread, written by the writer in first-in, first-out order.
        /// </summary>
        private static ConcurrentQueue<string> sendContent = new ConcurrentQueue<string>();

        /// <summary>
        /// Last name received with ChangeCamera; only stored here, with no event raised.
        /// </summary>
        public static string cameraName;
        public delegate void CloseCameraSelectionHandler();
        /// <summary>
        /// Raised on the UI thread when the host sends CloseCameraSelection.
        /// </summary>
        public static event CloseCameraSelectionHandler CloseCameraSelection;

        /// <summary>
        /// Connects to the pipe on the local machine with a 3000 ms timeout; a timeout or error
        /// returns false and starts no loops. On success the three loops start on pool threads and
        /// true is returned.
        /// </summary>
        public static bool InitPipe()
        {
            string pipeName = pipeName_release;
            pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                pipeClient.Connect(3000);
            }
            catch
            {
                return false;
            }
            if (pipeClient.IsConnected)
            {
                Task.Run(new Action(() =>
                {
                    InitReceiver();
                }));

                // This loop never returns, so it holds one pool thread for the life of the
                // process.
                Task.Run(new Action(() =>
                {
                    InitReceiveContent();
                }));

                Task.Run(new Action(() =>
                {
                    InitSender();
                }));

                return true;
            }
            else
            { return false; }
        }

        /// <summary>
        /// The host sends one JSON message per line, and blank lines are dropped. Any exception
        /// while reading, and the host closing the pipe, shuts the application down and ends the
        /// process with exit code 0.
        /// </summary>
        public static async void InitReceiver()
        {
            try
            {
                // Disposing the reader when the loop ends also closes pipeClient.
                using (StreamReader sr = new StreamReader(pipeClient))
                {
                    while (true)
                    {
                        string data = await sr.ReadLineAsync();
                        // Null means the host closed the pipe, which ends the loop as a read error.
                        if (data == null) throw new EndOfStreamException();
                        if (!string.IsNullOrWhiteSpace(data))
                        {
                            receiveContent.Enqueue(data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("InitReceiver", ex);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Application.Current.Shutdown();
                    System.Environment.Exit(0);
                }));
            }
        }

        /// <summary>
        /// Checks the queue every millisecond and handles messages one by one on this thread.
        /// Handlers that touch the UI go through Dispatcher.Invoke, which blocks until the UI
        /// thread has run them, so messages keep their order. unsafe is needed for the pointer
        /// casts in LiveShow.
        /// </summary>
        public unsafe static void InitReceiveContent()
        {
            while (true)
            {
                if (receiveContent.TryDequeue(out string data))
                {
                    try
                    {
                        PIPEDATA pipeData = JsonConvert.DeserializeObject<PIPEDATA>(data);
                        switch (pipeData.Code)
                        {
                            // Heartbeats from the host need no action.
                            case (int)CyroTro.Enum.PipeActionCode.HeartBeat:
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.Language:
                                // "0" selects cn.xaml and "1" selects en.xaml. Any other value leaves
                                // the language unchanged.
                                // The application's resources belong to the UI thread.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    if (pipeData.Data == "0")
                                    {
                                        Host.language = "0";
                                        string currentPakage = "/CyroTro;component/Language/cn.xaml";
                                        // The dictionary is found by its Source, removed and added
                                        // again at the end of MergedDictionaries. Later merged
                                        // dictionaries win on duplicate keys, so its strings take
                                        // effect.
                                        ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPakage));
                                        Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                                        Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                                    }
                                    else if (pipeData.Data == "1")
                                    {
                                        Host.language = "1";
                                        string currentPakage = "/CyroTro;component/Language/en.xaml";
                                        ResourceDictionary resourceDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPakage));
                                        Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                                        Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                                    }
                                }));
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.SetClientAuthority:
                                // Data must be a decimal integer; other text throws and is logged
                                // by the catch below.
                                int iClientAuthority = Convert.ToInt32(pipeData.Data);
                                CommonDI.ClientAuthority = iClientAuthority;
                                CommonDI.ExecuteEventClientAuthority(iClientAuthority);
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.Exit3d:
                                // Only the flag is cleared here; TDManager acts on it.
                                TDManager.Instance.Run3d = false;
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.LiveShow:
                                // Data carries a nested JSON object with Name and Url.
                                LIVESHOWARGS liveShowArgs = JsonConvert.DeserializeObject<LIVESHOWARGS>(pipeData.Data);
                                // The native call takes ANSI, null-terminated strings in unmanaged
                                // memory, freed once it returns.
                                IntPtr liveName = Marshal.StringToHGlobalAnsi(liveShowArgs.Name);
                                IntPtr liveUrl = Marshal.StringToHGlobalAnsi(liveShowArgs.Url);
                                TDManager.Instance.m_3dInterface.StartLiveShow((sbyte*)liveName, (sbyte*)liveUrl);
                                Marshal.FreeHGlobal(liveName);
                                Marshal.FreeHGlobal(liveUrl);
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.OutLiveShow:
                                TDManager.Instance.m_3dInterface.ExitLiveShow();
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.ShowMainWindow:
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    TDHelper.Instance.ShowMainWindow(null);
                                    // Topmost on and off brings the window in front of the 2D one.
                                    TDHelper.Instance.SetTopmst(true);
                                    TDHelper.Instance.SetTopmst(false);
                                }));
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.CloseCameraSelection:
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    CloseCameraSelection?.Invoke();
                                }));
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.ChangeCamera:
                                cameraName = pipeData.Data;
                                break;

                            case (int)CyroTro.Enum.PipeActionCode.DestroyMainWindow:
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // Open child windows are cleared before the main window is
                                    // hidden.
                                    TDHelper.Instance.ClearMdi();
                                    TDHelper.Instance.HideMainWindow();
                                }));

                                break;
                            // Each code with no case above is passed to TDManager with its Code
                            // and Data, and the Utf8 flag selects which send method is used.
                            default:
                                if (pipeData.Utf8)
                                {
                                    TDManager.Instance.SentUtf8Message(pipeData.Code, pipeData.Data);
                                }
                                else
                                {
                                    TDManager.Instance.SentMessage(pipeData.Code, pipeData.Data);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A bad line or a failing handler is logged, and the loop goes on with
                        // the next message.
                        LogHelper.WriteErrorLog("InitReceiveContent", ex);
                    }
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Polls the queue every millisecond and writes one message per line. When nothing has been
        /// written for at least one second, it queues a heartbeat, and the next pass sends it.
        /// lastMessageDT starts at MinValue, so the first idle pass queues a heartbeat at once.
        /// </summary>
        public static async void InitSender()
        {
            try
            {
                using (var sw = new StreamWriter(pipeClient))
                {
                    DateTime lastMessageDT = DateTime.MinValue;
                    while (true)
                    {
                        if (sendContent.TryDequeue(out string data))
                        {
                            await sw.WriteLineAsync(data);
                            // Flushing after each line sends the message at once instead of
                            // leaving it in the writer's buffer.
                            sw.Flush();
                            lastMessageDT = DateTime.Now;
                        }
                        else if (DateTime.Now.Subtract(lastMessageDT).TotalSeconds >= 1)
                        {
                            // Example: after a write at time t with nothing queued, the pass at
                            // t+1s queues a heartbeat, and writing it resets the timer to about
                            // t+1s.
                            SendPipeContent((int)CyroTro.Enum.PipeActionCode.HeartBeat);
                        }
                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shuts down the same way as the reader loop.
                LogHelper.WriteErrorLog("InitSender", ex);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Application.Current.Shutdown();
                    System.Environment.Exit(0);
                }));
            }
        }

        public static void SendPipeContent(int actionCode)
        {
            PIPEDATA pipeData = new PIPEDATA();
            pipeData.Code = actionCode;
            // Data is an empty string, not null, so the serialized message always has a Data
            // value.
            pipeData.Data = "";
            string pipeJson = JsonConvert.SerializeObject(pipeData);
            sendContent.Enqueue(pipeJson);
        }

        public static void SendPipeContent(int actionCode, string actionData)
        {
            PIPEDATA pipeData = new PIPEDATA();
            pipeData.Code = actionCode;
            pipeData.Data = actionData;
            string pipeJson = JsonConvert.SerializeObject(pipeData);
            sendContent.Enqueue(pipeJson);
        }

        public static void SendPipeContent(int actionCode, twMeeting3DEvent actionData)
        {
            // The event's string pointer is decoded as ANSI; SendPipeUtf8Content decodes the same
            // pointer as UTF-8.
            string data = Marshal.PtrToStringAnsi(GetIntPtr(actionData));

            PIPEDATA pipeData = new PIPEDATA();
            pipeData.Code = actionCode;
            pipeData.Data = data;
            string pipeJson = JsonConvert.SerializeObject(pipeData);
            sendContent.Enqueue(pipeJson);
        }

        public static void SendPipeUtf8Content(int actionCode, twMeeting3DEvent actionData)
        {
            string data = GetUtf8String(GetIntPtr(actionData));

            PIPEDATA pipeData = new PIPEDATA();
            pipeData.Code = actionCode;
            pipeData.Data = data;
            string pipeJson = JsonConvert.SerializeObject(pipeData);
            sendContent.Enqueue(pipeJson);
        }

        public static void SendPipeUtf8Content(int actionCode, string actionData)
        {
            PIPEDATA pipeData = new PIPEDATA();
            pipeData.Code = actionCode;
            pipeData.Data = actionData;
            string pipeJson = JsonConvert.SerializeObject(pipeData);
            sendContent.Enqueue(pipeJson);
        }

        private unsafe static IntPtr GetIntPtr(twMeeting3DEvent e)
        {
            // ReadString yields a native char pointer, which is cast to IntPtr for the Marshal
            // calls.
            return (IntPtr)e.ReadString();
        }

        /// <summary>
        /// The pointer holds UTF-8 bytes up to a NUL byte, which are decoded as UTF-8. Any failure
        /// is logged and null is returned.
        /// </summary>
        static string GetUtf8String(IntPtr ptr)
        {
            string strValue = null;
            try
            {
                strValue = Marshal.PtrToStringUTF8(ptr);

                if (strValue != null)
                {
                    //乱码字符，实测发现两个乱码
                    int index01 = strValue.IndexOf('\uFFFD');
                    int index02 = strValue.IndexOf('\0');
                    if (index01 != -1 && index02 != -1)
                    {
                        if (index01 > index02)
                        {
                            strValue = strValue.Substring(0, index02);
                        }
                        else if (index01 < index02)
                        {
                            strValue = strValue.Substring(0, index01);
                        }
                    }
                    else if (index01 != -1 && index02 == -1)
                    {
                        strValue = strValue.Substring(0, index01);
                    }
                    else if (index01 == -1 && index02 != -1)
                    {
                        strValue = strValue.Substring(0, index02);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("GetUtf8String", ex);
            }
            return strValue;
        }
    }
}
