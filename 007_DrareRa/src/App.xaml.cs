using DrareRa.Helper;
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace DrareRa
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        [DllImport("shell32.dll", SetLastError = true)]
        static extern void SetCurrentProcessExplicitAppUserModelID([MarshalAs(UnmanagedType.LPWStr)] string AppID);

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
