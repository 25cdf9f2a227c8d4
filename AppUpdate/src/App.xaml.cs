/*
 * Starts the updater. It sets up two rolling log files and global exception logging, then parses
 * one comma-separated startup argument into an UPDATEINFO and picks the resource dictionary for
 * the requested language. It then copies the images from the given directory into a freshly
 * emptied StoryImages folder and opens MainWindow with that UPDATEINFO. Unhandled exceptions from
 * any thread go both to the local error log through LogHelper and to the remote log server through
 * ThriftHelper at level 2.
 */
namespace AppUpdate
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using log4net;
    using log4net.Config;
    using System.Net.NetworkInformation;
    using Newtonsoft.Json;
    using Thrift.Protocol;
    using Thrift.Transport;
    using LogServerRealize;
    using System.Windows.Controls;
    using log4net.Appender;
    using log4net.Layout;
    using log4net.Filter;
    using log4net.Repository.Hierarchy;

    public partial class App : Application
    {
        /// <summary>
        /// Logging and both exception handlers are set up before the argument is parsed, so a
        /// missing or malformed argument still reaches the error log.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            #region 全局异常设置
            //错误日志
            PatternLayout layoutError = new PatternLayout();
            // Both appenders go to the root logger, each with its own file that it rolls. Each
            // LevelRangeFilter passes exactly one level, so Error and Info entries get different
            // layouts.
            layoutError.ConversionPattern = @"%newline%date [%thread]%newline%message%newline";
            layoutError.ActivateOptions();
            RollingFileAppender rollerError = new RollingFileAppender();
            rollerError.Name = "logError";
            LevelRangeFilter filterError = new LevelRangeFilter();
            filterError.LevelMin = log4net.Core.Level.Error;
            filterError.LevelMax = log4net.Core.Level.Error;
            rollerError.AddFilter(filterError);
            rollerError.DatePattern = "yyyy-MM-dd";
            rollerError.File = AppDomain.CurrentDomain.BaseDirectory + "Log\\error.log";
            // Backup numbers go before the extension, as error.1.log rather than error.log.1.
            rollerError.PreserveLogFileNameExtension = true;
            rollerError.AppendToFile = true;
            rollerError.MaxSizeRollBackups = 100;
            // A file is rolled once it passes 10 KB and up to 100 backups are kept, so each log
            // keeps roughly 1 MB of history.
            rollerError.MaxFileSize = 1024 * 10; //10KB
            rollerError.RollingStyle = RollingFileAppender.RollingMode.Size;
            // MinimalLock opens the file only for each write.
            rollerError.LockingModel = new FileAppender.MinimalLock();
            rollerError.StaticLogFileName = false;
            rollerError.Layout = layoutError;
            rollerError.ActivateOptions();
            // The loggers named logError and logInfo that LogHelper requests have no appenders of
            // their own, so their events reach these root appenders and only the level filters
            // decide the file.
            log4net.Config.BasicConfigurator.Configure(rollerError);

            //信息日志
            PatternLayout layoutInfo = new PatternLayout();
            layoutInfo.ConversionPattern = @"%newline%date %newline%message%newline";
            layoutInfo.ActivateOptions();
            RollingFileAppender rollerInfo = new RollingFileAppender();
            rollerInfo.Name = "logInfo";
            LevelRangeFilter filterInfo = new LevelRangeFilter();
            filterInfo.LevelMin = log4net.Core.Level.Info;
            filterInfo.LevelMax = log4net.Core.Level.Info;
            rollerInfo.AddFilter(filterInfo);
            rollerInfo.DatePattern = "yyyy-MM-dd";
            rollerInfo.File = AppDomain.CurrentDomain.BaseDirectory + "Log\\.log";
            rollerInfo.PreserveLogFileNameExtension = true;
            rollerInfo.AppendToFile = true;
            rollerInfo.MaxSizeRollBackups = 100;
            rollerInfo.MaxFileSize = 1024 * 10; //10KB
            rollerInfo.RollingStyle = RollingFileAppender.RollingMode.Size;
            rollerInfo.LockingModel = new FileAppender.MinimalLock();
            rollerInfo.StaticLogFileName = false;
            rollerInfo.Layout = layoutInfo;
            rollerInfo.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(rollerInfo);

            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            #endregion

            // e.Args[0] must hold at least seven comma-separated fields: app directory, exe name,
            // download URL, MD5, image directory, install URL, language. No field may contain a
            // comma. A missing field throws IndexOutOfRangeException and a bad URL throws
            // UriFormatException, both of which Current_DispatcherUnhandledException receives.
            string[] infos = e.Args[0].Split(',');
            UPDATEINFO updateInfo = new UPDATEINFO();
            updateInfo.AppDirectory = infos[0];
            updateInfo.AppExeName = infos[1];
            updateInfo.DownLoadUrl = new Uri(infos[2]);
            updateInfo.FileMd5 = infos[3];
            updateInfo.UpdateImageDirectory = infos[4];
            updateInfo.DownLoadInstallUrl = infos[5];
            updateInfo.Language = infos[6];

            // The trailing backslash is needed because file names are appended to this path by
            // plain concatenation when the images are copied.
            updateInfo.MyUpdateImageDirectory = System.AppDomain.CurrentDomain.BaseDirectory + "StoryImages\\";

            var currentPackage = "";
            switch (updateInfo.Language)
            {
                case "0":
                    currentPackage = "/AppUpdate;component/cn.xaml";
                    break;
                case "1":
                    currentPackage = "/AppUpdate;component/en.xaml";
                    break;
                default:
                    break;
            }

            var findDictionary = Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source.OriginalString.Equals(currentPackage));
            // Any other Language value keeps the dictionaries as App.xaml merges them.
            if (findDictionary != null)
            {
                // Moving the matched dictionary to the end makes its keys win, since WPF resolves
                // a resource key from the last merged dictionary that defines it.
                Current.Resources.MergedDictionaries.Remove(findDictionary);
                Current.Resources.MergedDictionaries.Add(findDictionary);
            }

            // Deleting recursively and recreating empties StoryImages, so no image from an earlier
            // run remains.
            if (Directory.Exists(updateInfo.MyUpdateImageDirectory))
            {
                Directory.Delete(updateInfo.MyUpdateImageDirectory, true);
            }
            Directory.CreateDirectory(updateInfo.MyUpdateImageDirectory);

            DirectoryInfo directory = new DirectoryInfo(updateInfo.UpdateImageDirectory);
            // GetFiles lists only top-level files, so subfolders are not copied. CopyTo without
            // overwrite cannot collide because the target was just emptied.
            FileInfo[] fileInfos = directory.GetFiles();
            foreach (var file in fileInfos)
            {
                file.CopyTo(updateInfo.MyUpdateImageDirectory + file.Name);
            }

            // Constructing the first window makes it Current.MainWindow, which the dispatcher
            // handler checks.
            MainWindow win = new MainWindow(updateInfo);
            win.Show();
        }

        /// <summary>
        /// ExceptionObject need not be an Exception. In that case its ToString text is wrapped in a
        /// new Exception for the local log.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception)
            {
                Exception ex = e.ExceptionObject as Exception;
                LogHelper.WriteErrorLog("Update Error：", ex);
                // ThriftHelper.WriteLog swallows its own failures, so an unreachable log server
                // cannot raise a further exception from this handler.
                ThriftHelper.WriteLog("AppUpdate", 2, "Update ErrorInfo：" + ex.Message + "StackInfo：" + ex.StackTrace);
            }
            else
            {
                string str = e.ExceptionObject.ToString();
                LogHelper.WriteErrorLog("Update Error：", new Exception(str));
                ThriftHelper.WriteLog("AppUpdate", 2, "Update ErrorInfo：" + str);
            }
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.WriteErrorLog("Update Error：", e.Exception);
            ThriftHelper.WriteLog("AppUpdate", 2, "Update ErrorInfo：" + e.Exception.Message + "StackInfo：" + e.Exception.StackTrace);
            // Marking UI-thread exceptions handled keeps the updater running. Before its window
            // is shown (a missing or malformed argument) nothing would ever end the process, so
            // it shuts down. The AppDomain handler only logs and cannot stop termination.
            e.Handled = true;
            if (Current.MainWindow == null || !Current.MainWindow.IsVisible) Current.Shutdown();
        }
    }
}
