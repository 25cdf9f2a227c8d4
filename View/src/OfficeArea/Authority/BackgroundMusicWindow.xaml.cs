/*
 * Manages a window for uploading and deleting background music, with its state kept in the shared
 * OfficeAreaAuthorityDC. For an upload, the user picks one audio file and its size must be at most
 * 50 MB. A background task then probes the file with ffprobe. If the file is outside the target
 * limits, the task transcodes it with ffmpeg to mono 48 kHz 128 kbps Ogg Vorbis. It copies the
 * result into the media Music folder under its MD5 name and sends the details over the pipe as
 * message 1072. Deletion is a mode that the buttons switch on and off: entering it asks the player
 * to stop and marks each song, and confirming sends the ids marked "3" as message 1073. The
 * LoginWindow's result events hide the busy overlays; the window subscribes to them at
 * construction and unsubscribes on close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Threading;
using DataCache;
using View.Login;
using CustomControl;
using CustomEnum;
using Common;
using Entity;
using System.IO;
using Newtonsoft.Json.Linq;
using View.Pipe;
using Newtonsoft.Json;
using Microsoft.Win32;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// BackgroundMusicWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BackgroundMusicWindow : Window
    {
        /// <summary>
        /// The main window is kept here so that Window_Closed can detach the handlers added in the
        /// constructor.
        /// </summary>
        LoginWindow lw;

        public BackgroundMusicWindow()
        {
            InitializeComponent();
            this.DataContext = OfficeAreaAuthorityDC.Instance;
            
            // The main window must be a LoginWindow, because its result events are how upload and
            // delete outcomes reach this window. They are detached again in Window_Closed so the
            // longer-lived main window does not keep calling into a closed one.
            lw = LoginHelper.Instance.GetMainWindow() as LoginWindow;
            lw.MusicUploadResult += Lw_MusicUploadResult;
            lw.MusicDeleteResult += Lw_MusicDeleteResult;
        }

        /// <summary>
        /// Runs when a delete finishes: it hides the delete overlay and sets MusicEditMode back to
        /// 0, since Ccbxzsc left it at 1.
        /// </summary>
        private void Lw_MusicDeleteResult()
        {
            gDeleteJump.Visibility = Visibility.Hidden;
            OfficeAreaAuthorityDC.Instance.MusicEditMode = 0;
        }

        /// <summary>
        /// The upload overlay shown by the background task stays visible until this handler runs.
        /// </summary>
        private void Lw_MusicUploadResult()
        {
            gUploadJump.Visibility = Visibility.Hidden;
        }

        void Ccbtjsc_CCButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // Only a single file of the four listed audio types can be chosen.
            ofd.Filter = "(*.wav,*.wma,*.mp3,*.ogg)|*.wav;*.wma;*.mp3;*.ogg";
            ofd.Multiselect = false;
            if (ofd.ShowDialog() == true)
            {
                #region 如果
                string filePath = ofd.FileName;

                //文件的体积小于或等于50MB
                FileInfo fi = new FileInfo(filePath);
                // Integer division truncates to whole megabytes, so a 50.9 MB file gives 50 and is
                // accepted; only files of 51 MB and over are refused.
                if (fi.Length / 1024 / 1024 > 50)
                {
                    this.Dispatcher.Invoke(new Action(() => {
                        InfoBox.Show(Application.Current.Resources["uploadMusicSize"].ToString(), "", MessageBoxButton.OK);
                    }));
                    return;
                }

                // Probing, transcoding, hashing and copying run off the UI thread. Every UI change
                // inside goes through Dispatcher.Invoke, and each failure path hides the overlay
                // again before returning.
                Task t = new Task(() =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        gUploadJump.Visibility = Visibility.Visible;
                    }));
                   
                    string format_name = "";
                    int sample_rate = 0;
                    int channels = 0;
                    int bit_rate = 0;
                    float duration = 0;
                    try
                    {
                        // Any value ffprobe did not report keeps its empty or zero starting value,
                        // so the check below rejects the file.
                        GetAudioInfo(filePath, ref format_name, ref duration, ref sample_rate, ref channels, ref bit_rate);

                        if (String.IsNullOrEmpty(format_name) 
                            || duration <= 0
                            || sample_rate <= 0
                            || channels <= 0
                            || bit_rate <= 0)
                        {
                            this.Dispatcher.Invoke(new Action(() => {
                                InfoBox.Show(Application.Current.Resources["failAndReupload"].ToString(), "", MessageBoxButton.OK);
                                gUploadJump.Visibility = Visibility.Hidden;
                            }));
                            return;
                        }
                    }
                    catch(Exception ex)
                    {
                        LogHelper.WriteErrorLog("GetAudioInfo", ex);
                        this.Dispatcher.Invoke(new Action(() => {
                            InfoBox.Show(Application.Current.Resources["failAndReupload"].ToString(), "", MessageBoxButton.OK);
                            gUploadJump.Visibility = Visibility.Hidden;
                        }));
                        return;
                    }

                    // Gives the file name without its last extension; for example, "song.live.mp3"
                    // gives "song.live".
                    string musicName = ofd.SafeFileName.Substring(0, ofd.SafeFileName.LastIndexOf('.'));

                    // Transcoding is skipped only when the file is already Ogg, at most 48000 Hz,
                    // mono and at most 128000 bps, which are the targets TransCode produces. For
                    // example, a 44100 Hz stereo Ogg is still transcoded because channels is 2.
                    if (format_name.ToLower() != "ogg" || sample_rate > 48000 || channels > 1 || bit_rate > 128000)
                    {
                        Guid id = Guid.NewGuid();

                        // The "N" format gives 32 hex digits with no hyphens, so each temporary
                        // output gets a unique file name.
                        string tempMusicName = id.ToString("N");

                        string transCodePath = Path.Combine(AppDataPathHelper.Instance.TempVideo, tempMusicName + ".ogg");
                        try
                        {
                            TransCode(filePath, transCodePath);
                        }
                        catch(Exception ex)
                        {
                            LogHelper.WriteErrorLog("transCodeProcess", ex);
                            this.Dispatcher.Invoke(new Action(() => {
                                InfoBox.Show(Application.Current.Resources["transcodeDecode"].ToString(), "", MessageBoxButton.OK);
                                gUploadJump.Visibility = Visibility.Hidden;
                            }));
                            return;
                        }

                        // TransCode does not check ffmpeg's exit status, so a missing or empty
                        // output file is how a failed transcode is detected here.
                        if (!File.Exists(transCodePath))
                        {
                            this.Dispatcher.Invoke(new Action(() => {
                                InfoBox.Show(Application.Current.Resources["transcodeDecode"].ToString(), "", MessageBoxButton.OK);
                                gUploadJump.Visibility = Visibility.Hidden;
                            }));
                            return;
                        }

                        FileInfo fi2 = new FileInfo(transCodePath);
                        if(fi2.Length == 0)
                        {
                            this.Dispatcher.Invoke(new Action(() => {
                                InfoBox.Show(Application.Current.Resources["transcodeDecode"].ToString(), "", MessageBoxButton.OK);
                                gUploadJump.Visibility = Visibility.Hidden;
                            }));
                            return;
                        }

                        string MD5 = "";
                        try
                        {
                            // The stored copy is named by the MD5 of its content, so uploading
                            // identical audio again overwrites the same file; the same hash goes
                            // into the message.
                            MD5 = FileHelper.GetMD5HashFromFile(transCodePath);
                            File.Copy(transCodePath, Path.Combine(AppDataPathHelper.Instance.Media, "Music", MD5 + ".ogg"), true);
                        }
                        catch(Exception ex)
                        {
                            LogHelper.WriteErrorLog("GetMD5HashFromFile", ex);
                            this.Dispatcher.Invoke(new Action(() => {
                                InfoBox.Show(Application.Current.Resources["failAndReupload"].ToString(), "", MessageBoxButton.OK);
                                gUploadJump.Visibility = Visibility.Hidden;
                            }));
                            return;
                        }

                        JObject jo = new JObject();
                        jo.Add("sMusicName", musicName);
                        jo.Add("sFileMD5", MD5);
                        // The duration is in whole seconds, already rounded up by ConvertTime.
                        jo.Add("sSoundTime", duration);
                        jo.Add("sPostfix", ".ogg");

                        PipeHelper.Instance.SendPipeUtf8Content(1072, JsonConvert.SerializeObject(jo));
                    }
                    else
                    {
                        // Files already within the limits are hashed and copied unchanged, still
                        // under an .ogg name.
                        string MD5 = "";
                        try
                        {
                            MD5 = FileHelper.GetMD5HashFromFile(filePath);
                            File.Copy(filePath, Path.Combine(AppDataPathHelper.Instance.Media, "Music", MD5 + ".ogg"), true);
                        }
                        catch(Exception ex)
                        {
                            LogHelper.WriteErrorLog("GetMD5HashFromFile", ex);
                            this.Dispatcher.Invoke(new Action(() => {
                                InfoBox.Show(Application.Current.Resources["failAndReupload"].ToString(), "", MessageBoxButton.OK);
                                gUploadJump.Visibility = Visibility.Hidden;
                            }));
                            return;
                        }

                        JObject jo = new JObject();
                        jo.Add("sMusicName", musicName);
                        jo.Add("sFileMD5", MD5);
                        jo.Add("sSoundTime", duration);
                        jo.Add("sPostfix", ".ogg");

                        PipeHelper.Instance.SendPipeUtf8Content(1072, JsonConvert.SerializeObject(jo));
                    }
                });

                t.Start();
                #endregion
            }
        }

        /// <summary>
        /// Runs ffprobe on the first audio stream and fills the ref values from its key=value
        /// output lines; any key that never appears leaves its value unchanged.
        /// </summary>
        private void GetAudioInfo(string filePath,
            ref string format_name,
            ref float duration,
            ref int sample_rate,
            ref int channels,
            ref int bit_rate)
        {
            Process p = new Process();

            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.FileName = "ffprobe.exe";
            // The -sexagesimal option prints duration as H:MM:SS.fraction, which is the form
            // ConvertTime parses. The -v error option keeps log text out of the output.
            p.StartInfo.Arguments = "-v error -show_entries format=format_name" +
                " -show_entries format=duration" +
                " -sexagesimal" +
                " -select_streams a:0" +
                " -show_entries stream=sample_rate" +
                " -show_entries stream=channels" +
                " -show_entries stream=bit_rate" +
                " \"" + filePath + "\"";
            p.Start();

            StreamReader s = p.StandardOutput;
            // The whole output is read before the process object is closed; ReadToEnd returns only
            // once ffprobe closes its output.
            string output_ffprobe = s.ReadToEnd();
            s.Close();
            s.Dispose();
            p.Close();
            p.Dispose();

            if (!String.IsNullOrEmpty(output_ffprobe))
            {
                // Lines are split on CRLF only. Value lines look like "sample_rate=44100", and
                // section markers or other keys fall through every branch.
                string[] results = output_ffprobe.Split(new String[] { "\r\n" }, StringSplitOptions.None);

                foreach (string line in results)
                {
                    // Order matters because Contains matches substrings, and each line is taken by
                    // the first branch that matches.
                    if (line.Contains("format_name"))
                    {
                        format_name = line.Split('=')[1];
                        continue;
                    }
                    else if (line.Contains("duration"))
                    {
                        duration = ConvertTime(line.Split('=')[1]);
                        continue;
                    }
                    else if (line.Contains("sample_rate"))
                    {
                        // Convert.ToInt32 throws on a non-numeric value such as "N/A", and the
                        // caller's catch turns that into a failure message.
                        sample_rate = Convert.ToInt32(line.Split('=')[1]);
                        continue;
                    }
                    else if (line.Contains("channels"))
                    {
                        channels = Convert.ToInt32(line.Split('=')[1]);
                        continue;
                    }
                    else if (line.Contains("bit_rate"))
                    {
                        bit_rate = Convert.ToInt32(line.Split('=')[1]);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the input to mono 48 kHz Ogg Vorbis at 128 kbps with any video dropped, writing
        /// the result to transCodePath.
        /// </summary>
        private void TransCode(string filePath, string transCodePath)
        {
            Process p = new Process();

            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.FileName = "ffmpeg.exe";
            p.StartInfo.Arguments = "-i \"" + filePath + "\" " +
                "-acodec libvorbis " +
                "-vn " +
                "-ab 128k " +
                "-ar 48000 " +
                "-ac 1 " +
                "\"" + transCodePath + "\"";
            p.Start();

            // ffmpeg writes its progress to standard error. Reading it to the end before
            // WaitForExit drains the redirected pipe, so ffmpeg cannot block on a full buffer.
            p.StandardError.ReadToEnd();

            p.WaitForExit();
            p.Close();
            p.Dispose();
        }

        /// <summary>
        /// Turns H:MM:SS.fraction into whole seconds, rounding any nonzero fraction up by one
        /// second. For example, "0:03:25.500000" gives 0 + 180 + 25 + 1 = 206, while
        /// "0:03:25.000000" gives 205.
        /// </summary>
        private float ConvertTime(string hmsms)
        {
            string[] sep = hmsms.Split(':');
            int h = Convert.ToInt32(sep[0]) * 3600;
            int m = Convert.ToInt32(sep[1]) * 60;

            string[] sep2 = sep[2].Split('.');
            int s = Convert.ToInt32(sep2[0]);
            int ms = Convert.ToInt32(sep2[1]);
            if (ms > 0)
            {
                ms = 1;
            }

            return h + m + s + ms;
        }

        /// <summary>
        /// Enters delete mode: it swaps the normal panel for the delete panel, sets MusicEditMode
        /// to 1, asks to stop the playing song and sets every song's state to "2".
        /// </summary>
        private void Ccbxzsc_CCButtonClick(object sender, RoutedEventArgs e)
        {
            gzc.Visibility = Visibility.Hidden;
            gsc.Visibility = Visibility.Visible;
            OfficeAreaAuthorityDC.Instance.MusicEditMode = 1;


            if (OfficeAreaAuthorityDC.Instance.Songs != null
                    && OfficeAreaAuthorityDC.Instance.Songs.Count > 0)
            {
                if (OfficeAreaAuthorityDC.Instance.PlayingSong != null)
                {
                    //先停止正在播放的音乐
                    JObject jObject = new JObject();
                    jObject.Add("sMusicId", OfficeAreaAuthorityDC.Instance.PlayingSong.SMusicId);
                    // The flag is sent as the string "false", not as a boolean.
                    jObject.Add("bPalyOrStop", "false");

                    PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongBySMusicId, JsonConvert.SerializeObject(jObject));
                }

                //每一首歌曲是未选择的状态
                foreach (RECEIVE4110Bind mb in OfficeAreaAuthorityDC.Instance.Songs)
                {
                    mb.SMusicState = "2";
                }
            }

        }

        /// <summary>
        /// Confirms deletion of the songs whose state is "3". Nothing happens when Songs is null or
        /// empty; if no song is selected, a message is shown and delete mode stays on.
        /// </summary>
        void Ccbqdsc_CCButtonClick(object sender, RoutedEventArgs e)
        {
            if (OfficeAreaAuthorityDC.Instance.Songs != null
                    && OfficeAreaAuthorityDC.Instance.Songs.Count > 0)
            {
                List<String> lists = new List<String>();
                foreach (RECEIVE4110Bind mb in OfficeAreaAuthorityDC.Instance.Songs)
                {
                    if (mb.SMusicState == "3")
                    {
                        lists.Add(mb.SMusicId);
                    }
                }


                if (lists.Count == 0 ) 
                {
                    InfoBox.Show(Application.Current.Resources["musicSelectDelete"].ToString(), "", MessageBoxButton.OK);
                    return;
                }
                
                string[] idArr = new string[lists.Count];
                for (int i = 0; i < lists.Count;i++)
                {
                    idArr[i] = lists[i];
                }
                
                // Message 1073 carries a JSON array of ids. The overlay stays visible until
                // MusicDeleteResult hides it and resets MusicEditMode.
                PipeHelper.Instance.SendPipeContent(1073, JsonConvert.SerializeObject(idArr));
                gDeleteJump.Visibility = Visibility.Visible;
                gzc.Visibility = Visibility.Visible;
                gsc.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Cancels delete mode without sending anything: the playing song goes back to state "1"
        /// and every other song to "0".
        /// </summary>
        void Ccbqx_CCButtonClick(object sender, RoutedEventArgs e)
        {
            gzc.Visibility = Visibility.Visible;
            gsc.Visibility = Visibility.Hidden;
            OfficeAreaAuthorityDC.Instance.MusicEditMode = 0;

            if (OfficeAreaAuthorityDC.Instance.Songs != null
                    && OfficeAreaAuthorityDC.Instance.Songs.Count > 0)
            {
                //每一首歌曲重置状态
                foreach (RECEIVE4110Bind mb in OfficeAreaAuthorityDC.Instance.Songs)
                {
                    if (OfficeAreaAuthorityDC.Instance.PlayingSong != null &&
                        OfficeAreaAuthorityDC.Instance.PlayingSong.SMusicId == mb.SMusicId)
                    {
                        mb.SMusicState = "1";
                    }
                    else
                    {
                        mb.SMusicState = "0";
                    }
                }
            }
        }

        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            BackgroundMusicHelper.Instance.CloseMainWindow();
        }

        /// <summary>
        /// DragMove throws when the left button is no longer pressed, and that exception is ignored
        /// here.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch
            { }
        }

        /// <summary>
        /// Detaches from the main window's events and resets edit mode, so that a later window
        /// starts in normal mode.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            lw.MusicUploadResult -= Lw_MusicUploadResult;
            lw.MusicDeleteResult -= Lw_MusicDeleteResult;
            OfficeAreaAuthorityDC.Instance.MusicEditMode = 0;
            BackgroundMusicHelper.Instance.CloseMainWindow();
        }
    }
}
