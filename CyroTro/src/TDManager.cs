/*
 * Runs the meeting scene engine (twMeeting3DInterface) on a thread of its own and relays its
 * events to the 2D program over the pipe. StartMeetingSceneThread starts RunMeetingScene, which
 * creates the engine, installs MeetingSceneEventListener and waits on TdThreadResetEvent until
 * other code has stored the window handle and size and signalled the event. After a successful
 * InitView, the engine's Run is called on the UI thread about every 15 ms until Run3d turns false.
 * A failed InitView closes the view and raises SceneFail. The listener maps protocol numbers to
 * pipe messages, CommonDI handlers or window actions, and SentMessage and SentUtf8Message carry
 * text into the engine.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;

using Meeting3D;
using CyroTro.DataCache;
using CyroTro.Pipe;
using WPFMediaKit.DirectShow.Controls;
using Newtonsoft.Json;

namespace CyroTro
{
    internal class TDManager
    {
        /// <summary>
        /// Receives every engine event. The base listener handles the event first, then at most one
        /// branch runs, chosen by protocol number; a number with no branch gets only the base
        /// handling.
        /// </summary>
        internal class MeetingSceneEventListener : twMeeting3DEventListener
        {
            public delegate void OpenDoorHandler();
            /// <summary>
            /// Static, so subscribers attach without holding a listener instance; raised for
            /// protocols 4003 and 3998 after the window is made resizable, and the null checks
            /// cover the case with no subscriber.
            /// </summary>
            public static event OpenDoorHandler OpenDoor;
            public delegate void CloseCameraSelectionHandler();
            /// <summary>
            /// Raised for protocol 4116 just before 4116 is forwarded over the pipe.
            /// </summary>
            public static event CloseCameraSelectionHandler CloseCameraSelection;

            public override void OnEvent(twMeeting3DEvent e)
            {
                // Every protocol except 6 is written to the console as the number followed
                // directly by the time, so 4101 at 14:05:09 prints 410114:05:09.
                if (e.GetPacketProtocol() != 6)
                {
                    int protocol = e.GetPacketProtocol();
                    Console.WriteLine(protocol.ToString()+DateTime.Now.ToString("HH:mm:ss"));
                }
                
                base.OnEvent(e);//发送至父类Meeting3D.twMeeting3DEventListener的OnEvent
                if (e.GetPacketProtocol() == 20)// c2E_SHOW_3D_MODEL
                {
                    // The branches differ mainly in which pipe call they use: the number alone,
                    // SendPipeContent with the event, or SendPipeUtf8Content with the event;
                    // keeping a protocol's call unchanged keeps what the 2D program receives for
                    // that number unchanged.
                    CyroTro.Pipe.PipeHelper.SendPipeContent(20);
                }
                else if (e.GetPacketProtocol() == 101)
                {
                   // Protocols 101, 116, 117, 4038 and 4039 are not sent over the pipe here; each
                   // event gets a new CommonDI that runs the matching handler.
                   CommonDI common = new CommonDI();
                   common.ExecuteEvent101(e);
                }
                else if (e.GetPacketProtocol() == 110)// c2E_MEETING_ADD_OBJECT
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(110,e);
                }
                else if (e.GetPacketProtocol() == 116)
                {
                    CommonDI common = new CommonDI();
                    common.ExecuteEvent116(e);
                }
                //cases of PACKET_EXTEND_PROTOCOL
                else if (e.GetPacketProtocol() == 117)
                {
                    CommonDI common = new CommonDI();
                    common.ExecuteEvent117(e);
                }
                else if (e.GetPacketProtocol() == 300)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(300, e);
                }
                else if (e.GetPacketProtocol() == 301)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(301, e);
                }
                else if (e.GetPacketProtocol() == 302)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(302);
                }
                else if (e.GetPacketProtocol() == 303)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(303);
                }
                else if (e.GetPacketProtocol() == 304)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(304, e);
                }
                else if (e.GetPacketProtocol() == 305)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(305);
                    // 305 is forwarded first, then the scene window flashes; Flash needs the
                    // window to exist.
                    TDHelper.Instance.Flash();
                }
                else if (e.GetPacketProtocol() == 3999)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(3999, e);
                }               
                else if (e.GetPacketProtocol() == 4000)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4000);
                }                
                else if (e.GetPacketProtocol() == 4001)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4001, e);
                }               
                else if (e.GetPacketProtocol() == 4002)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4002);
                }               
                else if (e.GetPacketProtocol() == 4003)
                {
                    // 4003 makes the scene window resizable, raises OpenDoor if anyone subscribed,
                    // then forwards 4003; the subscribers run synchronously before the send.
                    TDHelper.Instance.SetMainUIResizeMode(ResizeMode.CanResize);
                    if(OpenDoor!=null)
                        OpenDoor();
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4003);
                }                
                else if (e.GetPacketProtocol() == 4004)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4004, e);
                }                
                else if (e.GetPacketProtocol() == 4005)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4005,e);
                }               
                else if (e.GetPacketProtocol() == 4006)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4006, e);
                }                
                else if (e.GetPacketProtocol() == 4007)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4007, e);
                }                
                else if (e.GetPacketProtocol() == 4008)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4008, e);
                }               
                else if (e.GetPacketProtocol() == 4009)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4009, e);
                }               
                else if (e.GetPacketProtocol() == 4010)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4010, e);
                }                
                else if (e.GetPacketProtocol() == 4011)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4011, e);
                }                
                else if (e.GetPacketProtocol() == 4012)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4012);
                }               
                else if (e.GetPacketProtocol() == 4013)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4013, e);
                }                
                else if (e.GetPacketProtocol() == 4014)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4014, e);
                }                
                else if (e.GetPacketProtocol() == 4015)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4015, e);
                }                
                else if (e.GetPacketProtocol() == 4016)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4016, e);
                }               
                else if (e.GetPacketProtocol() == 4017)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4017, e);
                }                
                else if (e.GetPacketProtocol() == 4018)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4018, e);
                }                
                else if (e.GetPacketProtocol() == 4019)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4019, e);
                }                
                else if (e.GetPacketProtocol() == 4020)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4020, e);
                }               
                else if (e.GetPacketProtocol() == 4021)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4021, e);
                }                
                else if (e.GetPacketProtocol() == 4022)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4022, e);
                }                
                else if (e.GetPacketProtocol() == 4023)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4023, e);
                }                
                else if (e.GetPacketProtocol() == 4024)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4024, e);
                }                
                else if (e.GetPacketProtocol() == 4025)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4025, e);
                }                
                else if (e.GetPacketProtocol() == 4026)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4026, e);
                }                
                else if (e.GetPacketProtocol() == 4027)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4027, e);
                }                
                else if (e.GetPacketProtocol() == 4028)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4028, e);
                }                
                else if (e.GetPacketProtocol() == 4030)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4030);

                    // Invoke runs the hide on the UI thread and waits for it; if OnEvent is
                    // already running there, the hide runs at once. Hiding only collapses the
                    // window, so a later 4114, 4115 or 4117 shows the same window again.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => { TDHelper.Instance.HideMainWindow(); });
                }               
                else if (e.GetPacketProtocol() == 4031)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4031, e);
                }                
                else if (e.GetPacketProtocol() == 4032)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4032, e);
                }                
                else if (e.GetPacketProtocol() == 4033)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4033, e);
                }                
                else if (e.GetPacketProtocol() == 4034)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4034, e);
                }               
                else if (e.GetPacketProtocol() == 4035)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4035, e);
                }                
                else if (e.GetPacketProtocol() == 4036)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4036, e);
                }                
                else if (e.GetPacketProtocol() == 4037)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4037, e);
                }                
                else if (e.GetPacketProtocol() == 4038)
                {
                    CommonDI common = new CommonDI();
                    // Handled by a new CommonDI like 101, 116 and 117; no pipe message is sent
                    // from this branch.
                    common.ExecuteEvent4038(e);
                }               
                else if (e.GetPacketProtocol() == 4039)
                {
                    CommonDI common = new CommonDI();
                    common.ExecuteEvent4039(e);
                }               
                else if (e.GetPacketProtocol() == 4040)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4040);
                }                
                else if (e.GetPacketProtocol() == 4041)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4041);
                }                
                else if (e.GetPacketProtocol() == 4042)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4042, e);

                }                
                else if (e.GetPacketProtocol() == 4043)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4043, e);
                }               
                else if (e.GetPacketProtocol() == 4045)//留言
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4045, e);
                }                
                else if (e.GetPacketProtocol() == 4060)//调研
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4060, e);
                }                
                else if (e.GetPacketProtocol() == 4061)//调研结束
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4061, e);
                }               
                else if (e.GetPacketProtocol() == 4066)//调查结果
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4066, e);
                }               
                //*************电子沙盘*****************//
                else if (e.GetPacketProtocol() == 4080)//最高峰
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4080, e);
                }                
                else if (e.GetPacketProtocol() == 4081)//最大人口
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4081, e);
                }                
                else if (e.GetPacketProtocol() == 4082)//最大面积
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4082, e);
                }               
                else if (e.GetPacketProtocol() == 4083)//最大体积
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4083, e);
                }                
                else if (e.GetPacketProtocol() == 4084)//最深水深
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4084, e);
                }                
                else if (e.GetPacketProtocol() == 4085)//最高GDP
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4085, e);
                }                
                else if (e.GetPacketProtocol() == 4086)//最大发电
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4086, e);
                }                
                else if (e.GetPacketProtocol() == 4087)//基本信息
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4087, e);
                }                
                else if (e.GetPacketProtocol() == 4088)//首都
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4088, e);
                }                
                else if (e.GetPacketProtocol() == 4089)//城市人口
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4089, e);
                }               
                else if (e.GetPacketProtocol() == 4090)//乡村人口
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4090, e);
                }               
                else if (e.GetPacketProtocol() == 4101)//输入源
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4101, e);
                }                
                else if (e.GetPacketProtocol() == 4108)//客户端静音
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4108, e);
                }               
                else if (e.GetPacketProtocol() == 4109)//客户端全体静音
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4109, e);
                }                
                else if (e.GetPacketProtocol() == 4110)//直播备注
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4110, e);
                }                
                else if (e.GetPacketProtocol() == 4111)//清理屏幕符号
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4111, e);
                }              
                else if (e.GetPacketProtocol() == 4112)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4112, e);
                }                
                else if (e.GetPacketProtocol() == 4114)
                {
                    // 4114 and 4117 only show the scene window; nothing is sent over the pipe for
                    // them.
                    TDHelper.Instance.ShowMainWindow();
                }               

                else if (e.GetPacketProtocol() == 4100)
                {
                    // The chain is not in numeric order, because 4100 comes after 4114. Since this
                    // is an else-if chain, only the first branch with a given number runs, so
                    // search the whole chain before adding a number.
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4100, e);
                }                
                else if (e.GetPacketProtocol() == 4105)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4105, e);
                }                
                else if (e.GetPacketProtocol() == 4107)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4107, e);
                }                
                else if (e.GetPacketProtocol() == 4113)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4113, e);
                }                
                else if (e.GetPacketProtocol() == 4102)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4102, e);
                }                
                else if (e.GetPacketProtocol() == 4103)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4103, e);
                }                
                else if (e.GetPacketProtocol() == 4104)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4104, e);
                }                
                else if (e.GetPacketProtocol() == 4106)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4106, e);
                }                
                else if (e.GetPacketProtocol() == 4115)
                {
                    // The window is shown before 4115 is forwarded, so it is already visible when
                    // the pipe message goes out.
                    TDHelper.Instance.ShowMainWindow();
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4115, e);
                }                
                else if (e.GetPacketProtocol() == 4116)
                {
                    if(CloseCameraSelection!=null)
                        CloseCameraSelection();
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4116, e);
                }               
                else if (e.GetPacketProtocol() == 4091)
                {
                    // The only branch that builds its own payload: the video input device names
                    // reported by WPFMediaKit, serialized as a JSON array such as ["Cam A","Cam
                    // B"]; when the list is null or empty, an empty string is sent instead of [].
                    string[] names = MultimediaUtil.VideoInputNames;
                    if (names != null && names.Length>0)
                    {
                        string json = JsonConvert.SerializeObject(names);
                        CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4091, json);
                    }
                    else
                    {
                        CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4091, "");
                    }                    
                }                
                else if (e.GetPacketProtocol() == 4092)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4092, e);
                }                
                else if (e.GetPacketProtocol() == 4117)
                {
                    TDHelper.Instance.ShowMainWindow();
                }                
                else if (e.GetPacketProtocol() == 3998)
                {
                    // 3998 takes the same three steps as 4003 and also forwards protocol number
                    // 4003, so the 2D program receives 4003 for both.
                    TDHelper.Instance.SetMainUIResizeMode(ResizeMode.CanResize);
                    if (OpenDoor != null)
                        OpenDoor();
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4003);
                }               
                else if (e.GetPacketProtocol() == 4118)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4118, e);
                }                
                else if (e.GetPacketProtocol() == 3997)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(3997, e);
                }                
                else if (e.GetPacketProtocol() == 4119)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4119, e);
                }                
                else if (e.GetPacketProtocol() == 4120)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeUtf8Content(4120, e);
                }             
                else if (e.GetPacketProtocol() == 4121)
                {
                    CyroTro.Pipe.PipeHelper.SendPipeContent(4121, e);
                }               
            }
        }



        /// <summary>
        /// Raised on the UI thread when InitView fails, after the view is closed; it is an instance
        /// event, so subscribers attach through TDManager.Instance.
        /// </summary>
        public delegate void SceneFailHandler();
        public event SceneFailHandler SceneFail;

        /// <summary>
        /// Created in the constructor, so it exists from the first use of Instance; RunMeetingScene
        /// then calls Create on it.
        /// </summary>
        internal twMeeting3DInterface m_3dInterface { get; set; }
        internal Thread TdThread { get; set; }
        /// <summary>
        /// Loop flag of RunMeetingScene: it becomes true after a successful InitView, and setting
        /// it false from outside ends the loop, after which the thread calls CloseView.
        /// </summary>
        internal Boolean Run3d;
        private int LanCode = 255;
        /// <summary>
        /// TdWindowPtr, TdWindowWidth and TdWindowHeight are read once, by InitView after the wait,
        /// so they must be set before TdThreadResetEvent is signalled.
        /// </summary>
        internal IntPtr TdWindowPtr { get; set; }
        internal uint TdWindowWidth { get; set; }
        internal uint TdWindowHeight { get; set; }
        /// <summary>
        /// Starts unsignalled. One Set releases the single WaitOne in RunMeetingScene and the event
        /// resets itself; a Set made before the thread reaches WaitOne still lets it pass, but a
        /// second Set finds no waiter.
        /// </summary>
        internal AutoResetEvent TdThreadResetEvent;

        private TDManager()
        {
            m_3dInterface = new twMeeting3DInterface();
            TdThreadResetEvent = new AutoResetEvent(false);
        }

        private static TDManager instance = null;
        private static object _lock = new object();
        /// <summary>
        /// Created lazily with double-checked locking, so concurrent first calls still produce one
        /// instance.
        /// </summary>
        internal static TDManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new TDManager();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Each call starts a new thread running RunMeetingScene, and TdThread keeps only the
        /// latest one. It is a foreground thread, so while the loop runs it keeps the process
        /// alive.
        /// </summary>
        public void StartMeetingSceneThread()
        {
            TdThread = new Thread(new ThreadStart(RunMeetingScene));
            TdThread.Start();
        }

        public unsafe void RunMeetingScene()
        {
            // The roaming base folder goes to Create as a string in the system ANSI code page, so
            // characters outside that code page may be replaced; the buffer is freed right after,
            // so it is valid only during Create.
            IntPtr pointer = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(AppDataPathHelper.Instance.RoamingBase);
            m_3dInterface.Create((sbyte*)pointer);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pointer);
                // The listener is installed before the wait, so it is in place before InitView
                // runs.
                m_3dInterface.SetMeeting3DEventListener(new MeetingSceneEventListener());
    

          
            // Blocks this thread until other code signals TdThreadResetEvent; if Set is never
            // called, the thread waits forever.
            TdThreadResetEvent.WaitOne();
            // The window handle is widened to ulong. The result of InitView alone decides between
            // the run loop and the failure path.
            if (m_3dInterface.InitView((ulong)TdWindowPtr, TdWindowWidth, TdWindowHeight))
            {
                IntPtr ptr_chs_template = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(":1:1:0:");
                // After a successful InitView, the fixed string is sent under LanCode, which is
                // 255, and its buffer freed once SendEvent returns.
                m_3dInterface.SendEvent(LanCode, (sbyte*)ptr_chs_template);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr_chs_template);
                Run3d = true;
            }
            else {
              
                Run3d = false;
            }
            if (Run3d)
            {
                while (Run3d)
                {
                    // Dispatcher.Invoke runs the engine's Run on the UI thread and waits for it to
                    // finish. With the 15 ms sleep, the loop runs at most about 66 times a second
                    // (1000 / 15), and fewer when Run or the UI thread is slow.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => { m_3dInterface.Run(); });
                    Thread.Sleep(15);
                }
                // Reached only after Run3d is set false elsewhere; the view is closed on this
                // thread.
                m_3dInterface.CloseView();
            }
            else
            {
                // Failure path: the view is closed first, then SceneFail is raised on the UI
                // thread.
                m_3dInterface.CloseView();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {                
                    if (SceneFail != null)
                        SceneFail();
                });
            }
        }

        /// <summary>
        /// Converts msg to the system ANSI code page, so characters outside it are replaced; text
        /// that needs them goes through SentUtf8Message. The buffer lives only for the SendEvent
        /// call.
        /// </summary>
        internal unsafe void SentMessage(int protocol, string msg)
        {
            IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(msg);   
            m_3dInterface.SendEvent(protocol, (sbyte*)ptr); 
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);   
        }

        /// <summary>
        /// Converts the text to UTF-8 bytes and hands the engine those bytes, ended by a zero
        /// byte, in a native buffer.
        /// </summary>
        internal unsafe void SentUtf8Message(int protocol, string msg)
        {
            // For example, "中a" gives 4 UTF-16 bytes and then 4 UTF-8 bytes (3 for the character,
            // 1 for a), so a 5-byte buffer is allocated and byte 4 is set to 0. A null msg makes
            // GetBytes throw ArgumentNullException.
            byte[] unicodeBytes = System.Text.Encoding.Unicode.GetBytes(msg);
            byte[] utf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, unicodeBytes);
            IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(utf8Bytes.Length + 1);
            System.Runtime.InteropServices.Marshal.Copy(utf8Bytes, 0, ptr, utf8Bytes.Length);
            // The terminating zero is written by hand because AllocHGlobal does not clear the
            // memory it returns.
            System.Runtime.InteropServices.Marshal.WriteByte(ptr, utf8Bytes.Length, 0);
            m_3dInterface.SendEvent(protocol, (sbyte*)ptr);
            // The buffer is freed as soon as SendEvent returns, so the pointer is valid only
            // during that call.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
        }
    }
}
