/*
 * Starts the WPF client in a fixed order: Application_Startup first deals with other running
 * copies of the program, then sets up two log4net rolling file appenders and hooks the
 * unhandled-exception events. It then picks the UI language dictionary, stores hardware details on
 * Host, loads or restores the XML config, copies update files into roaming AppData, starts the
 * pipe on a background task and shows the main window. A failure in that later sequence is logged,
 * a message is shown and the process exits. StopMultiRun and the two DllImports decide whether
 * this copy continues, based on how many processes share its name.
 */
using Common;
using CustomControl;
using DataBase;
using DataCache;
using Entity;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using View;
using View.Login;
using View.Pipe;

namespace CloudBuildingSOHO
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region 停止多开
        /// <summary>
        /// Used by StopMultiRun to bring the window of an already running Host.threeD process to
        /// the front before this copy exits.
        /// </summary>
        [DllImport("user32.dll ", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);
        /// <summary>
        /// Gives this process an explicit taskbar application ID, so Windows groups its windows
        /// under that ID.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        static extern void SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string AppID);
        #endregion
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Windows applies this ID only to windows created after the call, so it runs before
            // any window exists.
            SetCurrentProcessExplicitAppUserModelID("5d7cfb4573123f0f94555596674413dd");
            // Runs before logging and config are touched, so a copy that hands over to another
            // instance exits without writing anything.
            StopMultiRun();
            #region Error 日志
            log4net.Layout.PatternLayout patternLayoutError = new log4net.Layout.PatternLayout();
            // The Error and Info appenders write and roll their own files. The exact-level filters
            // keep each appender to its own level, so Warn and Debug are written nowhere.
            patternLayoutError.ConversionPattern = "%newline%date [%thread]%newline%message%newline";
            patternLayoutError.ActivateOptions();
            log4net.Appender.RollingFileAppender rollingFileAppenderError = new log4net.Appender.RollingFileAppender();
            rollingFileAppenderError.Name = "logError";

            log4net.Filter.LevelRangeFilter levelRangeFilterError = new log4net.Filter.LevelRangeFilter();
            levelRangeFilterError.LevelMin = log4net.Core.Level.Error;
            levelRangeFilterError.LevelMax = log4net.Core.Level.Error;
            rollingFileAppenderError.AddFilter(levelRangeFilterError);
            rollingFileAppenderError.DatePattern = "yyyy-MM-dd";
            // The file name is "error.log" (Info's is just ".log"). With
            // PreserveLogFileNameExtension, the roll numbers go before the extension.
            rollingFileAppenderError.File = AppDataPathHelper.Instance.Log +"\\error.log";
            rollingFileAppenderError.PreserveLogFileNameExtension = true;
            rollingFileAppenderError.AppendToFile = true;
            rollingFileAppenderError.MaxSizeRollBackups = 100;
            // With Size rolling, each file rolls at 10240 bytes (1024 * 10), and at most 100
            // numbered backups are kept before the oldest is deleted.
            rollingFileAppenderError.MaxFileSize = 1024 * 10;

            rollingFileAppenderError.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;
            // MinimalLock opens and closes the file on each write.
            rollingFileAppenderError.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
            rollingFileAppenderError.StaticLogFileName = false;
            rollingFileAppenderError.Layout = patternLayoutError;
            rollingFileAppenderError.ActivateOptions();
            // Configure adds the appender to the root logger.
            log4net.Config.BasicConfigurator.Configure(rollingFileAppenderError);
            #endregion
            #region Info 日志
            log4net.Layout.PatternLayout patternLayoutInfo = new log4net.Layout.PatternLayout();
            patternLayoutInfo.ConversionPattern = "%newline%date %newline%message%newline";
            patternLayoutInfo.ActivateOptions();
            log4net.Appender.RollingFileAppender rollingFileAppenderInfo = new log4net.Appender.RollingFileAppender();
            rollingFileAppenderInfo.Name = "logInfo";

            log4net.Filter.LevelRangeFilter levelRangeFilterInfo = new log4net.Filter.LevelRangeFilter();
            levelRangeFilterInfo.LevelMin = log4net.Core.Level.Info;
            levelRangeFilterInfo.LevelMax = log4net.Core.Level.Info;
            rollingFileAppenderInfo.AddFilter(levelRangeFilterInfo);
            rollingFileAppenderInfo.DatePattern = "yyyy-MM-dd";
            rollingFileAppenderInfo.File = AppDataPathHelper.Instance.Log + "\\.log";
            rollingFileAppenderInfo.PreserveLogFileNameExtension = true;
            rollingFileAppenderInfo.AppendToFile = true;
            rollingFileAppenderInfo.MaxSizeRollBackups = 100;
            rollingFileAppenderInfo.MaxFileSize = 1024 * 10;

            rollingFileAppenderInfo.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;
            rollingFileAppenderInfo.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
            rollingFileAppenderInfo.StaticLogFileName = false;
            rollingFileAppenderInfo.Layout = patternLayoutInfo;
            rollingFileAppenderInfo.ActivateOptions();
            // This second call adds the Info appender to the root alongside the Error one, rather
            // than replacing it, so both files receive events.
            log4net.Config.BasicConfigurator.Configure(rollingFileAppenderInfo);


            #endregion

            // Hooked only after both appenders exist, so WriteErrorLog calls made by the handlers
            // have somewhere to write.
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);


            try
            {
                string currentPackage = "";
                var language = LanguageConfiguration.GetLanguageConfiguration();
                // No stored choice, as on a first run: the installed UI culture decides, and the
                // choice is saved so later starts take the else branch.
                if (string.IsNullOrEmpty(language))
                {
                    if (System.Globalization.CultureInfo.InstalledUICulture.Name.ToLower() == "zh-cn")
                    {
                        currentPackage = "/CustomResource;component/Language/cn.xaml";
                        Host.language = "0";
                        LanguageConfiguration.ReplaceLanguageConfiguration("0");
                    }
                    else
                    {
                        currentPackage = "/CustomResource;component/Language/en.xaml";
                        Host.language = "1";
                        LanguageConfiguration.ReplaceLanguageConfiguration("1");
                    }
                }
                else
                {
                    // Stored values map as "0" to the Chinese dictionary and "1" to the English
                    // one, and Host.language keeps the same code.
                    if (language == "0")
                    {
                        currentPackage = "/CustomResource;component/Language/cn.xaml";
                        Host.language = "0";
                    }
                    else if (language == "1")
                    {
                        currentPackage = "/CustomResource;component/Language/en.xaml";
                        Host.language = "1";
                    }
                }
                // Removing and re-adding the chosen dictionary moves it to the end of
                // MergedDictionaries. In WPF, later merged dictionaries win lookups, so its
                // strings override any key it shares with dictionaries merged before it.
                ResourceDictionary resource = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPackage));
                Application.Current.Resources.MergedDictionaries.Remove(resource);
                Application.Current.Resources.MergedDictionaries.Add(resource);

                // Hardware and OS details are read once here and kept on Host's static fields.
                Host.phisicalMemory = Computer.Instance.GetPhisicalMemory();
                Host.computerVersion = Computer.Instance.GetComputerVersion();
                Host.videoController = Common.Computer.Instance.GetVideoController();
                Host.windowsVersion = Computer.Instance.GetWindowsVersion();
                Host.soundDevice = Computer.Instance.GetSoundDevice();



                ConfigHelper.Instance.XmlPath = Path.Combine(AppDataPathHelper.Instance.Config, "CBSConfig.xml");
                CONFIG config = ConfigHelper.Instance.LoadConfig();
                // A null result means the file is missing or damaged and there is no .bak copy
                // (LoadConfig restores from the .bak itself): the default shipped beside the
                // program is copied in, over a damaged file, and read.
                if (config == null)
                {
                    Directory.CreateDirectory(AppDataPathHelper.Instance.Config);
                    File.Copy(AppDomain.CurrentDomain.BaseDirectory + "CBSConfig.xml", ConfigHelper.Instance.XmlPath, true);
                    config = ConfigHelper.Instance.LoadConfig();
                }
                else
                {
                    // A backup is taken only after a successful load, so the .bak copy that
                    // LoadConfig falls back to is a file that was known to parse.
                    ConfigHelper.Instance.BackUpConfig();
                }
                CommonDC.Instance.ClientInfo = config.MyClientInfo;
                // The toolbar goes back where it was last left (SetWindowSizeAndLoacation saves it).
                View.MeetingMain.MeetingMainHelper.Instance.LastWindowTop = config.MyMeetingMainLocation.LastWindowTop;
                View.MeetingMain.MeetingMainHelper.Instance.LastWindowLeft = config.MyMeetingMainLocation.LastWindowLeft;
                // Must follow the ClientInfo assignment above, since the authority is read from
                // the config just loaded.
                InfoBox.ClientAuthority = CommonDC.Instance.ClientInfo.ClientAuthority;
                var commonDC = CommonDC.Instance;
                var officeAreaDC = OfficeAreaDC.Instance;
                var chatDC = ChatDC.Instance;
                var addressBookDC = AddressBookDC.Instance;
                var settingDC = SettingDC.Instance;
                var officeAreaAuthorityDC = OfficeAreaAuthorityDC.Instance;
                try
                {
                    // Mirrors the program's AutoUpdate folder into roaming AppData. For example,
                    // BaseDirectory\AutoUpdate\x\a.dll is copied over
                    // %AppData%\SoldeNix\CloudBuildingSOHO\AutoUpdate\x\a.dll. A failure here is
                    // only logged and startup goes on.
                    DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory + "AutoUpdate");
                    ReplaceRoamingUpdateFile(di, "SoldeNix\\CloudBuildingSOHO\\AutoUpdate\\");
                }
                catch (Exception ex)
                {
                    LogHelper.WriteErrorLog("Replace Update File ErrorInfo:", ex);
                }
                // Not awaited: the pipe is set up on a thread-pool thread while startup continues,
                // so it may not be ready when the main window appears.
                Task.Run(() =>
                {
                    PipeHelper.Instance.InitPipe();
                });
                // Applied before the main window is shown, so its popups and menus use the
                // corrected alignment.
                FixPopupBug();
                LoginHelper.Instance.ShowMainWindow(null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("Init 2D Error", ex);
                // Both strings come from the application resources, that is, from the language
                // dictionary merged earlier.
                MessageBox.Show(Current.Resources["initAppFail"].ToString(), Current.Resources["yunLouSOHO"].ToString(), MessageBoxButton.OK, MessageBoxImage.Information);
                Application.Current.Shutdown();
                // Ends the process at once, so nothing after the failed startup, including the
                // dispatcher loop, keeps running.
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// 修复.NET的PopupBug
        /// </summary>
        static void FixPopupBug()
        {
            // Only when Windows reports right-aligned menu drops: the cached private field is
            // forced to false so popups open left-aligned. If the field is not found, field is
            // null and nothing changes.
            if (SystemParameters.MenuDropAlignment)
            {
                //https://connect.microsoft.com/VisualStudio/feedback/details/317265/detecting-that-a-pc-has-toggled-between-left-to-right-languages-such-as-english-and-right-to-left-such-as-arabic
                var field = typeof(SystemParameters).GetField("_menuDropAlignment", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                field?.SetValue(null, false);
            }
        }
        /// <summary>
        /// replace roaming update file
        /// </summary>
        private void ReplaceRoamingUpdateFile(DirectoryInfo di, string parentName)
        {
            // Each recursion level builds its target from the roaming AppData folder plus the
            // accumulated relative path in parentName, creating the folder if needed.
            string roamingPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), parentName);
            if (!Directory.Exists(roamingPath))
                Directory.CreateDirectory(roamingPath);
            // GetFiles throws if the source folder does not exist. For the top-level AutoUpdate
            // folder, that exception is caught and logged by Application_Startup.
            FileInfo[] files = di.GetFiles();
            if (files != null && files.Length > 0)
            {
                foreach (FileInfo fi in files)
                {
                    string roamingFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), parentName, fi.Name);
                    // Existing files are overwritten, so the roaming copy always ends up matching
                    // the program folder's version.
                    fi.CopyTo(roamingFile, true);
                }
            }
            DirectoryInfo[] directories = di.GetDirectories();
            if (directories != null && directories.Length > 0)
            {
                foreach (DirectoryInfo directory in directories)
                {
                    // Recurses with the subfolder name appended. For example, AutoUpdate\x is
                    // copied under parentName plus "\x", keeping the same tree shape.
                    ReplaceRoamingUpdateFile(directory, parentName + "\\" + directory.Name);
                }
            }
        }

        /// <summary>
        /// Can fire for exceptions on any thread. It only logs, and does not stop the runtime from
        /// ending the process afterwards.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception, so any other object
            // is wrapped in an Exception built from its ToString text.
            if (e.ExceptionObject is System.Exception)
            {
                Exception ex = e.ExceptionObject as System.Exception;
                LogHelper.WriteErrorLog("2DError", ex);
            }
            else
            {
                LogHelper.WriteErrorLog("2DError", new Exception(e.ExceptionObject.ToString()));
            }
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.WriteErrorLog("2DError", e.Exception);
            // Marking the exception handled keeps the dispatcher running, so a UI-thread exception
            // is logged and the application stays open.
            e.Handled = true;
        }

        private void StopMultiRun()
        {
            // The result includes this process, so a length of 1 means no other copy of the
            // program is running.
            Process[] process = Process.GetProcessesByName(Assembly.GetExecutingAssembly().GetName().Name);
            if (process.Length == 1)
            {
                // No other copy is running, so any Host.threeD processes still alive are killed
                // before this copy starts.
                Process[] process3d = Process.GetProcessesByName(Host.threeD);
                if (process3d != null && process3d.Length > 0)
                {
                    for (int i = process3d.Length - 1; i >= 0; i--)
                    {
                        process3d[i].Kill();
                    }
                }
            }
            else if (process.Length == 2)
            {
                // Exactly one other copy is running.
                Process[] process3d = Process.GetProcessesByName(Host.threeD);
                if (process3d != null)
                {
                    // With one Host.threeD process, its window is brought forward and this new
                    // copy exits. With none or several, they are killed along with the other copy,
                    // and this one continues.
                    if (process3d.Length == 1)
                    {
                        SwitchToThisWindow(process3d[0].MainWindowHandle, true);
                        System.Environment.Exit(0);
                    }
                    else
                    {
                        for (int i = process3d.Length - 1; i >= 0; i--)
                        {
                            process3d[i].Kill();
                        }
                        for (int j = process.Length - 1; j >= 0; j--)
                        {
                            // Compares against this process's Id so every copy except the current
                            // one is killed.
                            if (process[j].Id != Process.GetCurrentProcess().Id)
                            {
                                process[j].Kill();
                            }
                        }
                    }
                }
            }
            else
            {
                // Three or more copies are running: every Host.threeD process and every other copy
                // is killed, and this one continues.
                Process[] process3d = Process.GetProcessesByName(Host.threeD);
                for (int i = process3d.Length - 1; i >= 0; i--)
                {
                    process3d[i].Kill();
                }
                for (int j = process.Length - 1; j >= 0; j--)
                {
                    if (process[j].Id != Process.GetCurrentProcess().Id)
                    {
                        process[j].Kill();
                    }
                }
            }
        }
    }
}
