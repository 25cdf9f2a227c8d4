/*
 * Runs one update while showing a slideshow. The constructor binds the window to the update info
 * and starts a four-second image timer. Window_Loaded awaits UpdateHelper.Update and turns its two
 * callbacks into the bound progress and status values. On success it starts AppExeName from
 * AppDirectory and closes the window; on any exception it logs the error twice and shows the fail
 * panel.
 */
namespace AppUpdate
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using Common;

    /// <summary>
    /// Shows the update images and the progress of UpdateHelper.Update; on success starts the
    /// program again and closes, on failure offers the full installer.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly UPDATEINFO info;
        private readonly string[] images;
        /// <summary>
        /// Grows by one per tick, and the modulo in ShowNextImage turns it into a position: with 3
        /// images, the ticks show 0, 1, 2, 0 and so on.
        /// </summary>
        private int imageIndex;

        public MainWindow(UPDATEINFO updateInfo)
        {
            InitializeComponent();
            info = updateInfo;
            DataContext = info;
            // Must be set before Window_Loaded runs, because the download path is built from it.
            info.TempDirectory = AppDomain.CurrentDomain.BaseDirectory + "Temp\\";
            images = Directory.GetFiles(info.MyUpdateImageDirectory);
            // Shows the first image at once rather than after the first four-second tick.
            ShowNextImage(null, null);
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(4) };
            timer.Tick += ShowNextImage;
            timer.Start();
        }

        private void ShowNextImage(object sender, EventArgs e)
        {
            if (images.Length > 0)
            {
                imgStory.Source = new BitmapImage(new Uri(images[imageIndex++ % images.Length]));
            }
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Read here on the UI thread, before the replacing callback runs inside the Task.Run
            // that calls Install.
            string installing = FindResource("installing") as string;
            info.StatusDescription = FindResource("downLoading") as string;
            try
            {
                await UpdateHelper.Update(info.DownLoadUrl, info.FileMd5, Path.Combine(info.TempDirectory, info.FileName), info.AppDirectory,
                    (total, received) =>
                    {
                        info.FileTotalBytes = total;
                        info.FileReceivedBytes = received;
                        // Example: with total 1,000,000 and received 250,000 after 2 s, this gives
                        // 25 %, 125,000 bytes/s and 00:00:06 remaining. A total of -1 (no
                        // Content-Length) leaves progress at 0 and the time empty.
                        info.ProgressValue = total > 0 ? received * 100.0 / total : 0;
                        // Average speed since the start; the 0.001 s floor keeps the first chunk
                        // from dividing by zero.
                        double speed = received / Math.Max(watch.Elapsed.TotalSeconds, 0.001);
                        info.DownLoadSpeed = StringHelper.ToGB(speed, 1024) + "/s";
                        info.RemainingTime = total > 0 ? TimeSpan.FromSeconds((int)((total - received) / speed)).ToString() : "";
                    },
                    name =>
                    {
                        // Called once for each file entry in the archive, just before that entry
                        // is written.
                        info.SpeedAndTimeVisibility = Visibility.Collapsed;
                        info.StatusDescription = installing;
                        info.ReplaceFileName = name;
                    });
                Process.Start(new ProcessStartInfo(Path.Combine(info.AppDirectory, info.AppExeName)) { UseShellExecute = true });
                Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("Update Error：", ex);
                ThriftHelper.WriteLog("AppUpdate", 2, "Update ErrorInfo：" + ex.Message + "StackInfo：" + ex.StackTrace);
                // Hides the download and file details so that only the fail panel is left.
                info.SpeedAndTimeVisibility = Visibility.Collapsed;
                info.ReplaceFileNameVisibility = Visibility.Collapsed;
                info.StatusDescription = "";
                info.FailVisibility = Visibility.Visible;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
