/*
 * Holds one shared, observable cache of office-area participant lists for UI binding: microphone
 * contacts, raised hands and screen-share contacts. It also holds two sets of letter group tags
 * and the background-music state. The constructor subscribes to the static OfficeAreaAuthorityDI
 * events. Their handlers add, remove or update ContactInfo objects looked up in
 * AddressBookDC.Instance.Contacts, so one contact object can sit in several lists at once. Two
 * static CollectionChanged handlers keep each group tag's HaveChildren and IsSelected flags in
 * step with the contacts carrying that tag. Clearn detaches the event handlers and drops the
 * instance, so the next Instance call builds a fresh one.
 */
using Common;
using CustomEnum;
using DataBase;
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace DataCache
{
    /// <summary>
    /// 办公区命令缓存单例类
    /// </summary>
    public class OfficeAreaAuthorityDC : DataCacheBase
    {
        /// <summary>
        /// 单例语法糖 - 双重校验锁
        /// </summary>
        private static OfficeAreaAuthorityDC instance;

        /// <summary>
        /// Set once instance has its groups and handlers; the unlocked check reads this flag.
        /// </summary>
        private static volatile bool built;

        /// <summary>
        /// 获取单例语法糖
        /// </summary>
        public static OfficeAreaAuthorityDC Instance
        {
            // The volatile built flag is read without the lock and is set only after the groups
            // and collection handlers are in place, so a thread that skips the lock never receives
            // a half-filled instance.
            get
            {
                if (!built)
                {
                    lock (_lock)
                    {
                        // The object is created only when none exists, as on first use or after
                        // Clearn set instance to null; built is set afterwards in either case.
                        if (instance == null)
                        {
 
                            // A direct constructor call also subscribes to the events, but it gets
                            // no group tags or collection handlers; only this getter adds those.
                            instance = new OfficeAreaAuthorityDC();
                            // Twenty-seven tags are added in order, A to Z and then "#". The
                            // handlers find a group by exact equality between its Name and
                            // ContactInfo.GroupTag, so a tag outside these names, such as
                            // lowercase "a", matches no group and is ignored.
                            NAMEGROUPTAG groupTagA = new NAMEGROUPTAG();
                            groupTagA.Name = "A";
                            instance.MicrophoneNameGroup.Add(groupTagA);

                            NAMEGROUPTAG groupTagB = new NAMEGROUPTAG();
                            groupTagB.Name = "B";
                            instance.MicrophoneNameGroup.Add(groupTagB);


                            NAMEGROUPTAG groupTagC = new NAMEGROUPTAG();
                            groupTagC.Name = "C";
                            instance.MicrophoneNameGroup.Add(groupTagC);


                            NAMEGROUPTAG groupTagD = new NAMEGROUPTAG();
                            groupTagD.Name = "D";
                            instance.MicrophoneNameGroup.Add(groupTagD);

                            NAMEGROUPTAG groupTagE = new NAMEGROUPTAG();
                            groupTagE.Name = "E";
                            instance.MicrophoneNameGroup.Add(groupTagE);

                            NAMEGROUPTAG groupTagF = new NAMEGROUPTAG();
                            groupTagF.Name = "F";
                            instance.MicrophoneNameGroup.Add(groupTagF);

                            NAMEGROUPTAG groupTagG = new NAMEGROUPTAG();
                            groupTagG.Name = "G";
                            instance.MicrophoneNameGroup.Add(groupTagG);

                            NAMEGROUPTAG groupTagH = new NAMEGROUPTAG();
                            groupTagH.Name = "H";
                            instance.MicrophoneNameGroup.Add(groupTagH);

                            NAMEGROUPTAG groupTagI = new NAMEGROUPTAG();
                            groupTagI.Name = "I";
                            instance.MicrophoneNameGroup.Add(groupTagI);

                            NAMEGROUPTAG groupTagJ = new NAMEGROUPTAG();
                            groupTagJ.Name = "J";
                            instance.MicrophoneNameGroup.Add(groupTagJ);

                            NAMEGROUPTAG groupTagK = new NAMEGROUPTAG();
                            groupTagK.Name = "K";
                            instance.MicrophoneNameGroup.Add(groupTagK);


                            NAMEGROUPTAG groupTagL = new NAMEGROUPTAG();
                            groupTagL.Name = "L";
                            instance.MicrophoneNameGroup.Add(groupTagL);

                            NAMEGROUPTAG groupTagM = new NAMEGROUPTAG();
                            groupTagM.Name = "M";
                            instance.MicrophoneNameGroup.Add(groupTagM);

                            NAMEGROUPTAG groupTagN = new NAMEGROUPTAG();
                            groupTagN.Name = "N";
                            instance.MicrophoneNameGroup.Add(groupTagN);

                            NAMEGROUPTAG groupTagO = new NAMEGROUPTAG();
                            groupTagO.Name = "O";
                            instance.MicrophoneNameGroup.Add(groupTagO);

                            NAMEGROUPTAG groupTagP = new NAMEGROUPTAG();
                            groupTagP.Name = "P";
                            instance.MicrophoneNameGroup.Add(groupTagP);

                            NAMEGROUPTAG groupTagQ = new NAMEGROUPTAG();
                            groupTagQ.Name = "Q";
                            instance.MicrophoneNameGroup.Add(groupTagQ);

                            NAMEGROUPTAG groupTagR = new NAMEGROUPTAG();
                            groupTagR.Name = "R";
                            instance.MicrophoneNameGroup.Add(groupTagR);

                            NAMEGROUPTAG groupTagS = new NAMEGROUPTAG();
                            groupTagS.Name = "S";
                            instance.MicrophoneNameGroup.Add(groupTagS);

                            NAMEGROUPTAG groupTagT = new NAMEGROUPTAG();
                            groupTagT.Name = "T";
                            instance.MicrophoneNameGroup.Add(groupTagT);

                            NAMEGROUPTAG groupTagU = new NAMEGROUPTAG();
                            groupTagU.Name = "U";
                            instance.MicrophoneNameGroup.Add(groupTagU);

                            NAMEGROUPTAG groupTagV = new NAMEGROUPTAG();
                            groupTagV.Name = "V";
                            instance.MicrophoneNameGroup.Add(groupTagV);

                            NAMEGROUPTAG groupTagW = new NAMEGROUPTAG();
                            groupTagW.Name = "W";
                            instance.MicrophoneNameGroup.Add(groupTagW);

                            NAMEGROUPTAG groupTagX = new NAMEGROUPTAG();
                            groupTagX.Name = "X";
                            instance.MicrophoneNameGroup.Add(groupTagX);


                            NAMEGROUPTAG groupTagY = new NAMEGROUPTAG();
                            groupTagY.Name = "Y";
                            instance.MicrophoneNameGroup.Add(groupTagY);

                            NAMEGROUPTAG groupTagZ = new NAMEGROUPTAG();
                            groupTagZ.Name = "Z";
                            instance.MicrophoneNameGroup.Add(groupTagZ);

                            NAMEGROUPTAG groupTag = new NAMEGROUPTAG();
                            groupTag.Name = "#";
                            instance.MicrophoneNameGroup.Add(groupTag);

                            // The handlers are attached only after every group exists, so the
                            // first Add can find its group. They stay on the collection objects
                            // present at this point; a collection assigned later through a
                            // property setter gets no handler.
                            instance.MicrophoneContacts.CollectionChanged += MicrophoneContacts_CollectionChanged;

                            // InitScreenControlNameGroup writes through the static instance field,
                            // so it must run after instance has been assigned.
                            InitScreenControlNameGroup();
                            instance.ScreenControlContactData.CollectionChanged += ScreenControlContactData_CollectionChanged;
                        }
                        built = true;
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// 初始化屏控扩音员List
        /// </summary>
        private static void InitScreenControlNameGroup()
        {
            // The char loop runs from 'A' to 'Z' inclusive, giving 26 tags, and "#" is appended
            // last. The result has the same 27 names in the same order as MicrophoneNameGroup.
            for (char i = 'A'; i <= 'Z'; i++)
            {
                NAMEGROUPTAG groupTag = new NAMEGROUPTAG();
                groupTag.Name = i.ToString();
                instance.ScreenControlNameGroup.Add(groupTag);
            }

            NAMEGROUPTAG groupTag1 = new NAMEGROUPTAG();
            groupTag1.Name = "#";
            instance.ScreenControlNameGroup.Add(groupTag1);
        }

        /// <summary>
        /// ObservableCollection Add and Remove each raise one event per item, so reading index 0 of
        /// NewItems or OldItems covers every single change. Contacts with a blank GroupTag never
        /// affect any group. Move and Replace actions are not handled.
        /// </summary>
        private static void ScreenControlContactData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                ContactInfo ci = e.NewItems[0] as ContactInfo;

                if (string.IsNullOrWhiteSpace(ci.GroupTag))
                    return;

                NAMEGROUPTAG nameGroup = Instance.ScreenControlNameGroup.FirstOrDefault(p => p.Name == ci.GroupTag);

                if (nameGroup != null && !nameGroup.HaveChildren)
                    nameGroup.HaveChildren = true;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                ContactInfo ci = e.OldItems[0] as ContactInfo;

                if (string.IsNullOrWhiteSpace(ci.GroupTag))
                    return;

                // The removed item is already gone when this runs, so the group stays marked while
                // any remaining contact carries the tag. For example, with two contacts tagged
                // "B", removing the first finds the second and returns. Removing the second clears
                // HaveChildren and IsSelected on "B".
                if (Instance.ScreenControlContactData.FirstOrDefault(p => p.GroupTag == ci.GroupTag) != null)
                    return;

                NAMEGROUPTAG nameGroup = Instance.ScreenControlNameGroup.FirstOrDefault(p => p.Name == ci.GroupTag);

                if (nameGroup != null && nameGroup.HaveChildren)
                {
                    nameGroup.HaveChildren = false;
                    nameGroup.IsSelected = false;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Reset is raised by Clear, which leaves the list empty, so every group is
                // unflagged and deselected.
                foreach (var item in Instance.ScreenControlNameGroup)
                {
                    item.HaveChildren = false;
                    item.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Applies the same Add, Remove and Reset rules as the screen-share handler, against
        /// MicrophoneContacts and MicrophoneNameGroup.
        /// </summary>
        private static void MicrophoneContacts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                ContactInfo ci = e.NewItems[0] as ContactInfo;

                if (string.IsNullOrWhiteSpace(ci.GroupTag))
                    return;

                NAMEGROUPTAG nameGroup = Instance.MicrophoneNameGroup.FirstOrDefault(p => p.Name == ci.GroupTag);

                if (nameGroup != null && !nameGroup.HaveChildren)
                    nameGroup.HaveChildren = true;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                ContactInfo ci = e.OldItems[0] as ContactInfo;

                if (string.IsNullOrWhiteSpace(ci.GroupTag))
                    return;

                if (Instance.MicrophoneContacts.FirstOrDefault(p => p.GroupTag == ci.GroupTag) != null)
                    return;

                NAMEGROUPTAG nameGroup = Instance.MicrophoneNameGroup.FirstOrDefault(p => p.Name == ci.GroupTag);

                if (nameGroup != null && nameGroup.HaveChildren)
                {
                    nameGroup.HaveChildren = false;
                    nameGroup.IsSelected = false;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in Instance.MicrophoneNameGroup)
                {
                    item.HaveChildren = false;
                    item.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// 话筒联系人集合
        /// </summary>
        private ObservableCollection<ContactInfo> microphoneContacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 举手联系人集合
        /// </summary>
        private ObservableCollection<ContactInfo> raisehandsContacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 话筒分组集合
        /// </summary>
        private ObservableCollection<NAMEGROUPTAG> microphoneNameGroup = new ObservableCollection<NAMEGROUPTAG>();

        /// <summary>
        /// Letter groups for the screen-share list, filled by InitScreenControlNameGroup and
        /// flagged by ScreenControlContactData_CollectionChanged.
        /// </summary>
        private ObservableCollection<NAMEGROUPTAG> screenControlNameGroup = new ObservableCollection<NAMEGROUPTAG>();
        /// <summary>
        /// 屏幕共享联系人集合
        /// </summary>
        private ObservableCollection<ContactInfo> screenControlContactData = new ObservableCollection<ContactInfo>();

        /// <summary>
        /// 直播频道数量
        /// </summary>
        public int liveChannelCount = 2;

        /// <summary>
        /// Count of screen-share contacts whose ScreenShareIsOpen or LiveIsOpen equals 2. It is
        /// recomputed only when ScreenControlContactData is assigned as a whole, not on item
        /// changes or Event4115.
        /// </summary>
        public int livingUserCount;

        /// <summary>
        /// 节目单List
        /// </summary>
        private ObservableCollection<RECEIVE4110Bind> songs = new ObservableCollection<RECEIVE4110Bind>();

        /// <summary>
        /// 当前播放
        /// </summary>
        private RECEIVE4110Bind playingSong;

        /// <summary>
        /// 背景音乐播放模式
        /// </summary>
        private string musicPlayMode = "1";

        /// <summary>
        /// 节目单编辑模式
        /// </summary>
        private int musicEditMode;

        /// <summary>
        /// Seven handlers are subscribed to static events, which keep this object referenced;
        /// Clearn removes the same seven.
        /// </summary>
        public OfficeAreaAuthorityDC()
        {
            OfficeAreaAuthorityDI.Event4105 += OfficeAreaAuthorityDI_Event4105;
            OfficeAreaAuthorityDI.Event4107 += OfficeAreaAuthorityDI_Event4107;
            OfficeAreaAuthorityDI.Event4113 += OfficeAreaAuthorityDI_Event4113;
            OfficeAreaAuthorityDI.Event4103 += OfficeAreaAuthorityDI_Event4103;
            OfficeAreaAuthorityDI.Event4104 += OfficeAreaAuthorityDI_Event4104;
            OfficeAreaAuthorityDI.Event4106 += OfficeAreaAuthorityDI_Event4106;
            OfficeAreaAuthorityDI.Event4115 += OfficeAreaAuthorityDI_Event4115;
        }

        /// <summary>
        /// Only the screen-share list is searched. BLiveModel chooses which flag is reset to 0 on
        /// the shared contact object, and the other flag is left untouched.
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4115(RECEIVE4115 r4115)
        {
            ContactInfo ci = ScreenControlContactData.FirstOrDefault(p => p.Id == r4115.SUserID);

            if (ci != null)
            {
                if (r4115.BLiveModel)
                {
                    ci.LiveIsOpen = 0;
                }
                else
                {
                    ci.ScreenShareIsOpen = 0;
                }
            }
        }

        #region Cmd_OfficeAreaData

        /// <summary>
        /// States are reset before Clear because afterwards the contacts can no longer be reached
        /// through this list. They remain AddressBookDC objects, so the false state also shows
        /// wherever else they are bound.
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4106()
        {
            foreach (var item in RaisehandsContacts)
            {
                item.MicrophoneState = false;
            }
            RaisehandsContacts.Clear();
        }

        private void OfficeAreaAuthorityDI_Event4104(RECEIVE4104 r4104)
        {
            if (r4104.BIsHand)
            {
                // The shared AddressBookDC contact object is added, so state set here is visible
                // wherever that contact is shown. Ids not in the address book are ignored, and a
                // contact already listed is not added twice.
                ContactInfo ci = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r4104.SUserID);
                if (ci != null && !RaisehandsContacts.Contains(ci))
                    RaisehandsContacts.Add(ci);

            }
            else
            {
                // A lowered hand is matched by Id rather than by object, so it is removed even if
                // the listed object is not the current address-book object.
                ContactInfo ci = RaisehandsContacts.FirstOrDefault(p => p.Id == r4104.SUserID);
                if (ci != null)
                    RaisehandsContacts.Remove(ci);
            }
        }

        private void OfficeAreaAuthorityDI_Event4103(List<RECEIVE4103> r4103s)
        {
            // A null list is ignored. Each known user gets its voice state and is appended to the
            // raised-hands list unless already there.
            if (r4103s != null)
            {
                ContactInfo ci = null;
                foreach (RECEIVE4103 item in r4103s)
                {
                    ci = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == item.SUserID);
                    if (ci != null)
                    {
                        // The state is written even for a contact already listed, so a repeated
                        // list refreshes voice states without adding duplicates.
                        ci.MicrophoneState = item.BIsVoice;
                        if (!RaisehandsContacts.Contains(ci))
                            RaisehandsContacts.Add(ci);
                    }
                }
            }
        }

        private void OfficeAreaAuthorityDI_Event4113(RECEIVE4113 r4113)
        {
            if (r4113.BIsAddPerson)
            {
                // Only users with BIsAuthPlayer false enter the microphone list. Every known user,
                // authorized or not, enters the screen-share list below.
                if (r4113.BIsAuthPlayer == false)
                {
                    ContactInfo ci = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r4113.SUserID);
                    if (ci != null)
                    {
                        ci.MicrophoneState = r4113.BIsVoice;
                        // An older entry for the Id is replaced by the current object, so an Id
                        // never appears twice. The same object stays as it is, so its group keeps
                        // its flags and selection.
                        ContactInfo microphoneContact = MicrophoneContacts.FirstOrDefault(p => p.Id == r4113.SUserID);
                        if (microphoneContact != null && microphoneContact != ci)
                            MicrophoneContacts.Remove(microphoneContact);
                        // When an older object is replaced, its Remove runs first. If no other
                        // contact shares its tag, the group loses both HaveChildren and
                        // IsSelected, and this Add then sets only HaveChildren back.
                        if (microphoneContact != ci)
                            MicrophoneContacts.Add(ci);
                    }
                }
                ContactInfo contact = AddressBookDC.Instance.Contacts.FirstOrDefault(p => p.Id == r4113.SUserID);
                if (contact != null)
                {
                    // Same step for the screen-share list, so the entry is the current
                    // AddressBookDC object.
                    ContactInfo screenControlContact = ScreenControlContactData.FirstOrDefault(p => p.Id == r4113.SUserID);
                    if (screenControlContact != null && screenControlContact != contact)
                        ScreenControlContactData.Remove(screenControlContact);
                    if (screenControlContact != contact)
                        ScreenControlContactData.Add(contact);
                }
                return;
            }
            else
            {
                // Removal clears the user from all three lists by Id, each with its own lookup, so
                // a list that lacks the user is skipped. The two grouped removals fire their
                // CollectionChanged handlers, which may unflag the contact's group.
                ContactInfo microphoneContact = MicrophoneContacts.FirstOrDefault(p => p.Id == r4113.SUserID);
                if (microphoneContact != null)
                    MicrophoneContacts.Remove(microphoneContact);

                ContactInfo screenControlContact = ScreenControlContactData.FirstOrDefault(p => p.Id == r4113.SUserID);
                if (screenControlContact != null)
                {
                    ScreenControlContactData.Remove(screenControlContact);
                }

                ContactInfo raisehand = RaisehandsContacts.FirstOrDefault(p => p.Id == r4113.SUserID);
                if (raisehand != null)
                    RaisehandsContacts.Remove(raisehand);
            }
        }

        /// <summary>
        /// Only users already in MicrophoneContacts are updated, and other Ids in the message are
        /// skipped. The raised-hands list is not searched, but a contact listed there as the same
        /// AddressBookDC object shows the new state too.
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4107(List<RECEIVE4107> r4107s)
        {
            ContactInfo microphoneContact = null;
            foreach (RECEIVE4107 item in r4107s)
            {
                microphoneContact = MicrophoneContacts.FirstOrDefault(p => p.Id == item.SUserID);
                if (microphoneContact != null)
                {
                    microphoneContact.MicrophoneState = item.BIsVoice;
                }
            }

        }

        /// <summary>
        /// SSpeedUuid is compared with contact Id in both lists. A contact stays in the microphone
        /// list whatever the state. In the raised-hands list, a false state also removes it, while
        /// true leaves it listed.
        /// </summary>
        private void OfficeAreaAuthorityDI_Event4105(RECEIVE4105 r4105)
        {
            ContactInfo microphoneContact = MicrophoneContacts.FirstOrDefault(p => p.Id == r4105.SSpeedUuid);

            if (microphoneContact != null)
            {
                microphoneContact.MicrophoneState = r4105.BIsOpenOrClose;
            }

            ContactInfo ci = RaisehandsContacts.FirstOrDefault(p => p.Id == r4105.SSpeedUuid);

            if (ci != null)
            {
                ci.MicrophoneState = r4105.BIsOpenOrClose;
                if (!r4105.BIsOpenOrClose)
                    RaisehandsContacts.Remove(ci);
            }
        }


        #endregion      //办公区人员权限管理命令相关   
        /// <summary>
        /// 清除实例对象
        /// </summary>
        public static void Clearn()
        {
            // Each line reads Instance. If nothing has been built yet, the getter first builds an
            // instance, which is then torn down here.
            OfficeAreaAuthorityDI.Event4105 -= Instance.OfficeAreaAuthorityDI_Event4105;
            OfficeAreaAuthorityDI.Event4107 -= Instance.OfficeAreaAuthorityDI_Event4107;
            OfficeAreaAuthorityDI.Event4113 -= Instance.OfficeAreaAuthorityDI_Event4113;
            OfficeAreaAuthorityDI.Event4103 -= Instance.OfficeAreaAuthorityDI_Event4103;
            OfficeAreaAuthorityDI.Event4104 -= Instance.OfficeAreaAuthorityDI_Event4104;
            OfficeAreaAuthorityDI.Event4106 -= Instance.OfficeAreaAuthorityDI_Event4106;
            OfficeAreaAuthorityDI.Event4115 -= Instance.OfficeAreaAuthorityDI_Event4115;
            // Only the microphone collection handler is removed here; the screen-share
            // CollectionChanged handler attached in the getter is not touched.
            Instance.MicrophoneContacts.CollectionChanged -= MicrophoneContacts_CollectionChanged;
            // Clearing built makes the next Instance call take the lock, find instance null and
            // build a new object with new groups and handlers.
            built = false;
            instance = null;
        }

        #region 话筒联系人列表

        /// <summary>
        /// 话筒联系人
        /// </summary>
        public ObservableCollection<ContactInfo> MicrophoneContacts
        {
            get { return microphoneContacts; }
            set
            {
                // The new collection gets no CollectionChanged handler, so group flags stop
                // following it; the previous collection keeps the handler.
                microphoneContacts = value;
                RaisePropertyChanged(() => MicrophoneContacts);
            }
        }

        public ObservableCollection<ContactInfo> RaisehandsContacts
        {
            get { return raisehandsContacts; }
            set
            {
                raisehandsContacts = value;
                RaisePropertyChanged(() => RaisehandsContacts);
            }
        }

        /// <summary>
        /// 话筒分组状态
        /// </summary>
        public ObservableCollection<NAMEGROUPTAG> MicrophoneNameGroup
        {
            get { return microphoneNameGroup; }
            set
            {
                microphoneNameGroup = value;
                RaisePropertyChanged(() => MicrophoneNameGroup);
            }
        }

        /// <summary>
        /// 屏幕共享分组状态
        /// </summary>
        public ObservableCollection<NAMEGROUPTAG> ScreenControlNameGroup
        {
            get { return screenControlNameGroup; }
            set
            {
                screenControlNameGroup = value;
                RaisePropertyChanged(() => ScreenControlNameGroup);
            }
        }

        /// <summary>
        /// 屏幕共享联系人列表
        /// </summary>
        public ObservableCollection<ContactInfo> ScreenControlContactData
        {
            get { return screenControlContactData; }
            set
            {
                screenControlContactData = value;
                // LivingUserCount is set before the collection's own change is raised. For
                // example, three contacts with ScreenShareIsOpen and LiveIsOpen of (2,0), (0,2)
                // and (1,1) give a count of 2.
                LivingUserCount = screenControlContactData.Where(t => t.ScreenShareIsOpen == 2 || t.LiveIsOpen == 2).Count();
                RaisePropertyChanged(() => ScreenControlContactData);
            }
        }

        #endregion      //话筒联系人列表
        /// <summary>
        /// 直播频道数量
        /// </summary>
        public int LiveChannelCount
        {
            get { return liveChannelCount; }
            set
            {
                // liveChannelCount and livingUserCount are public fields, so writing them directly
                // raises no change notification; only these setters do.
                liveChannelCount = value;
                RaisePropertyChanged(() => LiveChannelCount);
            }
        }

        public int LivingUserCount
        {
            get { return livingUserCount; }
            set
            {
                livingUserCount = value;
                RaisePropertyChanged(() => LivingUserCount);
            }
        }
        #region 背景音乐播放窗口

        /// <summary>
        /// 节目单数组
        /// </summary>
        public ObservableCollection<RECEIVE4110Bind> Songs
        {
            get { return songs; }
            set
            {
                songs = value;
                RaisePropertyChanged(() => Songs);
            }
        }

        /// <summary>
        /// 正在播放的节目
        /// </summary>
        public RECEIVE4110Bind PlayingSong
        {
            get { return playingSong; }
            // No PropertyChanged is raised here, so bound views are not told when the playing item
            // changes.
            set { playingSong = value; }
        }

        /// <summary>
        /// 播放模式
        /// </summary>
        public string MusicPlayMode
        {
            // The default play mode is the string "1", set on the field; any other value must come
            // through this setter, which notifies bindings.
            get { return musicPlayMode; }
            set
            {
                musicPlayMode = value;
                RaisePropertyChanged(() => MusicPlayMode);
            }
        }
        /// <summary>
        /// 节目单编辑模式
        /// </summary>
        public int MusicEditMode
        {
            get { return musicEditMode; }
            // Like PlayingSong, this setter raises no PropertyChanged, so a new edit mode reaches
            // bindings only when they read it again.
            set { musicEditMode = value; }
        }

        #endregion      //背景音乐播放窗口


        /// <summary>
        /// 锁
        /// </summary>
        private static object _lock = new object();
    }
}
