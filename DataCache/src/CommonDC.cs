/*
 * Holds client-wide state for the views and clears cache folders on request. The shared Instance
 * subscribes to CommonDI's static cache-clearing events and deletes files in the upload, download
 * and temporary folders named by AppDataPathHelper. UnReadContacCount drives four unread-mark
 * events, and both ClientInfo and the count report their changes through RaisePropertyChanged.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using Entity;

namespace DataCache
{
    public class CommonDC : DataCacheBase
    {
        private static object _lock = new object();

        private static CommonDC instance;

        public static CommonDC Instance
        {
            get
            {
                // The check is repeated inside the lock so that two threads racing on first access
                // create only one instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new CommonDC();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Every CommonDC that is constructed, not only Instance, adds its own handlers to the
        /// static events, so each extra object repeats the deletions.
        /// </summary>
        public CommonDC()
        {
            CommonDI.Event4040 += CommonDI_Event4040;
            CommonDI.Event4041 += CommonDI_Event4041;
        }

        /// <summary>
        /// 清除文件缓存：the files sent and received
        /// </summary>
        private void CommonDI_Event4040()
        {
            AppDataPathHelper path = AppDataPathHelper.Instance;
            DeleteFiles(path.FileUpLoadDocument, path.FileUpLoadImage, path.FileDownLoadDocument, path.FileDownLoadImage);
        }

        /// <summary>
        /// 清除全部缓存：the file caches and the other cache folders; the database and the
        /// settings stay
        /// </summary>
        private void CommonDI_Event4041()
        {
            // Runs the file-cache clear first, so clearing everything is a superset of it.
            CommonDI_Event4040();
            AppDataPathHelper path = AppDataPathHelper.Instance;
            DeleteFiles(path.TempImage, path.TempCaptureImage, path.AppUpdateImage);
        }

        private static void DeleteFiles(params string[] folders)
        {
            // Missing folders are skipped. Files in subfolders are deleted but the folders remain.
            // A file that cannot be deleted throws and ends the loop, and when this was raised
            // through CommonDI the exception reaches DataInterfaceBase's logging.
            foreach (string folder in folders.Where(Directory.Exists))
            {
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    File.Delete(file);
                }
            }
        }

        //聊天界面的未读标记（通讯录窗口）
        public delegate void SetChatUCReadHandler();
        public event SetChatUCReadHandler SetChatUCRead;

        public delegate void SetChatUCUnReadHandler();
        public event SetChatUCUnReadHandler SetChatUCUnRead;

        //工具条的未读标记
        public event Action SetHYRead;
        public event Action SetHYUnRead;

        //未读信息提示（闪烁、提示音）: once for each received message that is not for the chat on screen
        public event Action NotifyGlitter;
        public void RaiseNotifyGlitter() => NotifyGlitter?.Invoke();

        private CLIENTINFO clientInfo = new CLIENTINFO();
        public CLIENTINFO ClientInfo
        {
            get { return clientInfo; }
            set
            {
                clientInfo = value;
                RaisePropertyChanged(() => ClientInfo);
            }
        }

        private int unReadContacCount;
        /// <summary>
        /// 未读聊天的数量. Every assignment tells the unread marks: any unread chat shows them,
        /// none hides them.
        /// </summary>
        public int UnReadContacCount
        {
            get { return unReadContacCount; }
            set
            {
                // Reassigning the same value fires the events again. Going from 1 to 2 repeats the
                // unread events, and 0 or any negative count fires the read ones.
                unReadContacCount = value;
                RaisePropertyChanged(() => UnReadContacCount);
                if (unReadContacCount > 0)
                {
                    SetHYUnRead?.Invoke();
                    SetChatUCUnRead?.Invoke();
                }
                else
                {
                    SetHYRead?.Invoke();
                    SetChatUCRead?.Invoke();
                }
            }
        }
    }
}
