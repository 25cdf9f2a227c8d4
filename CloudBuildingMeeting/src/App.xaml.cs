/*
 * Starts the WPF client as a single instance and prepares it before the first window opens. Main
 * hands control to a Visual Basic single-instance wrapper: the first launch creates App and runs
 * it, and a later launch only brings the running main window forward. App's Startup handler works
 * in a fixed order. It picks and merges the language dictionary, sets the taskbar identity, deals
 * with other running copies, configures log4net and hooks the unhandled-exception handlers. It
 * then loads or restores the config, refreshes the roaming updater and opens the first window
 * through LoginHelper. A failure in that last stage is logged, reported in the chosen language,
 * and ends the process.
 */
using CustomControl;
using DataBase;
using Entity;
using log4net;
using Microsoft.VisualBasic.ApplicationServices;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace CloudBuildingMeeting
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {

        [DllImport("user32.dll ", SetLastError = true)]
        private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);
        /// <summary>
        /// Sets an explicit AppUserModelID for the process, which Windows uses to group taskbar
        /// buttons, so it has to be set before any window appears; Startup calls it well before the
        /// first window is shown.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        static extern void SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string AppID);
        [DllImport("user32.dll")]
        private static extern int ShowWindowAsync(IntPtr hwnd, int nCmdShow);
        /// <summary>
        /// InitializeComponent loads App.xaml, including the merged language dictionaries that
        /// Application_Startup looks up by their Source.
        /// </summary>
        public App()
        {
            InitializeComponent();
            Startup += this.Application_Startup;
        }

        private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
        {
            string currentPackage;
            // A saved choice wins. Null means nothing was saved, so the installed UI culture
            // decides, and only zh-CN (compared case-insensitively) gets Chinese.
            // Common.Host.language keeps the result as "0" for Chinese and "1" for English, and
            // any saved value other than "0" gives English.
            string language = LanguageConfiguration.GetLanguageConfiguration();
            if (language == null)
            {
                language = System.Globalization.CultureInfo.InstalledUICulture.Name;
                if (language.ToLower() == "zh-cn")
                {
                    currentPackage = "/CustomResource;component/Language/cn.xaml";
                    Common.Host.language = "0";
                }
                else
                {
                    currentPackage = "/CustomResource;component/Language/en.xaml";
                    Common.Host.language = "1";
                }
            }
            else if (language == "0")
            {
                currentPackage = "/CustomResource;component/Language/cn.xaml";
                Common.Host.language = "0";
            }
            else
            {
                currentPackage = "/CustomResource;component/Language/en.xaml";
                Common.Host.language = "1";
            }
            // The chosen dictionary is removed and added again so it becomes the last merged
            // dictionary, and later dictionaries win key lookups, so its strings override the
            // other language. This must happen before StopMultiRun and the startup catch, which
            // both show resource strings.
            ResourceDictionary dict = Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPackage));
            Current.Resources.MergedDictionaries.Remove(dict);
            Current.Resources.MergedDictionaries.Add(dict);

            SetCurrentProcessExplicitAppUserModelID("5d7cfb4573123f0f94555596674413dd_m");

            StopMultiRun();
            // Two rolling appenders share one file path and differ only in filter and layout; this
            // one passes Error events alone and includes the thread in its header.
            // LevelRangeFilter denies levels outside its range, so Warn, Debug and Fatal events
            // pass neither appender and are written nowhere.
            log4net.Layout.PatternLayout patternLayoutError = new log4net.Layout.PatternLayout();
            patternLayoutError.ConversionPattern = "%newline%date [%thread]%newline%message%newline";
            patternLayoutError.ActivateOptions();
            log4net.Appender.RollingFileAppender rollerError = new log4net.Appender.RollingFileAppender();
            rollerError.Name = "logError";
            log4net.Filter.LevelRangeFilter filterError = new log4net.Filter.LevelRangeFilter();
            filterError.LevelMin = log4net.Core.Level.Error;
            filterError.LevelMax = log4net.Core.Level.Error;
            rollerError.AddFilter(filterError);
            // Date rolling with StaticLogFileName false and PreserveLogFileNameExtension true puts
            // the yyyy-MM-dd date before the extension, so each day gets its own file in the Log
            // folder, named by the date and ending in .log.
            rollerError.DatePattern = "yyyy-MM-dd";
            rollerError.File = Common.AppDataPathHelper.Instance.Log + @"\.log";
            rollerError.PreserveLogFileNameExtension = true;
            rollerError.AppendToFile = true;
            rollerError.MaxSizeRollBackups = 100;
            rollerError.MaxFileSize = 1024 * 10;
            rollerError.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Date;
            // MinimalLock opens the file only for each write, which lets the Info appender, which
            // writes to the same path, append to it as well.
            rollerError.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
            rollerError.StaticLogFileName = false;
            rollerError.Layout = patternLayoutError;
            rollerError.ActivateOptions();
            // BasicConfigurator adds the appender to the root logger; the second call further down
            // adds the Info appender beside this one rather than replacing it.
            log4net.Config.BasicConfigurator.Configure(rollerError);

            log4net.Layout.PatternLayout patternLayoutInfo = new log4net.Layout.PatternLayout();
            patternLayoutInfo.ConversionPattern = "%newline%date %newline%message%newline";
            patternLayoutInfo.ActivateOptions();
            log4net.Appender.RollingFileAppender rollerInfo = new log4net.Appender.RollingFileAppender();
            rollerInfo.Name = "logInfo";
            log4net.Filter.LevelRangeFilter filterInfo = new log4net.Filter.LevelRangeFilter();
            filterInfo.LevelMin = log4net.Core.Level.Info;
            filterInfo.LevelMax = log4net.Core.Level.Info;
            rollerInfo.AddFilter(filterInfo);
            rollerInfo.DatePattern = "yyyy-MM-dd";
            rollerInfo.File = Common.AppDataPathHelper.Instance.Log + @"\.log";
            rollerInfo.PreserveLogFileNameExtension = true;
            rollerInfo.AppendToFile = true;
            rollerInfo.MaxSizeRollBackups = 100;
            rollerInfo.MaxFileSize = 1024 * 10;
            rollerInfo.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Date;
            rollerInfo.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
            rollerInfo.StaticLogFileName = false;
            rollerInfo.Layout = patternLayoutInfo;
            rollerInfo.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(rollerInfo);

            // Exceptions on the UI thread are logged and marked handled so the app keeps running.
            // Exceptions on other threads only reach the AppDomain handler, which can log them but
            // cannot stop the process from ending.
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            try
            {
                // Hardware and OS details are read once at startup into shared Common.Host fields.
                Common.Host.phisicalMemory = Common.Computer.Instance.GetPhisicalMemory();
                Common.Host.computerVersion = Common.Computer.Instance.GetComputerVersion();
                Common.Host.videoController = Common.Computer.Instance.GetVideoController();
                Common.Host.windowsVersion = Common.Computer.Instance.GetWindowsVersion();
                Common.Host.soundDevice = Common.Computer.Instance.GetSoundDevice();
                //初始化config
                Common.ConfigHelper.Instance.XmlPath = System.IO.Path.Combine(Common.AppDataPathHelper.Instance.Config, "CBSConfig.xml");
                CONFIG CurrentSessionconfig;
                CONFIG LastSessionconfig = Common.ConfigHelper.Instance.LoadConfig();
                // A null load means the config is missing or damaged and there is no ".bak" copy
                // (LoadConfig restores from the ".bak" itself): the default shipped beside the
                // program is copied in, over a damaged file, and read.
                if (LastSessionconfig is null)
                {
                    Directory.CreateDirectory(Common.AppDataPathHelper.Instance.Config);
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "CBSConfig.xml", Common.ConfigHelper.Instance.XmlPath, true);
                    CurrentSessionconfig = Common.ConfigHelper.Instance.LoadConfig();
                }
                else
                {
                    // A config that loaded is backed up before use, so the .bak copy that
                    // LoadConfig falls back on matches the last file that read correctly.
                    Common.ConfigHelper.Instance.BackUpConfig();
                    CurrentSessionconfig = LastSessionconfig;
                }
                // Client info from the config fills the shared cache and InfoBox's authority
                // before any window is built.
                DataCache.CommonDC.Instance.ClientInfo = CurrentSessionconfig.MyClientInfo;
                // The toolbar goes back where it was last left (SetWindowSizeAndLoacation saves it).
                View.MeetingMain.MeetingMainHelper.Instance.LastWindowTop = CurrentSessionconfig.MyMeetingMainLocation.LastWindowTop;
                View.MeetingMain.MeetingMainHelper.Instance.LastWindowLeft = CurrentSessionconfig.MyMeetingMainLocation.LastWindowLeft;
                InfoBox.ClientAuthority = DataCache.CommonDC.Instance.ClientInfo.ClientAuthority;
                var commonDC = DataCache.CommonDC.Instance;
                var officeAreaDC = DataCache.OfficeAreaDC.Instance;
                var chatDC = DataCache.ChatDC.Instance;
                var addressBookDC = DataCache.AddressBookDC.Instance;
                var settingDC = DataCache.SettingDC.Instance;
                var officeAreaAuthorityDC = DataCache.OfficeAreaAuthorityDC.Instance;
                try
                {
                    // Removes the two named images from the update-image folder; a failure here is
                    // logged and startup goes on.
                    DirectoryInfo dinfo = new DirectoryInfo(Common.AppDataPathHelper.Instance.AppUpdateImage);
                    FileInfo[] Files = dinfo.GetFiles();
                    foreach (FileInfo file in Files)
                    {
                        if (file.Name == "5.png" || file.Name == "6.png")
                        {
                            file.Delete();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Common.LogHelper.WriteErrorLog("删除更新旧图片时出现异常", ex);
                }
                try
                {
                    // Mirrors the AutoUpdate folder beside the executable into the roaming AppData
                    // copy, overwriting existing files; errors are logged and do not stop startup.
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + @"AutoUpdate");
                    ReplaceRoamingUpdateFile(di, @"SoldeNix\CloudBuildingMeeting\AutoUpdate\");
                }
                catch (Exception ex)
                {
                    Common.LogHelper.WriteErrorLog("替换更新程序时出现异常", ex);
                }
                // The updater started on an offered update is this copy, not the SOHO one.
                Common.AppDataPathHelper.Instance.UpdateApp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"SoldeNix\CloudBuildingMeeting\AutoUpdate\AppUpdate.exe");
               
                //异步初始化通信管道
                Task.Run(() =>
                {
                    View.Pipe.PipeHelper.Instance.InitPipe();
                });

                FixPopupBug();
                View.Login.LoginHelper.Instance.ShowMainWindow(null);
            }
            catch (Exception ex)
            {
                // The message strings depend on the language dictionary merged at the top.
                // Environment.Exit after Shutdown ends the process at once, along with the pipe
                // task and any other threads.
                Common.LogHelper.WriteErrorLog("初始化应用程序时出现错误:", ex);
                string message = Current.Resources["initFail"].ToString();
                string caption = Current.Resources["yunLouMeeting"].ToString();
                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Current.Shutdown();
                Environment.Exit(0);
            }
        }
        //修复多显示器情况下窗口显示错误
        //https://stackoverflow.com/questions/7702614/popup-control-placementtarget-with-multiple-monitors
        private static void FixPopupBug()
        {
            // MenuDropAlignment is true when Windows handedness is set to right-handed, which
            // makes popups and menus open to the left, on the wrong side or monitor. The private
            // static backing field of SystemParameters is forced to false by reflection, and the
            // null-conditional call leaves things unchanged if that field is absent.
            if (SystemParameters.MenuDropAlignment)
            {
                FieldInfo field = typeof(SystemParameters).GetField("_menuDropAlignment", BindingFlags.NonPublic | BindingFlags.Static);
                field?.SetValue(null, false);
            }
        }
        /// <summary>
        /// 更新升级文件
        /// </summary>
        /// <param name="di"></param>
        /// <param name="parentName"></param>
        void ReplaceRoamingUpdateFile(DirectoryInfo di,string parentName)
        {
            // Copies a directory tree into the same relative path under roaming AppData, creating
            // folders as needed and overwriting existing files. Recursion extends parentName by
            // each subfolder name, so a file at AutoUpdate\a\b.dll beside the executable lands at
            // AutoUpdate\a\b.dll under the roaming parent path.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), parentName);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            var files = di.GetFiles();
            var dis = di.GetDirectories();
            if (files != null && files.Length > 0)
            {
                foreach (var file in files)
                {
                    string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), parentName, file.Name);
                    file.CopyTo(filePath, true);
                }
            }
            if (dis != null && dis.Length > 0)
            {
                foreach (var dirInfo in dis)
                {
                    ReplaceRoamingUpdateFile(dirInfo, parentName + "\\" + dirInfo.Name);
                }
            }
        }
        /// <summary>
        /// ExceptionObject can be any object, so a value that is not an Exception is wrapped using
        /// its ToString text to fit WriteErrorLog.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
            {
                Common.LogHelper.WriteErrorLog("出现未捕获的异常", ex);
            }
            else
            {
                Common.LogHelper.WriteErrorLog("出现未捕获的异常", new Exception(e.ExceptionObject.ToString()));
            }
        }

        void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            Common.LogHelper.WriteErrorLog("出现未捕获的异常", e.Exception);
            // Marking the exception handled stops WPF from ending the app because of it.
            e.Handled = true;
        }

        /// <summary>
        /// 停止多开
        /// </summary>
        private void StopMultiRun()
        {
            // Matches processes by assembly name, so the count includes this one. With one match
            // only this copy runs, and leftover processes named by Common.Host.threeD are killed.
            // With two matches, exactly one such process means the other copy is in use, so this
            // launch shows a message and exits. Zero or several such processes lead to killing all
            // of them along with the other copy. Any other count, including zero, gets the same
            // full cleanup.
            Process[] myProcesses = Process.GetProcessesByName(Assembly.GetExecutingAssembly().GetName().Name);
            if (myProcesses.Length == 1)
            {
                Process[] proc = Process.GetProcessesByName(Common.Host.threeD);
                if (proc != null && proc.Length > 0)
                {
                    for (int i = proc.Length - 1; i >= 0; i--)
                    {
                        proc[i].Kill();
                    }
                }
            }
            else if (myProcesses.Length == 2)
            {
                Process[] proc = Process.GetProcessesByName(Common.Host.threeD);
                if (proc != null)
                {
                    if (proc.Length == 1)
                    {
                        MessageBox.Show(Current.Resources["appHasBeenOpened"].ToString());
                        Environment.Exit(0);
                    }
                    else
                    {
                        //关闭所有进程
                        for (int i = proc.Length - 1; i >= 0; i--)
                        {
                            proc[i].Kill();
                        }
                        for (int i = myProcesses.Length - 1; i >= 0; i--)
                        {
                            // The current process is skipped so the cleanup never ends this
                            // launch.
                            if (myProcesses[i].Id != Process.GetCurrentProcess().Id)
                            {
                                myProcesses[i].Kill();
                            }
                        }
                    }
                }
            }
            else
            {
                //关闭所有进程
                Process[] proc = Process.GetProcessesByName(Common.Host.threeD);
                for (int i = proc.Length - 1; i >= 0; i--)
                {
                    proc[i].Kill();
                }
                for (int i = myProcesses.Length - 1; i >= 0; i--)
                {
                    if (myProcesses[i].Id != Process.GetCurrentProcess().Id)
                    {
                        myProcesses[i].Kill();
                    }
                }
            }
        }
    }

    //https://www.codeproject.com/Articles/36985/MicroSoft-VB-NET-2008-Framework-Components-for-C
    public class Startup
    {
        /// <summary>
        /// WPF needs an STA thread. A custom Main lets the single-instance wrapper, not App, own
        /// startup.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            SingleInstanceApplicationWrapper wrapper = new SingleInstanceApplicationWrapper();
            wrapper.Run(args);
        }
    }
    /// <summary>
    /// The Visual Basic application base provides single-instance detection. With IsSingleInstance
    /// set, a later launch passes its arguments to the running process, where OnStartupNextInstance
    /// is raised, and then exits.
    /// </summary>
    public class SingleInstanceApplicationWrapper : WindowsFormsApplicationBase
    {
        /// <summary>
        /// Kept so a later launch can reach the running WPF main window; it stays null until
        /// OnStartup runs.
        /// </summary>
        private App app;
        public SingleInstanceApplicationWrapper()
        {
            //设置单启动程序实例
            this.IsSingleInstance = true;
        }
        //当启动单程序实例时启用
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {
            // app.Run blocks until the WPF app shuts down, and returning false then tells the base
            // class not to start its own Windows Forms message loop.
            app = new App();
            app.Run();
            return false;
        }
        [DllImport("user32.dll", SetLastError = true)]
        private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);
        [DllImport("user32.dll", SetLastError = true)]
        static extern int ShowWindowAsync(IntPtr hwnd, int nCmdShow);
        //再启动单程序实例时启动，激活已运行的实例
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            // MainWindow can still be null while startup is under way, in which case a later
            // launch changes nothing on screen.
            if (app.MainWindow != null)
            {
                //显示窗口
                app.MainWindow.Visibility = System.Windows.Visibility.Visible;
                IntPtr hwnd = new WindowInteropHelper(app.MainWindow).Handle;
                // 1 is the Win32 SW_SHOWNORMAL command, which restores a minimized window;
                // SwitchToThisWindow then brings it to the foreground.
                ShowWindowAsync(hwnd, 1);
                SwitchToThisWindow(hwnd, true);
            }
        }
    }
}
