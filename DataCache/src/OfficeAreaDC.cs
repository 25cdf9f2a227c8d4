/*
 * Keeps a process-wide cache of offices, meeting rooms and pending room-entry requests, filled
 * from server messages that OfficeAreaDI raises as static events. The object held by Instance
 * subscribes its handlers in the constructor. Clearn detaches them and drops the object, so the
 * next Instance access builds and subscribes a fresh one. The 4007 and 4008 lists are merged into
 * Offices and MeetingRooms in place, keeping existing item objects and the server's order. 4010
 * and both list handlers mark the area the login user is in through AddressBookDC. Entry-request
 * messages (4011, 4019) become ApplyEnterInfo rows, and the class raises its own events so the UI
 * can open panels, load area images or enter an office.
 */
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DataCache
{
    /// <summary>
    ///     办公室模块数据缓存类
    /// </summary>  
    public class OfficeAreaDC : DataCacheBase
    {
        #region 单例模式

        /// <summary>
        /// 对象锁由于并发的访问
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// Created lazily by Instance and set back to null by Clearn; each new object subscribes
        /// its own handlers when it is constructed.
        /// </summary>
        private static OfficeAreaDC instance;

        public static OfficeAreaDC Instance
        {
            get
            {
                // The outer check skips the lock once the object exists; the second check inside
                // the lock stops two threads that both saw null from each building an instance and
                // subscribing handlers twice.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new OfficeAreaDC();
                        }
                    }
                }

                return instance;
            }
        }

        #endregion

        #region event

        /// <summary>
        /// 打开办公室窗口
        /// </summary>
        public event OpenOfficeAreaUIHandler OpenOfficeAreaUI;

        public delegate void OpenOfficeAreaUIHandler();

        /// <summary>
        ///  打开可申请弹出面板
        /// </summary>
        public event OpenApplyEnterUIHandler OpenApplyEnterUI;

        public delegate void OpenApplyEnterUIHandler();

        /// <summary>
        /// 关闭申请进房面板页面
        /// </summary>
        public event CloseApplyEnterUIHandler CloseApplyEnterUI;

        public delegate void CloseApplyEnterUIHandler();

        /// <summary>
        /// 加载区域图片
        /// </summary>
        public event LoadAreaImageHandler LoadAreaImage;

        public delegate void LoadAreaImageHandler(AreaInfo areaInfo);

        /// <summary>
        /// 申请进办公室
        /// </summary>
		public event ApplyEnterOfficeHandler ApplyEnterOffice;

        public delegate void ApplyEnterOfficeHandler(RECEIVE4011 r4011);

        /// <summary>
        /// Detaches the same seven handlers the constructor attached, then drops the cached object;
        /// without the unsubscribes the static OfficeAreaDI events would keep the old object alive
        /// and keep updating it. If no instance exists yet, Instance builds one here first, which
        /// subscribes and is immediately unsubscribed.
        /// </summary>
        public static void Clearn()
        {
            OfficeAreaDI.Event4006 -= Instance.OfficeAreaDI_Event4006;
            OfficeAreaDI.Event4007 -= Instance.OfficeAreaDI_Event4007;
            OfficeAreaDI.Event4008 -= Instance.OfficeAreaDI_Event4008;
            OfficeAreaDI.Event4010 -= Instance.OfficeAreaDI_Event4010;
            OfficeAreaDI.Event4011 -= Instance.OfficeAreaDI_Event4011;
            OfficeAreaDI.Event4019 -= Instance.OfficeAreaDI_Event4019;
            OfficeAreaDI.Event4045 -= Instance.OfficeAreaDI_Event4045;
            instance = null;
        }
        #endregion

        #region property
        /// <summary>
        /// 办公室信息
        /// </summary>
        ObservableCollection<AreaInfo> offices = new ObservableCollection<AreaInfo>();
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged through the setter, while the 4007
        /// handler edits the existing collection in place, so bindings see a CollectionChanged for
        /// each add, move and remove instead.
        /// </summary>
        public ObservableCollection<AreaInfo> Offices
        {
            get { return offices; }
            set
            {
                offices = value;
                RaisePropertyChanged(() => Offices);
            }
        }

        /// <summary>
        ///  会议室信息
        /// </summary>
        ObservableCollection<AreaInfo> meetingRooms = new ObservableCollection<AreaInfo>();
        public ObservableCollection<AreaInfo> MeetingRooms
        {
            get { return meetingRooms; }
            set
            {
                meetingRooms = value;
                RaisePropertyChanged(() => MeetingRooms);
            }
        }


        /// <summary>
        /// 申请进房信息
        /// </summary>
        ObservableCollection<ApplyEnterInfo> applyEnterings = new ObservableCollection<ApplyEnterInfo>();
        public ObservableCollection<ApplyEnterInfo> ApplyEnterings
        {
            get { return applyEnterings; }
            set
            {
                applyEnterings = value;
                RaisePropertyChanged(() => ApplyEnterings);
            }
        }

        /// <summary>
        /// 当前软件运行的公司名字
        /// </summary>
        string companyName;
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                RaisePropertyChanged(() => CompanyName);
            }
        }

        string currentAreaId;
        /// <summary>
        /// 当前软件位于的区域Id
        /// </summary>
        public string CurrentAreaId
        {
            get { return currentAreaId; }
            // Setting this raises no change notification; it is written by the 4010 handler and
            // read by the 4007 and 4008 handlers to re-mark the current area after a list refresh.
            set { currentAreaId = value; }
        }

        /// <summary>
        /// 申请进入会议室弹出框中添加的会议室
        /// </summary>
        AreaInfo applyEnterMeetingRoom;
        public AreaInfo ApplyEnterMeetingRoom
        {
            get { return applyEnterMeetingRoom; }
            set
            {
                applyEnterMeetingRoom = value;
                RaisePropertyChanged(() => ApplyEnterMeetingRoom);
            }
        }

        /// <summary>
        /// 权限操作
        /// </summary>
        List<string> authorities;
        public List<string> Authorities
        {
            get { return authorities; }
            set
            {
                authorities = value;
                RaisePropertyChanged(() => Authorities);
            }
        }

        string applyOfficeId;
        /// <summary>
        /// Raises no notification; within this class it is only cleared, at the start of every 4011
        /// message.
        /// </summary>
        public string ApplyOfficeId
        {
            get { return applyOfficeId; }
            set { applyOfficeId = value; }
        }

        /// <summary>
        /// 设置管理员的会议室
        /// </summary>
        AreaInfo managerMeetingRoom;
        public AreaInfo ManagerMeetingRoom
        {
            get { return managerMeetingRoom; }
            set
            {
                managerMeetingRoom = value;
                RaisePropertyChanged(() => ManagerMeetingRoom);
            }
        }

        /// <summary>
        /// 选中的会议室管理员
        /// </summary>
        ObservableCollection<ContactInfo> selectMeetingRoomManagers = new ObservableCollection<ContactInfo>();
        public ObservableCollection<ContactInfo> SelectMeetingRoomManagers
        {
            get { return selectMeetingRoomManagers; }
            set
            {
                selectMeetingRoomManagers = value;
                RaisePropertyChanged(() => SelectMeetingRoomManagers);
            }
        }

        int selectMeetingRoomManagersCount;
        public int SelectMeetingRoomManagersCount
        {
            get { return selectMeetingRoomManagersCount; }
            set
            {
                selectMeetingRoomManagersCount = value;
                RaisePropertyChanged(() => SelectMeetingRoomManagersCount);
            }
        }

        /// <summary>
        /// 没有选中管理员
        /// </summary>
        bool noneMeetingRoomManager;
        public bool NoneMeetingRoomManager
        {
            get { return noneMeetingRoomManager; }
            set
            {
                noneMeetingRoomManager = value;
                RaisePropertyChanged(() => NoneMeetingRoomManager);
            }
        }
        #endregion

        #region construct
        /// <summary>
        /// These are static events, so the object stays referenced by OfficeAreaDI and keeps
        /// receiving messages until the matching -= calls in Clearn run.
        /// </summary>
        public OfficeAreaDC()
        {
            OfficeAreaDI.Event4006 += OfficeAreaDI_Event4006;
            OfficeAreaDI.Event4007 += OfficeAreaDI_Event4007;
            OfficeAreaDI.Event4008 += OfficeAreaDI_Event4008;
            OfficeAreaDI.Event4010 += OfficeAreaDI_Event4010;
            OfficeAreaDI.Event4011 += OfficeAreaDI_Event4011;
            OfficeAreaDI.Event4019 += OfficeAreaDI_Event4019;
            OfficeAreaDI.Event4045 += OfficeAreaDI_Event4045;
        }

        private void OfficeAreaDI_Event4066(List<string> authorities)
        {
            Authorities = authorities;
        }

        /// <summary>
        /// 获取软件运行的公司名字
        /// </summary>
        /// <param name="r4045"></param>
        private void OfficeAreaDI_Event4045(RECEIVE4045 r4045)
        {
            CompanyName = r4045.SCompanyName;
        }

        /// <summary>
        /// 房主处理申请者申请
        /// </summary>
        /// <param name="userId"></param>
        private void OfficeAreaDI_Event4019(string userId)
        {
            // Matches on the contact id only, not the area, so when one user has several rows the
            // first is updated; the 4011 handler inserts rows at index 0, making that the newest.
            // With no matching row the message changes nothing.
            ApplyEnterInfo aei = ApplyEnterings.FirstOrDefault(p => p.MyContact.Id == userId);
            if (aei != null)
            {
                // Leaves only the confirm button visible, the same layout the 4011 handler gives a
                // requester's row.
                aei.Result = ApplyEnterResult.Handled;
                aei.RejectVisible = false;
                aei.ConfirmVisible = true;
                aei.AgreeVisible = false;
            }
        }

        /// <summary>
        /// 办公室 && 会议室申请进房
        /// </summary>
        /// <param name="r4011"></param>
        private void OfficeAreaDI_Event4011(RECEIVE4011 r4011)
        {
            ApplyOfficeId = null;
            // Enum.Parse accepts SFlag as a member name or numeric string of ApplyEnterResult and
            // throws ArgumentException for anything else, so an unknown flag stops the handler
            // after the ApplyOfficeId reset and before any row changes.
            ApplyEnterResult aer = (ApplyEnterResult)Enum.Parse(typeof(ApplyEnterResult), r4011.SFlag);

            //如果是申请发起者
            if (r4011.SMeetingFlag == "sInitiator")
            {
                // 同意状态直接进入
                if (aer == ApplyEnterResult.Agreed)
                {
                    // An agreed request on the requester side skips the panel entirely;
                    // ApplyEnterOffice subscribers receive the raw message and no ApplyEnterInfo
                    // row is kept.
                    ApplyEnterOffice?.Invoke(r4011);
                    return;
                }

                //弹出面板
                ApplyEnterInfo a = new ApplyEnterInfo();
                // The area is an office or a meeting room.
                a.MyArea = Offices.FirstOrDefault(p => p.AreaId == r4011.SMeetingId) ?? MeetingRooms.FirstOrDefault(p => p.AreaId == r4011.SMeetingId);
                // MyContact is null when the user is not in the address book cache, just as MyArea
                // is null when the id is in neither list.
                a.MyContact = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r4011.SUserID);
                // Role 0 marks the requester's own row; the owner-side rows built below use Role
                // 1.
                a.Role = 0;
                a.Result = aer;
                a.AgreeVisible = false;
                a.RejectVisible = false;
                // The requester can only acknowledge, so agree and reject stay hidden.
                // OpenApplyEnterUI is then called without a null check, so a handler must already
                // be attached.
                a.ConfirmVisible = true;

                //申请进入办公室存储数据
                ApplyEnterings.Insert(0, a);

                //启动弹出框
                OpenApplyEnterUI();

                return;
            }

            // From here on the message is for the room owner. Rows match on both area and user, so
            // one user asking for two areas gets two rows.
            ApplyEnterInfo ai = ApplyEnterings.FirstOrDefault(p => p.MyArea.AreaId == r4011.SMeetingId && p.MyContact.Id == r4011.SUserID);

            if (ai != null)
            {
                // Result is written in every case. An Agreed value matches neither branch below,
                // so only Result changes and the buttons keep their current visibility.
                ai.Result = aer;

                // 如果发起者提交了取消就关闭
                if (ai.Result == ApplyEnterResult.Cancel)
                {
                    // A cancelled request is removed rather than shown. The panel closes only when
                    // that was the last row: with two rows, one cancel leaves the panel open with
                    // one row.
                    ApplyEnterings.Remove(ai);

                    if (ApplyEnterings.Count == 0)
                    {
                        CloseApplyEnterUI?.Invoke();
                    }
                    return;
                }
                else if (ai.Result != ApplyEnterResult.Agreed)
                {
                    // 如果是申请中的状态就不显示忽略按钮
                    ai.RejectVisible = false;
                    // Any other state, for example Handled, switches the row to confirm-only.
                    ai.ConfirmVisible = true;
                    ai.AgreeVisible = false;
                }
            }
            else
            {
                //弹出面板
                ai = new ApplyEnterInfo();
                ai.MyArea = Offices.FirstOrDefault(p => p.AreaId == r4011.SMeetingId) ?? MeetingRooms.FirstOrDefault(p => p.AreaId == r4011.SMeetingId);
                ai.MyContact = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r4011.SUserID);
                // Role 1 is the owner-side row offering agree and reject; Result is not assigned
                // here, so it keeps whatever a new ApplyEnterInfo starts with.
                ai.Role = 1;
                ai.AgreeVisible = true;
                ai.RejectVisible = true;
                ai.ConfirmVisible = false;
                // ResourceDictionary returns null for a missing key and ToString then throws
                // NullReferenceException, so the application resources must define this key.
                ai.RejectText = Application.Current.Resources["decline"].ToString();

                ApplyEnterings.Insert(0, ai);

                OpenApplyEnterUI();
            }
        }

        /// <summary>
        /// 当前软件位置区域
        /// </summary>
        /// <param name="areaId"></param>
        private void OfficeAreaDI_Event4010(string areaId)
        {
            // Stored before the lookup, even when neither list has the id yet, so a later 4007 or
            // 4008 list can still mark the area once it arrives.
            CurrentAreaId = areaId;

            // Offices are searched before meeting rooms, so an id present in both resolves to the
            // office. When neither list has it, MyAreaInfo and the IsHere flags stay unchanged.
            AreaInfo currentArea = Offices.FirstOrDefault(p => p.AreaId == areaId);
            if (currentArea != null)
            {
                if (AddressBookDC.Instance.LoginUser.MyAreaInfo != null)
                {
                    // Clears the flag on the previous area first, so at most one area carries
                    // IsHere through this path, and a repeated area keeps it.
                    AddressBookDC.Instance.LoginUser.MyAreaInfo.IsHere = false;
                }
                currentArea.IsHere = true;
                AddressBookDC.Instance.LoginUser.MyAreaInfo = currentArea;
                return;
            }

            currentArea = MeetingRooms.FirstOrDefault(p => p.AreaId == areaId);
            if (currentArea != null)
            {
                if (AddressBookDC.Instance.LoginUser.MyAreaInfo != null)
                {
                    AddressBookDC.Instance.LoginUser.MyAreaInfo.IsHere = false;
                }
                currentArea.IsHere = true;
                AddressBookDC.Instance.LoginUser.MyAreaInfo = currentArea;
                return;
            }
        }

        private void OfficeAreaDI_Event4008(List<RECEIVE4008> r4008s)
        {
            // A null list empties the cache, and an empty list reaches the same result through the
            // removal pass below.
            if (r4008s == null)
            {
                MeetingRooms.Clear();
                return;
            }

            // 删除非会议室
            List<string> needDeleteIds = new List<string>();
            // Stale ids are collected first and removed afterwards, because changing an
            // ObservableCollection while enumerating it throws InvalidOperationException.
            foreach (var oai in MeetingRooms)
            {
                if (r4008s.FirstOrDefault(p => p.SMeetingId == oai.AreaId) == null)
                {
                    needDeleteIds.Add(oai.AreaId);
                }
            }

            foreach (var id in needDeleteIds)
            {
                MeetingRooms.Remove(MeetingRooms.First(p => p.AreaId == id));
            }

            // Each server item ends at index i: an existing object is updated and moved there, and
            // a new one is inserted there, so bound items are reused. Example: cache [A, B, C],
            // server [C, A]. B is removed, giving [A, C]; i = 0 moves C from 1 to 0, giving [C,
            // A]; i = 1 finds A already at 1.
            for (int i = 0; i < r4008s.Count; i++)
            {
                AreaInfo ai = MeetingRooms.FirstOrDefault(p => p.AreaId == r4008s[i].SMeetingId);
                if (ai != null)
                {
                    // 1、数据更新
                    ai.ManagerId = r4008s[i].SManagerId;

                    // 返回的图片路径和缓存的不同
                    if (ai.ImgUrl != r4008s[i].STypeUrl)
                    {
                        // The image reloads only when the URL differs from the cached one.
                        // LoadAreaImage is invoked without a null check, so a handler must be
                        // attached before a changed URL arrives.
                        ai.ImgUrl = r4008s[i].STypeUrl;
                        ai.ImgMD5 = r4008s[i].SFileMD5;

                        // 加载办公室/会议室图片
                        LoadAreaImage(ai);
                    }

                    ai.AreaName = r4008s[i].SMeetName;
                    ai.AreaId = r4008s[i].SMeetingId;
                    ai.IsFree = r4008s[i].NIsFree;
                    ai.PersonNum = r4008s[i].NCurPersonNum;
                    ai.AreaType = (int)AreaTypes.Meeting;
                    ai.AreaStyle = r4008s[i].NMeetStyle;


                    // 2、缓存与返回的数据排序要一致。
                    MeetingRooms.Move(MeetingRooms.IndexOf(ai), i);
                }

                //要添加的
                else
                {
                    ai = new AreaInfo();

                    // 1、数据更新
                    ai.ManagerId = r4008s[i].SManagerId;

                    // For a new object, the URL is compared with the ImgUrl a fresh AreaInfo
                    // starts with. LoadAreaImage fires before AreaName and AreaId are filled, so
                    // its handler sees only ImgUrl, ImgMD5 and ManagerId.
                    if (ai.ImgUrl != r4008s[i].STypeUrl)
                    {
                        ai.ImgUrl = r4008s[i].STypeUrl;
                        ai.ImgMD5 = r4008s[i].SFileMD5;

                        // 加载办公室/会议室图片
                        LoadAreaImage(ai);
                    }

                    ai.AreaName = r4008s[i].SMeetName;
                    ai.AreaId = r4008s[i].SMeetingId;
                    ai.IsFree = r4008s[i].NIsFree;
                    ai.PersonNum = r4008s[i].NCurPersonNum;
                    ai.AreaType = (int)AreaTypes.Meeting;
                    ai.AreaStyle = r4008s[i].NMeetStyle;

                    // 2、缓存与返回的数据排序要一致。
                    MeetingRooms.Insert(i, ai);
                }


            }

            // 用于客户端，如果该机器所在会议室关闭，设置内存中其会议室状态
            if (CommonDC.Instance.ClientInfo.ClientAuthority == (int)Identity.写字间客户端)
            {
                // Only the client type checked above re-marks its meeting room here; the office
                // handler does this for every client type. The previous MyAreaInfo keeps its
                // IsHere value on this path.
                AreaInfo currentArea = MeetingRooms.FirstOrDefault(p => p.AreaId == CurrentAreaId);
                if (currentArea != null)
                {
                    currentArea.IsHere = true;
                    AddressBookDC.Instance.LoginUser.MyAreaInfo = currentArea;
                }
            }
        }

        /// <summary>
        /// Same merge as the meeting-room handler, applied to Offices, without PersonNum or
        /// AreaStyle and with the area type set to office.
        /// </summary>
        private void OfficeAreaDI_Event4007(List<RECEIVE4007> r4007s)
        {
            if (r4007s == null)
            {
                Offices.Clear();
                return;
            }

            // 删除非办公室
            List<string> needDeleteIds = new List<string>();
            foreach (var ai in Offices)
            {
                if (r4007s.FirstOrDefault(p => p.SMeetingId == ai.AreaId) == null)
                {
                    needDeleteIds.Add(ai.AreaId);
                }
            }

            foreach (var id in needDeleteIds)
            {
                Offices.Remove(Offices.First(p => p.AreaId == id));
            }

            for (int i = 0; i < r4007s.Count; i++)
            {
                AreaInfo ai = Offices.FirstOrDefault(p => p.AreaId == r4007s[i].SMeetingId);
                if (ai != null)
                {
                    // 1、数据更新
                    ai.ManagerId = r4007s[i].SManagerId;

                    // 返回的图片路径和缓存的不同
                    if (ai.ImgUrl != r4007s[i].STypeUrl)
                    {
                        ai.ImgUrl = r4007s[i].STypeUrl;
                        ai.ImgMD5 = r4007s[i].SFileMD5;

                        // 加载办公室/会议室图片
                        LoadAreaImage(ai);
                    }

                    ai.AreaName = r4007s[i].SMeetName;
                    ai.AreaId = r4007s[i].SMeetingId;
                    ai.IsFree = r4007s[i].NIsFree;
                    ai.AreaType = (int)AreaTypes.Office;

                    // 2、缓存与返回的数据排序要一致。
                    Offices.Move(Offices.IndexOf(ai), i);
                }

                else
                {
                    ai = new AreaInfo();

                    // 1、数据更新
                    ai.ManagerId = r4007s[i].SManagerId;

                    if (ai.ImgUrl != r4007s[i].STypeUrl)
                    {
                        ai.ImgUrl = r4007s[i].STypeUrl;
                        ai.ImgMD5 = r4007s[i].SFileMD5;

                        // 加载办公室/会议室图片
                        LoadAreaImage(ai);
                    }

                    ai.AreaName = r4007s[i].SMeetName;
                    ai.AreaId = r4007s[i].SMeetingId;
                    ai.IsFree = r4007s[i].NIsFree;
                    ai.AreaType = (int)AreaTypes.Office;

                    // 2、缓存与返回的数据排序要一致。
                    Offices.Insert(i, ai);
                }
            }

            // Runs for every client type and points MyAreaInfo at the refreshed object in Offices,
            // so the login user refers to the same instance the list holds.
            AreaInfo currentArea = Offices.FirstOrDefault(p => p.AreaId == CurrentAreaId);
            if (currentArea != null)
            {
                currentArea.IsHere = true;
                AddressBookDC.Instance.LoginUser.MyAreaInfo = currentArea;
            }
        }

        private void OfficeAreaDI_Event4006(string state)
        {
            // The state argument is ignored. Invoke is called without a null check, so a handler
            // must be attached before this message arrives, or it throws NullReferenceException.
            OpenOfficeAreaUI.Invoke();
        }
        #endregion
    }
}
