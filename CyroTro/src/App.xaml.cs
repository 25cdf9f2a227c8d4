using CyroTro.Entity;
using CyroTro.Helper;
using CyroTro.Pipe;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace CyroTro
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        [DllImport("shell32.dll", SetLastError = true)]
        static extern void SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string AppID);

        /// <summary>
        /// Nothing passes arguments. The scene window is shown off-screen first (TDHelper); the 2D
        /// program or the engine shows it for real. Without the 2D program's pipe the process ends,
        /// as it does whenever the pipe breaks.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The 2D program's taskbar identity, so both programs' windows group together.
            SetCurrentProcessExplicitAppUserModelID("5d7cfb4573123f0f94555596674413dd");
            AddLogAppender("logError", log4net.Core.Level.Error, "%newline%date [%thread]%newline%message%newline");
            AddLogAppender("logInfo", log4net.Core.Level.Info, "%newline%date %newline%message%newline");
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // The 2D program's config file; the window size is kept in its ThreeDimensionWindowSize
            // node. Without a saved size every value stays NaN and TDWindow centres itself.
            ConfigHelper.Instance.XmlPath = Path.Combine(AppDataPathHelper.Instance.Config, "CBSConfig.xml");
            THREEDIMENSIONWINDOWSIZE size = null;
            try
            {
                size = ConfigHelper.Instance.LoadSizeConfig();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("LoadSizeConfig", ex);
            }
            size = size ?? new THREEDIMENSIONWINDOWSIZE();
            TDHelper.Instance.LastWindowWidth = size.LastWindowWidth;
            TDHelper.Instance.LastWindowHeight = size.LastWindowHeight;
            TDHelper.Instance.LastWindowTop = size.LastWindowTop;
            TDHelper.Instance.LastWindowLeft = size.LastWindowLeft;

            // Both dictionaries are merged in App.xaml; the last one wins. The 2D program switches
            // them over the pipe (Language).
            Host.language = CultureInfo.InstalledUICulture.Name.ToLower() == "zh-cn" ? "0" : "1";
            string currentPakage = Host.language == "0" ? "/CyroTro;component/Language/cn.xaml" : "/CyroTro;component/Language/en.xaml";
            ResourceDictionary resource = Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPakage));
            Resources.MergedDictionaries.Remove(resource);
            Resources.MergedDictionaries.Add(resource);

            if (!PipeHelper.InitPipe())
            {
                LogHelper.WriteInfoLog("InitPipe failed");
                Shutdown();
                Environment.Exit(0);
            }
            TDHelper.Instance.FirstShowMainWindow();
            // Connected (10), once the window that takes the authority is made: the 2D program
            // answers once with the client authority (SetClientAuthority).
            PipeHelper.SendPipeContent(10);
        }

        /// <summary>
        /// One rolling file per level in the shared log folder, set up as in the 2D program.
        /// </summary>
        private static void AddLogAppender(string name, log4net.Core.Level level, string pattern)
        {
            log4net.Layout.PatternLayout layout = new log4net.Layout.PatternLayout();
            layout.ConversionPattern = pattern;
            layout.ActivateOptions();
            log4net.Filter.LevelRangeFilter filter = new log4net.Filter.LevelRangeFilter();
            filter.LevelMin = level;
            filter.LevelMax = level;
            log4net.Appender.RollingFileAppender appender = new log4net.Appender.RollingFileAppender();
            appender.Name = name;
            appender.AddFilter(filter);
            appender.DatePattern = "yyyy-MM-dd";
            appender.File = Path.Combine(AppDataPathHelper.Instance.Log, "3d.log");
            appender.PreserveLogFileNameExtension = true;
            appender.AppendToFile = true;
            appender.MaxSizeRollBackups = 100;
            appender.MaxFileSize = 1024 * 10;
            appender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Size;
            appender.LockingModel = new log4net.Appender.FileAppender.MinimalLock();
            appender.StaticLogFileName = false;
            appender.Layout = layout;
            appender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(appender);
        }

        /// <summary>
        /// ExceptionObject can be a non-Exception object thrown from other code. In that case it is
        /// wrapped so it can still be logged.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception)
            {
                LogHelper.WriteErrorLog("出现未捕获的异常", e.ExceptionObject as Exception);
            }
            else
            {
                LogHelper.WriteErrorLog("出现未捕获的异常", new Exception(e.ExceptionObject.ToString()));
            }
        }


        /// <summary>
        /// Setting Handled keeps the application running after an exception on the UI thread,
        /// rather than ending the process.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.WriteErrorLog("出现未捕获的异常", e.Exception);
            e.Handled = true;
        }
    }
}
