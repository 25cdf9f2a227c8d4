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
        /// Logging and the exception handlers are set up before the arguments are parsed, so a
        /// malformed argument is still logged.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            #region 全局异常设置
            //错误日志
            PatternLayout layout1 = new PatternLayout();
            // Both appenders go to the root logger, each with its own file that it rolls. Each
            // LevelRangeFilter passes exactly one level, so Error and Info entries get different
            // layouts.
            layout1.ConversionPattern = @"%newline%date [%thread]%newline%message%newline";
            layout1.ActivateOptions();
            RollingFileAppender roller1 = new RollingFileAppender();
            roller1.Name = "logError";
            LevelRangeFilter filter1 = new LevelRangeFilter();
            filter1.LevelMin = log4net.Core.Level.Error;
            filter1.LevelMax = log4net.Core.Level.Error;
            roller1.AddFilter(filter1);
            roller1.DatePattern = "yyyy-MM-dd";
            roller1.File = AppDomain.CurrentDomain.BaseDirectory + "Log\\error.log";
            roller1.PreserveLogFileNameExtension = true;
            roller1.AppendToFile = true;
            roller1.MaxSizeRollBackups = 100;
            // Each file rolls at 10 KB, and at most 100 backups are kept, about 1 MB in all.
            roller1.MaxFileSize = 1024 * 10; //10KB
            roller1.RollingStyle = RollingFileAppender.RollingMode.Size;
            // MinimalLock opens the file only for each write.
            roller1.LockingModel = new FileAppender.MinimalLock();
            roller1.StaticLogFileName = false;
            roller1.Layout = layout1;
            roller1.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(roller1);

            //信息日志
            PatternLayout layout2 = new PatternLayout();
            layout2.ConversionPattern = @"%newline%date %newline%message%newline";
            layout2.ActivateOptions();
            RollingFileAppender roller2 = new RollingFileAppender();
            roller2.Name = "logInfo";
            LevelRangeFilter filter2 = new LevelRangeFilter();
            filter2.LevelMin = log4net.Core.Level.Info;
            filter2.LevelMax = log4net.Core.Level.Info;
            roller2.AddFilter(filter2);
            roller2.DatePattern = "yyyy-MM-dd";
            roller2.File = AppDomain.CurrentDomain.BaseDirectory + "Log\\.log";
            roller2.PreserveLogFileNameExtension = true;
            roller2.AppendToFile = true;
            roller2.MaxSizeRollBackups = 100;
            roller2.MaxFileSize = 1024 * 10; //10KB
            roller2.RollingStyle = RollingFileAppender.RollingMode.Size;
            roller2.LockingModel = new FileAppender.MinimalLock();
            roller2.StaticLogFileName = false;
            roller2.Layout = layout2;
            roller2.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(roller2);

            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            #endregion

            // One comma-separated argument with seven fields in fixed order. A missing argument or
            // field throws here. A comma inside a path shifts every later field.
            string[] infos = e.Args[0].Split(',');
            UPDATEINFO updateInfo = new UPDATEINFO();
            updateInfo.AppDirectory = infos[0];
            updateInfo.AppExeName = infos[1];
            updateInfo.DownLoadUrl = new Uri(infos[2]);
            updateInfo.FileMd5 = infos[3];
            updateInfo.UpdateImageDirectory = infos[4];
            updateInfo.DownLoadInstallUrl = infos[5];
            updateInfo.Language = infos[6];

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
                Current.Resources.MergedDictionaries.Remove(findDictionary);
                Current.Resources.MergedDictionaries.Add(findDictionary);
            }

            // Recreated empty so no image from an earlier run survives, and so CopyTo, which does
            // not overwrite, cannot fail on an existing name.
            if (Directory.Exists(updateInfo.MyUpdateImageDirectory))
            {
                Directory.Delete(updateInfo.MyUpdateImageDirectory, true);
            }
            Directory.CreateDirectory(updateInfo.MyUpdateImageDirectory);

            DirectoryInfo directory = new DirectoryInfo(updateInfo.UpdateImageDirectory);
            // Only top-level files are copied. Subfolders are ignored.
            FileInfo[] fileInfos = directory.GetFiles();
            foreach (var file in fileInfos)
            {
                // BaseDirectory ends with a separator and "StoryImages\\" adds another, so plain
                // concatenation forms a valid path.
                file.CopyTo(updateInfo.MyUpdateImageDirectory + file.Name);
            }

            MainWindow win = new MainWindow(updateInfo);
            win.Show();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, so other objects are logged through their
            // text.
            if (e.ExceptionObject is Exception)
            {
                Exception ex = e.ExceptionObject as Exception;
                LogHelper.WriteErrorLog("Update Error：", ex);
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
