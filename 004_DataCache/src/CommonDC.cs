using System;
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

        //聊天界面的未读标记（通讯录窗口）
        public delegate void SetChatUCReadHandler();
        public event SetChatUCReadHandler SetChatUCRead;

        public delegate void SetChatUCUnReadHandler();
        public event SetChatUCUnReadHandler SetChatUCUnRead;

        //工具条的未读标记
        public event Action SetHYRead;
        public event Action SetHYUnRead;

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
