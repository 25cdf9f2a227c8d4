using Common;
using DataBase;
using DataCache;
using Entity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using View.AddressBook;
using View.MeetingMain;
using View.OfficeArea;
using View.Setting;

namespace View.Login
{
    /// <summary>
    /// The 2D program's controller, shown first at start-up. The login itself happens in the 3D
    /// program's scene, so this window shows nothing: it starts the 3D program, keeps the tray
    /// icon and handles the events that no screen or cache takes.
    /// </summary>
    public class LoginWindow : Window
    {
        public delegate void MusicResultHandler();
        /// <summary>
        /// 背景音乐上传结果
        /// </summary>
        public event MusicResultHandler MusicUploadResult;
        /// <summary>
        /// 背景音乐删除结果
        /// </summary>
        public event MusicResultHandler MusicDeleteResult;

        System.Windows.Forms.NotifyIcon notifyIcon = new System.Windows.Forms.NotifyIcon();
        System.Drawing.Icon appIcon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath);
        System.Drawing.Icon blankIcon = System.Drawing.Icon.FromHandle(new System.Drawing.Bitmap(16, 16).GetHicon());
        DispatcherTimer flashTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(500) };
        bool loggedIn;

        public LoginWindow()
        {
            // Nothing else starts the 3D program; the pipe server started by App waits for it. Its
            // messages reach the handlers below through the dispatcher, after this constructor.
            Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Host.threeD + ".exe"));

            WindowStyle = WindowStyle.None;
            ShowInTaskbar = false;
            Width = Height = 0;

            // The tray icon flashes for unread messages while no window of the program is active,
            // until one is activated; a click brings back the toolbar, whose close button only
            // hides it.
            notifyIcon.Icon = appIcon;
            notifyIcon.Visible = true;
            notifyIcon.Click += (s, e) => { if (loggedIn) MeetingMainHelper.Instance.ShowMainWindow(null); };
            flashTimer.Tick += (s, e) => notifyIcon.Icon = notifyIcon.Icon == appIcon ? blankIcon : appIcon;
            CommonDC.Instance.SetHYUnRead += () => { if (!Application.Current.Windows.OfType<Window>().Any(w => w.IsActive)) flashTimer.Start(); };

            CommonDI.Event1 += CommonDI_Event1;
            CommonDI.Event9 += ExitProgram;
            LoginDI.Event3999 += LoginDI_Event3999;
            // The scene's login (beside the logout 4002) shows the toolbar like LoginSuccess.
            LoginDI.Event4001 += data => CommonDI_Event1();
            LoginDI.Event4002 += LoginDI_Event4002;
            AddressBookDI.Event3997 += AddressBookDI_Event3997;
            OfficeAreaAuthorityDI.Event4110 += OfficeAreaAuthorityDI_Event4110;
            OfficeAreaAuthorityDI.Event4112 += musicPlayMode => OfficeAreaAuthorityDC.Instance.MusicPlayMode = musicPlayMode;
            OfficeAreaAuthorityDI.Event4120 += OfficeAreaAuthorityDI_Event4120;
            OfficeAreaAuthorityDI.Event4121 += OfficeAreaAuthorityDI_Event4121;
            HookCaches();
        }

        /// <summary>
        /// The cache events that open windows or fetch pictures. The caches are made again after a
        /// logout, so they are hooked again then.
        /// </summary>
        private void HookCaches()
        {
            AddressBookDC.Instance.LoadAvatar += ci => LoadImage(ci.AvatarUrl, ci.AvatarMD5, AppDataPathHelper.Instance.Image);
            OfficeAreaDC.Instance.LoadAreaImage += ai => LoadImage(ai.ImgUrl, ai.ImgMD5, AppDataPathHelper.Instance.AreaImage);
            OfficeAreaDC.Instance.OpenOfficeAreaUI += () => OfficeAreaHelper.Instance.ShowMainWindow(null);
            OfficeAreaDC.Instance.OpenApplyEnterUI += () => ApplyEnterContainerHelper.Instance.ShowMainWindow(null);
            // 同意状态直接进入：the agreed office is entered as OfficeItem enters one of the user's own.
            OfficeAreaDC.Instance.ApplyEnterOffice += r4011 => OfficeAreaHelper.Instance.EnterOffice(r4011.SMeetingId);
            OfficeAreaDC.Instance.CloseApplyEnterUI += ApplyEnterContainerHelper.Instance.CloseMainWindow;
        }

        /// <summary>
        /// 登录成功：显示工具栏
        /// </summary>
        private void CommonDI_Event1()
        {
            loggedIn = true;
            MeetingMainHelper.Instance.ShowMainWindow(null);
            Hide();
        }

        /// <summary>
        /// Ends the program; the 3D program ends when its pipe breaks.
        /// </summary>
        private void ExitProgram()
        {
            CloseNotifyIcon();
            Application.Current.Shutdown();
            Environment.Exit(0);
        }

        /// <summary>
        /// An offered update is installed by AppUpdate, which replaces this program's files, so the
        /// program ends once the updater runs.
        /// </summary>
        private void LoginDI_Event3999(RECEIVE3999 r3999)
        {
            if (r3999.IsUpDate)
            {
                AppUpdateStarter.Start(r3999);
                ExitProgram();
            }
        }

        /// <summary>
        /// 注销：the 3D program shows its login again; the 2D windows close and the caches of the
        /// logged-in user start empty for the next login.
        /// </summary>
        private void LoginDI_Event4002()
        {
            loggedIn = false;
            MeetingMainHelper.Instance.CloseMainWindow();
            AddressBookHelper.Instance.CloseMainWindow();
            SettingHelper.Instance.CloseMainWindow();
            OfficeAreaHelper.Instance.CloseMainWindow();
            ApplyEnterContainerHelper.Instance.CloseMainWindow();
            ApplyEnterMeetingRoomHelper.Instance.CloseMainWindow();
            AddressBookDC.Clearn();
            OfficeAreaDC.Clearn();
            VoiceDC.Clearn();
            HookCaches();
        }

        /// <summary>
        /// 服务器通讯录版本：AddressBookDC asks for the whole address book when it differs from
        /// the stored one, and stores it as the local version afterwards.
        /// </summary>
        private void AddressBookDI_Event3997(string serverContactsVersion)
        {
            Host.localContactsVersion = new LocalContactsVersion().GetLocalContactsVersion();
            Host.serverContactsVersion = Convert.ToInt32(serverContactsVersion);
            Host.updateLocalContacts = Host.serverContactsVersion != Host.localContactsVersion;
        }

        /// <summary>
        /// 背景音乐列表
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4110(List<RECEIVE4110> r4110s)
        {
            OfficeAreaAuthorityDC.Instance.Songs.Clear();
            foreach (RECEIVE4110 r in r4110s)
            {
                OfficeAreaAuthorityDC.Instance.Songs.Add(new RECEIVE4110Bind() { SMusicId = r.SMusicId, SMusicName = r.SMusicName, SMusicState = "0" });
            }
        }

        /// <summary>
        /// Reply to the upload (1072): the uploaded song.
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4120(RECEIVE4120 r4120)
        {
            if (!OfficeAreaAuthorityDC.Instance.Songs.Any(p => p.SMusicId == r4120.SMusicId))
            {
                OfficeAreaAuthorityDC.Instance.Songs.Add(new RECEIVE4110Bind() { SMusicId = r4120.SMusicId, SMusicName = r4120.SMusicName, SMusicState = "0" });
            }
            MusicUploadResult?.Invoke();
        }

        /// <summary>
        /// Reply to the delete (1073): the ids of the deleted songs.
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4121(List<string> ids)
        {
            foreach (RECEIVE4110Bind song in OfficeAreaAuthorityDC.Instance.Songs.Where(p => ids.Contains(p.SMusicId)).ToList())
            {
                OfficeAreaAuthorityDC.Instance.Songs.Remove(song);
            }
            MusicDeleteResult?.Invoke();
        }

        /// <summary>
        /// Fetches a picture into the folder unless a copy with the right MD5 is there, named like
        /// AvatarViewer's cache (the last two segments of the URL). A download that fails or does
        /// not match the MD5 is fetched again, at most three downloads in all. Avatar keys such as
        /// "system" or "group" are no URL and fetch nothing.
        /// </summary>
        private void LoadImage(string url, string md5, string folder)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
                return;
            string[] parts = url.Split('/');
            string file = Path.Combine(folder, parts[parts.Length - 2] + parts[parts.Length - 1]);
            Task.Run(async () =>
            {
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        if (File.Exists(file) && FileHelper.GetMD5HashFromFile(file) == md5)
                            return;
                        FileHelper.CreatePath(folder);
                        using (Stream s = await HttpHelper.GetStream(url))
                        using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
                        {
                            await s.CopyToAsync(fs);
                        }
                    }
                    catch
                    {
                    }
                }
            });
        }

        /// <summary>
        /// 停止托盘图标闪烁
        /// </summary>
        public void StopNotifyIcon()
        {
            flashTimer.Stop();
            notifyIcon.Icon = appIcon;
        }

        /// <summary>
        /// 关闭通知托盘图标显示
        /// </summary>
        public void CloseNotifyIcon()
        {
            flashTimer.Stop();
            notifyIcon.Dispose();
        }
    }
}
