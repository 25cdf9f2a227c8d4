/*
 * Keeps the client's in-memory address book: departments, contacts, the logged-in user, the
 * current selections and several UI collections, all reached through one lazily created shared
 * instance. Server pushes and replies arrive as static AddressBookDI and LoginDI events, and the
 * constructor wires each one to a handler. For single-contact changes, the handlers update the
 * collections, mirror the change into the local contacts table and write a new contacts version.
 * Departments must be filled before contacts, because contacts are bound to departments by looking
 * up DepartmentId in Departments; the 4013 handler rebuilds departments and then either requests a
 * sync or loads contacts from the local table. Both contact-loading paths then rebuild ChatDC's
 * chat list from stored chatting contacts and their records, and finish by sending several
 * requests.
 */
using Common;
using DataBase;
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace DataCache
{
    /// <summary>
    /// RaisePropertyChanged and SendMessage are not defined in this class and are called as
    /// inherited members of DataCacheBase.
    /// </summary>
    public class AddressBookDC : DataCacheBase
    {
        //获得头像的委托
        public delegate void LoadAvatarHandler(ContactInfo contactInfo);
        /// <summary>
        /// Raised for each contact whose avatar should be fetched, including placeholder contacts
        /// built for unknown group senders and the "system" and "group" chat entries; the download
        /// itself is left to subscribers.
        /// </summary>
        public event LoadAvatarHandler LoadAvatar;

        public delegate void UpdateBigAvatarHandler(ContactInfo contactInfo);
        /// <summary>
        /// Raised from the 4015 details handler after every details reply, whether or not
        /// BigAvatarUrl changed.
        /// </summary>
        public event UpdateBigAvatarHandler UpdateBigAvatar;

        /// <summary>
        /// Because the event sources are static, these subscriptions keep this instance reachable
        /// until Clearn removes them. The CollectionChanged hooks keep DepartmentCount and
        /// ContactCount in step with the collections that exist at construction time.
        /// </summary>
        public AddressBookDC()
        {
            AddressBookDI.Event4013 += AddressBookDI_Event4013;
            AddressBookDI.Event4014 += AddressBookDI_Event4014;
            AddressBookDI.Event4015 += AddressBookDI_Event4015;
            AddressBookDI.Event4017 += AddressBookDI_Event4017;
            AddressBookDI.Event4020 += AddressBookDI_Event4020;
            AddressBookDI.Event4021 += AddressBookDI_Event4021;
            AddressBookDI.Event4022 += AddressBookDI_Event4022;
            AddressBookDI.Event4023 += AddressBookDI_Event4023;
            AddressBookDI.Event4024 += AddressBookDI_Event4024;
            AddressBookDI.Event4025 += AddressBookDI_Event4025;
            AddressBookDI.Event4026 += AddressBookDI_Event4026;
            AddressBookDI.Event4066 += AddressBookDI_Event4066;
            LoginDI.Event4001 += LoginDI_Event4001;
            Departments.CollectionChanged += Departments_CollectionChanged;
            Contacts.CollectionChanged += Contacts_CollectionChanged;
        }

        /// <summary>
        /// 登录：the scene's login names the logged-in user's id
        /// </summary>
        private void LoginDI_Event4001(string userId)
        {
            // Only Id is set, on the current LoginUser object; the 4013 and 4014 handlers later
            // swap LoginUser for the address book contact with this Id, so this event must come
            // first for the login user to be recognised.
            LoginUser.Id = userId;
            Host.account = userId;
        }

        /// <summary>
        /// 成员在线状态的推送
        /// </summary>
        /// <param name="r4020s"></param>
        private void AddressBookDI_Event4066(List<RECEIVE4020> r4020s)
        {
            // A null list is ignored; each entry goes through the same update as a single 4020
            // push.
            if (r4020s != null)
            {
                foreach (RECEIVE4020 r in r4020s)
                {
                    UpdateContactOnlineState(r);
                }
            }
        }

        /// <summary>
        /// 通讯录成员集合被修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Contacts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Runs on every add, remove or Clear, so the Clear before a rebuild briefly shows "0";
            // 12 contacts give "12".
            ContactCount = Contacts.Count.ToString();
        }

        /// <summary>
        /// 部门集合被修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Departments_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Same pattern as ContactCount, based on Departments.Count.
            DepartmentCount = Departments.Count.ToString();
        }

        #region 删除成员推送
        /// <summary>
        /// 删除成员推送
        /// </summary>
        /// <param name="userId"></param>
        private void AddressBookDI_Event4026(string userId)
        {
            DeleteContact(userId);
        }
        #endregion

        #region 添加成员推送
        /// <summary>
        /// 添加成员推送
        /// </summary>
        /// <param name="r4025"></param>
        private void AddressBookDI_Event4025(RECEIVE4025 r4025)
        {
            AddContact(r4025);
        }
        #endregion

        #region 删除部门推送
        /// <summary>
        /// 删除部门推送
        /// </summary>
        /// <param name="departmentId"></param>
        private void AddressBookDI_Event4024(string departmentId)
        {
            DeleteDepartment(departmentId);
        }
        #endregion

        #region 修改部门成员推送
        /// <summary>
        /// 修改部门成员推送
        /// </summary>
        /// <param name="r4023"></param>
        private void AddressBookDI_Event4023(RECEIVE4023 r4023)
        {
            UpdateDepartmentContactNum(r4023);
        }
        #endregion

        #region 修改部门名称
        /// <summary>
        /// 修改部门名称
        /// </summary>
        /// <param name="r4022"></param>
        private void AddressBookDI_Event4022(RECEIVE4022 r4022)
        {
            UpdateDepartmentName(r4022);
        }
        #endregion

        #region 添加部门推送
        /// <summary>
        /// 添加部门推送
        /// </summary>
        /// <param name="r4021"></param>
        private void AddressBookDI_Event4021(RECEIVE4021 r4021)
        {
            AddDepartment(r4021);
        }
        #endregion

        #region 成员在线状态推送
        /// <summary>
        /// 成员在线状态推送
        /// </summary>
        /// <param name="r4020"></param>
        private void AddressBookDI_Event4020(RECEIVE4020 r4020)
        {
            UpdateContactOnlineState(r4020);
        }
        #endregion

        #region 成员信息修改推送
        /// <summary>
        /// 成员信息修改推送
        /// </summary>
        /// <param name="r4017"></param>
        private void AddressBookDI_Event4017(RECEIVE4017 r4017)
        {
            UpdateContactInfo(r4017);
        }
        #endregion

        #region 成员详情返回
        /// <summary>
        /// 成员详情返回
        /// </summary>
        /// <param name="r4015"></param>
        private void AddressBookDI_Event4015(RECEIVE4015 r4015)
        {
            try
            {
                // Details are applied only to contacts already in Contacts; a reply for an unknown
                // id is dropped.
                ContactInfo contactInfo = Contacts.FirstOrDefault(p => p.Id == r4015.SUserId);
                if (contactInfo != null)
                {
                    // Gender, flag and job are overwritten on each reply, and nothing here is
                    // written to the local table.
                    contactInfo.Gender = r4015.NSex;
                    contactInfo.Flag = r4015.NFlag;
                    contactInfo.Job = r4015.SJob;
                    //对比大头像地址，如果不同则更新大头像地址
                    if (contactInfo.BigAvatarUrl != r4015.SOriginalPicAdd)
                    {
                        contactInfo.BigAvatarUrl = r4015.SOriginalPicAdd;
                        contactInfo.BigAvatarMd5 = r4015.SOriginalMd5;
                    }
                    // The MD5 is replaced only together with a new URL, but UpdateBigAvatar fires
                    // on every reply for a known contact.
                    if (UpdateBigAvatar != null)
                    {
                        UpdateBigAvatar(contactInfo);
                    }
                    //获取办公区域信息
                    AreaInfo ai = OfficeAreaDC.Instance.Offices.FirstOrDefault(p => p.AreaId == r4015.SMeetingId);
                    if (ai != null)
                    {
                        contactInfo.MyAreaInfo = ai;
                    }
                    else
                    {
                        ai = OfficeAreaDC.Instance.MeetingRooms.FirstOrDefault(p => p.AreaId == r4015.SMeetingId);
                        contactInfo.MyAreaInfo = ai;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the message code and swallowed, so fields already
                // set before the failure stay changed.
                LogHelper.WriteErrorLog("4015：", ex);
            }
        }
        #endregion

        #region 同步通讯录返回
        /// <summary>
        /// 同步通讯录返回
        /// </summary>
        /// <param name="r4014s"></param>
        private void AddressBookDI_Event4014(List<RECEIVE4014> r4014s)
        {
            try
            {
                // Contacts is emptied first, so the lookup below finds an entry only when the same
                // user id appeared earlier in this same list; the later record then overwrites the
                // earlier one's fields.
                Contacts.Clear();
                foreach (RECEIVE4014 r4014 in r4014s)
                {
                    ContactInfo ci = Contacts.FirstOrDefault(p => p.Id == r4014.SUserID);
                    if (ci == null)
                    {
                        ci = new ContactInfo();
                        ci.Id = r4014.SUserID;
                        ci.Name = r4014.SName;
                        ci.Job = r4014.SJob;
                        // GroupTag and SortTag are recomputed from the name by StringHelper
                        // whenever the name is set.
                        ci.GroupTag = StringHelper.GetFirstLetter(r4014.SName);
                        ci.SortTag = StringHelper.GetSortTag(r4014.SName);
                        //对比自己头像地址，如果不同则重新下载头像
                        if (ci.AvatarUrl != r4014.SPicAdd)
                        {
                            // Reached when the held address differs from the pushed one; the MD5
                            // is stored with the URL before LoadAvatar asks subscribers to fetch
                            // the image.
                            ci.AvatarUrl = r4014.SPicAdd;
                            ci.AvatarMD5 = r4014.SFileMD5;
                            LoadAvatar(ci);//下载头像
                        }
                        // Online state, platform, departure flag and department id are taken from
                        // the record in both branches.
                        ci.IsOnline = r4014.BIsOnLine;
                        ci.PlatForm = r4014.SPlatform;
                        ci.IsDeparture = r4014.BIsDeparture;
                        ci.DepartmentId = r4014.SDeptId;
                        // Authority is not read from the record, so it is copied from the previous
                        // LoginUser object before that object is replaced by this contact.
                        if (ci.Id == LoginUser.Id)//登录人信息
                        {
                            ci.Authority = LoginUser.Authority;
                            LoginUser = ci;
                        }
                        Contacts.Add(ci);
                    }
                    else
                    {
                        // Repeated-id branch: the same field updates as for a new contact, but
                        // Authority is not copied and nothing is added to Contacts.
                        ci.Name = r4014.SName;
                        ci.Job = r4014.SJob;
                        ci.GroupTag = StringHelper.GetFirstLetter(r4014.SName);
                        ci.SortTag = StringHelper.GetSortTag(r4014.SName);
                        //对比自己头像地址，如果不同则重新下载头像
                        if (ci.AvatarUrl != r4014.SPicAdd)
                        {
                            ci.AvatarUrl = r4014.SPicAdd;
                            ci.AvatarMD5 = r4014.SFileMD5;
                            LoadAvatar(ci);//下载头像
                        }
                        ci.IsOnline = r4014.BIsOnLine;
                        ci.PlatForm = r4014.SPlatform;
                        ci.IsDeparture = r4014.BIsDeparture;
                        ci.DepartmentId = r4014.SDeptId;
                        if (ci.Id == LoginUser.Id)//登录人信息
                        {
                            LoginUser = ci;
                        }
                    }
                    // Handed to ChatDC for offline messages once for every record in the list,
                    // repeated ids included.
                    ChatDC.Instance.DoOffLineMessage(r4014.SUserID);
                    //绑定成员与部门关系
                    DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == ci.DepartmentId);
                    // Binding relies on Departments having been filled by the 4013 handler; with
                    // no match the contact keeps no department reference, and Contains stops a
                    // repeated id from being listed twice.
                    if (di != null)
                    {
                        ci.MyDepartmentInfo = di;
                        if (!di.MyContacts.Contains(ci))
                        {
                            di.MyContacts.Add(ci);
                        }
                    }
                    //获取登录人的个人信息
                    if (ci.Id == LoginUser.Id)
                    {
                        // Setting SelectContact also marks the item selected and switches
                        // SelectMenu to 1, so the login user becomes the selected member after a
                        // sync.
                        SelectContact = ci;
                    }
                }

                //更新本地通讯录表
                LocalContacts lc = new LocalContacts();
                // The full snapshot replaces the local contacts table; the server version is then
                // written and mirrored into Host.localContactsVersion, so later single-contact
                // changes count up from it.
                lc.ReplaceLocalContacts(Contacts.ToList());
                //更新本地通讯录版本表
                LocalContactsVersion LV = new LocalContactsVersion();
                LV.ReplaceLocalContactsVersion(Host.serverContactsVersion);
                Host.localContactsVersion = Host.serverContactsVersion;

                // The chat list is rebuilt from scratch: the unread count is reset, the selection
                // cleared and the list emptied before it is refilled from the stored chatting
                // contacts.
                CommonDC.Instance.UnReadContacCount = 0;
                ChatDC.Instance.SelectContact = null;
                ChatDC.Instance.Contacts.Clear();
                ChattingContacts chattingContacts = new ChattingContacts();
                List<ContactInfo> chattingContactList = chattingContacts.GetChattingContacts();
                foreach (ContactInfo c in chattingContactList)
                {
                    // A chatting entry that matches a current contact reuses that contact object,
                    // so chat and address book share state; group fields and the unread flag come
                    // from the stored entry.
                    ContactInfo myContact = Contacts.FirstOrDefault(p => p.Id == c.Id);
                    if (myContact != null)
                    {
                        myContact.GroupId = c.GroupId;
                        myContact.GroupName = c.GroupName;
                        myContact.IsUnread = c.IsUnread;
                        if (myContact.IsUnread)
                        {
                            CommonDC.Instance.UnReadContacCount++;
                        }
                        //清楚临时聊天记录
                        myContact.MyChatMessages.Clear();
                        myContact.LastChatMessageTime = DateTime.MinValue;
                        // Each record from GetChatRecord(0, 20) is inserted at index 0, so
                        // MyChatMessages ends up in the reverse of the order returned.
                        List<CHATMESSAGE> chatRecord = new ChatRecord(myContact.Id).GetChatRecord(0, 20);
                        if (chatRecord != null && chatRecord.Count > 0)
                        {
                            foreach (CHATMESSAGE cm in chatRecord)
                            {
                                // Type "1" messages are attributed to LoginUser and type "2" to
                                // the contact with ChatUserId; any other type keeps whatever
                                // MyContact it already had.
                                if (cm.MessageType == "1")
                                {
                                    cm.MyContact = LoginUser;
                                }
                                else if (cm.MessageType == "2")
                                {
                                    cm.MyContact = Contacts.FirstOrDefault(p => p.Id == cm.ChatUserId);
                                }
                                myContact.MyChatMessages.Insert(0, cm);
                            }
                        }
                        // LastChatMessageTime stays at DateTime.MinValue unless at least one
                        // record loaded; an entry with no stored records keeps MinValue even if
                        // the stored entry had a time.
                        if (myContact.MyChatMessages.Count > 0)
                        {
                            myContact.LastChatMessageTime = c.LastChatMessageTime;
                        }
                        // The shared contact object is added, so a change made through either list
                        // is visible in both.
                        ChatDC.Instance.Contacts.Add(myContact);
                    }
                    else
                    {
                        // Entries without a GroupId that are absent from Contacts are one-to-one
                        // chats kept for their history but marked IsDisable; the id "system" gets
                        // the avatar address "system" before the download request.
                        if (string.IsNullOrEmpty(c.GroupId))
                        {
                            c.IsDisable = true;
                            //清楚临时聊天记录
                            c.MyChatMessages.Clear();
                            if (c.Id == "system")
                            {
                                c.AvatarUrl = "system";
                                LoadAvatar(c);//下载头像
                            }
                            else
                            {
                                LoadAvatar(c);//下载头像
                            }

                            List<CHATMESSAGE> chatRecord = new ChatRecord(c.Id).GetChatRecord(0, 20);
                            if (chatRecord != null && chatRecord.Count > 0)
                            {
                                foreach (CHATMESSAGE cm in chatRecord)
                                {
                                    if (cm.MessageType == "1")
                                    {
                                        cm.MyContact = LoginUser;
                                    }
                                    else if (cm.MessageType == "2")
                                    {
                                        // The partner here is the stored entry itself, since no
                                        // address book contact exists to point to.
                                        cm.MyContact = c;
                                    }
                                    c.MyChatMessages.Insert(0, cm);
                                }
                            }
                            ChatDC.Instance.Contacts.Add(c);
                        }
                        else
                        {
                            //清楚临时聊天记录
                            c.MyChatMessages.Clear();
                            ////////////下载群组头像////////////////////
                            c.AvatarUrl = "group";
                            // Group entries always get the avatar address "group" before
                            // LoadAvatar.
                            LoadAvatar(c);//下载头像
                            List<CHATMESSAGE> chatRecord = new ChatRecord(c.Id).GetChatRecord(0, 20);
                            if (chatRecord != null && chatRecord.Count > 0)
                            {
                                foreach (CHATMESSAGE cm in chatRecord)
                                {
                                    if (cm.MessageType == "1")
                                    {
                                        cm.MyContact = LoginUser;
                                    }
                                    else if (cm.MessageType == "2")
                                    {
                                        //群聊主动关闭关闭时，查找是否群成员中有该用户
                                        ContactInfo myuserInfo = Contacts.FirstOrDefault(p => p.Id == cm.SenderId);
                                        // A sender missing from Contacts gets a new ContactInfo
                                        // with the sender's id and name and the avatar address
                                        // "none", built once per message, so every message still
                                        // has a sender.
                                        if (myuserInfo != null)
                                        {
                                            cm.MyContact = myuserInfo;
                                        }
                                        else
                                        {
                                            ContactInfo ri = new ContactInfo();
                                            ri.Id = cm.SenderId;
                                            ri.Name = cm.SenderName;
                                            ri.AvatarUrl = "none";
                                            LoadAvatar(ri);//下载头像
                                            cm.MyContact = ri;
                                        }
                                    }
                                    // Every message in a group entry is flagged IsGroup, the login
                                    // user's own messages included.
                                    cm.IsGroup = true;
                                    c.MyChatMessages.Insert(0, cm);
                                }
                            }
                            ChatDC.Instance.Contacts.Add(c);
                        }
                    }
                }
                // ChatDC's selection was cleared above, so unless something set it during the
                // rebuild, the first chat entry becomes selected; with an empty list nothing is
                // selected.
                if (ChatDC.Instance.SelectContact == null)
                {
                    if (ChatDC.Instance.Contacts.Count > 0)
                    {
                        ChatDC.Instance.SelectContact = ChatDC.Instance.Contacts[0];
                    }
                }
                //连接VoIP
                SendMessage(1054, "");
                //连接视频服务器
                SendMessage(1055, "");
                //连接视频服务器
                SendMessage(1056, "");
                //查询最近会议
                SendMessage(1024, "");
                //电话簿
                SendMessage(1015, "");
            }
            catch (Exception ex)
            {
                // Any exception ends the sync early and is only logged; steps already done, such
                // as the cleared Contacts, remain.
                LogHelper.WriteErrorLog("4014：", ex);
            }
        }
        #endregion

        #region 同步部门结构返回
        /// <summary>
        /// 同步部门结构返回
        /// </summary>
        /// <param name="r4013s"></param>
        private void AddressBookDI_Event4013(List<RECEIVE4013> r4013s)
        {
            // Departments are rebuilt on every 4013 reply; as with contacts, the lookup after
            // Clear only finds an entry when an SDeptId repeats within this list.
            Departments.Clear();
            foreach (RECEIVE4013 r in r4013s)
            {
                DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == r.SDeptId);
                if (di == null)
                {
                    di = new DepartmentInfo();
                    di.ID = r.SDeptId;
                    di.Name = r.SDeptName;
                    // MemberCount is the number followed by the "peopleNum" resource text, so
                    // NUserNum 5 gives "5" plus that text; AddDepartment uses a literal suffix
                    // instead.
                    di.MemberCount = r.NUserNum + Application.Current.Resources["peopleNum"].ToString();
                    Departments.Add(di);
                }
                else
                {
                    di.ID = r.SDeptId;
                    di.Name = r.SDeptName;
                    di.MemberCount = r.NUserNum + Application.Current.Resources["peopleNum"].ToString();
                }
            }

            // With updateLocalContacts set, contacts are requested from the server with code 1053
            // and the flag is cleared, so the next 4013 reply takes the local path; otherwise
            // contacts come from the local table.
            if (Host.updateLocalContacts)
            {
                //发送同步通讯录的请求
                SendMessage(1053, "");
                Host.updateLocalContacts = false;
            }
            else
            {
                // Each stored contact is copied into a fresh ContactInfo, so only id, name, tags,
                // avatar fields and department id are restored; online state, job and platform
                // keep whatever a new ContactInfo holds.
                LocalContacts lc = new LocalContacts();
                //获取本地通讯录成员
                List<ContactInfo> localContactInfos = lc.GetLocalContacts();
                //将本地通讯录加载到通讯录数据缓存
                Contacts.Clear();
                foreach (ContactInfo lo in localContactInfos)
                {
                    ContactInfo nci = new ContactInfo();
                    nci.Id = lo.Id;
                    nci.Name = lo.Name;
                    nci.GroupTag = lo.GroupTag;
                    nci.SortTag = lo.SortTag;
                    nci.AvatarUrl = lo.AvatarUrl;
                    nci.AvatarMD5 = lo.AvatarMD5;
                    // LoadAvatar is raised for every local contact without comparing addresses,
                    // unlike the sync path.
                    LoadAvatar(nci);//下载头像
                    nci.DepartmentId = lo.DepartmentId;

                    // As in the sync path, the old LoginUser's Authority is carried over before
                    // LoginUser is replaced.
                    if (nci.Id == LoginUser.Id)//登录人信息
                    {
                        nci.Authority = LoginUser.Authority;
                        LoginUser = nci;
                    }
                    Contacts.Add(nci);

                    //连线成员放入离线消息缓存中
                    ChatDC.Instance.DoOffLineMessage(nci.Id);
                    //绑定成员与部门关系
                    DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == nci.DepartmentId);
                    if (di != null)
                    {
                        nci.MyDepartmentInfo = di;
                        if (!di.MyContacts.Contains(nci))
                        {
                            di.MyContacts.Add(nci);
                        }
                    }
                    //获取登录人的个人信息
                    if (nci.Id == LoginUser.Id)
                    {
                        SelectContact = nci;
                    }
                }

                // From here on, the chat-list rebuild, the fallback selection and the trailing
                // requests repeat the sync handler step for step.
                CommonDC.Instance.UnReadContacCount = 0;
                ChatDC.Instance.SelectContact = null;
                ChatDC.Instance.Contacts.Clear();
                ChattingContacts chattingContacts = new ChattingContacts();
                List<ContactInfo> chattingContactList = chattingContacts.GetChattingContacts();
                foreach (ContactInfo c in chattingContactList)
                {
                    ContactInfo myContact = Contacts.FirstOrDefault(p => p.Id == c.Id);
                    if (myContact != null)
                    {
                        myContact.GroupId = c.GroupId;
                        myContact.GroupName = c.GroupName;
                        myContact.IsUnread = c.IsUnread;
                        if (myContact.IsUnread)
                        {
                            CommonDC.Instance.UnReadContacCount++;
                        }
                        //清楚临时聊天记录
                        myContact.MyChatMessages.Clear();
                        myContact.LastChatMessageTime = DateTime.MinValue;
                        List<CHATMESSAGE> chatRecord = new ChatRecord(myContact.Id).GetChatRecord(0, 20);
                        if (chatRecord != null && chatRecord.Count > 0)
                        {
                            foreach (CHATMESSAGE cm in chatRecord)
                            {
                                if (cm.MessageType == "1")
                                {
                                    cm.MyContact = LoginUser;
                                }
                                else if (cm.MessageType == "2")
                                {
                                    cm.MyContact = Contacts.FirstOrDefault(p => p.Id == cm.ChatUserId);
                                }
                                myContact.MyChatMessages.Insert(0, cm);
                            }
                        }
                        if (myContact.MyChatMessages.Count > 0)
                        {
                            myContact.LastChatMessageTime = c.LastChatMessageTime;
                        }
                        ChatDC.Instance.Contacts.Add(myContact);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(c.GroupId))
                        {
                            c.IsDisable = true;
                            //清楚临时聊天记录
                            c.MyChatMessages.Clear();

                            if (c.Id == "system")
                            {
                                c.AvatarUrl = "system";
                                LoadAvatar(c);//下载头像
                            }
                            else
                            {
                                LoadAvatar(c);//下载头像
                            }

                            List<CHATMESSAGE> chatRecord = new ChatRecord(c.Id).GetChatRecord(0, 20);
                            if (chatRecord != null && chatRecord.Count > 0)
                            {
                                foreach (CHATMESSAGE cm in chatRecord)
                                {
                                    if (cm.MessageType == "1")
                                    {
                                        cm.MyContact = LoginUser;
                                    }
                                    else if (cm.MessageType == "2")
                                    {
                                        cm.MyContact = c;
                                    }
                                    c.MyChatMessages.Insert(0, cm);
                                }
                            }
                            ChatDC.Instance.Contacts.Add(c);
                        }
                        else
                        {
                            //清楚临时聊天记录
                            c.MyChatMessages.Clear();
                            ////////////下载群组头像////////////////////
                            c.AvatarUrl = "group";
                            LoadAvatar(c);//下载头像
                            List<CHATMESSAGE> chatRecord = new ChatRecord(c.Id).GetChatRecord(0, 20);
                            if (chatRecord != null && chatRecord.Count > 0)
                            {
                                foreach (CHATMESSAGE cm in chatRecord)
                                {
                                    if (cm.MessageType == "1")
                                    {
                                        cm.MyContact = LoginUser;
                                    }
                                    else if (cm.MessageType == "2")
                                    {
                                        //群聊主动关闭关闭时，查找是否群成员中有该用户
                                        ContactInfo myuserInfo = Contacts.FirstOrDefault(p => p.Id == cm.SenderId);
                                        if (myuserInfo != null)
                                        {
                                            cm.MyContact = myuserInfo;
                                        }
                                        else
                                        {
                                            ContactInfo ri = new ContactInfo();
                                            ri.Id = cm.SenderId;
                                            ri.Name = cm.SenderName;
                                            ri.AvatarUrl = "none";
                                            LoadAvatar(ri);//下载头像
                                            cm.MyContact = ri;
                                        }
                                    }
                                    cm.IsGroup = true;
                                    c.MyChatMessages.Insert(0, cm);
                                }
                            }
                            ChatDC.Instance.Contacts.Add(c);
                        }
                    }
                }

                if (ChatDC.Instance.SelectContact == null)
                {
                    if (ChatDC.Instance.Contacts.Count > 0)
                    {
                        ChatDC.Instance.SelectContact = ChatDC.Instance.Contacts[0];
                    }
                }
                //连接VoIP
                SendMessage(1054, "");
                //连接视频服务器
                SendMessage(1055, "");
                //连接视频服务器
                SendMessage(1056, "");
                //查询最近会议
                SendMessage(1024, "");
                //电话簿
                SendMessage(1015, "");
            }
        }
        #endregion

        #region 通讯录数据缓存单例
        /// <summary>
        /// _lock guards only the first creation in Instance; Clearn resets instance to null, so the
        /// next Instance access builds a fresh cache with new subscriptions.
        /// </summary>
        private static object _lock = new object();
        private static AddressBookDC instance;

        public static AddressBookDC Instance
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once an instance exists,
                // and the inner test stops two threads that both saw null from building two
                // instances.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new AddressBookDC();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Detaches every handler the constructor attached to the static event sources, then drops
        /// the shared instance; the next Instance call starts with new, empty collections.
        /// </summary>
        public static void Clearn()
        {
            AddressBookDI.Event4013 -= Instance.AddressBookDI_Event4013;
            AddressBookDI.Event4014 -= Instance.AddressBookDI_Event4014;
            AddressBookDI.Event4015 -= Instance.AddressBookDI_Event4015;
            AddressBookDI.Event4017 -= Instance.AddressBookDI_Event4017;
            AddressBookDI.Event4020 -= Instance.AddressBookDI_Event4020;
            AddressBookDI.Event4021 -= Instance.AddressBookDI_Event4021;
            AddressBookDI.Event4022 -= Instance.AddressBookDI_Event4022;
            AddressBookDI.Event4023 -= Instance.AddressBookDI_Event4023;
            AddressBookDI.Event4024 -= Instance.AddressBookDI_Event4024;
            AddressBookDI.Event4025 -= Instance.AddressBookDI_Event4025;
            AddressBookDI.Event4026 -= Instance.AddressBookDI_Event4026;
            AddressBookDI.Event4066 -= Instance.AddressBookDI_Event4066;
            LoginDI.Event4001 -= Instance.LoginDI_Event4001;
            instance = null;
        }
        #region 成员属性

        #region 登录人信息
        /// <summary>
        /// Starts as an empty ContactInfo whose Id is set by the login event; contact loading later
        /// swaps in the matching address book object, so any code still holding the old reference
        /// keeps the pre-load object.
        /// </summary>
        private ContactInfo loginUser = new ContactInfo();
        public ContactInfo LoginUser
        {
            get { return loginUser; }
            set
            {
                loginUser = value;
                RaisePropertyChanged(() => LoginUser);
            }
        }
        #endregion

        #region 部门
        /// <summary>
        /// Replacing the collection raises PropertyChanged, but the constructor's CollectionChanged
        /// hook stays on the collection that existed at construction, so DepartmentCount follows
        /// only that one.
        /// </summary>
        private ObservableCollection<DepartmentInfo> departments = new ObservableCollection<DepartmentInfo>();
        /// <summary>
        /// 部门
        /// </summary>
        public ObservableCollection<DepartmentInfo> Departments
        {
            get { return departments; }
            set
            {
                departments = value;
                RaisePropertyChanged(() => Departments);
            }
        }
        #endregion

        #region 选中部门
        private DepartmentInfo selectDepartment;
        /// <summary>
        /// 选中部门
        /// </summary>
        public DepartmentInfo SelectDepartment
        {
            get { return selectDepartment; }
            set
            {
                // The previous department is reset to state 0 only when a different one is chosen;
                // the new one gets state 3, and choosing the same department again just sets 3
                // again.
                if (selectDepartment != null)
                {
                    if (selectDepartment != value)
                    {
                        selectDepartment.DepartmentItemSelectState = 0;
                    }
                }
                selectDepartment = value;
                if (selectDepartment != null)
                {
                    selectDepartment.DepartmentItemSelectState = 3;
                }
                RaisePropertyChanged(() => SelectDepartment);
                // Every assignment, including null, switches SelectMenu to 0.
                SelectMenu = 0;
            }
        }
        #endregion

        #region 成员
        private ObservableCollection<ContactInfo> contacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 成员
        /// </summary>
        public ObservableCollection<ContactInfo> Contacts
        {
            get { return contacts; }
            set
            {
                contacts = value;
                RaisePropertyChanged(() => Contacts);
            }
        }
        #endregion

        #region 选中成员
        private ContactInfo selectContact;
        /// <summary>
        /// 选中成员
        /// </summary>
        public ContactInfo SelectContact
        {
            get { return selectContact; }
            set
            {
                // Mirrors SelectDepartment: the previous contact is reset to 0 when a different
                // one is chosen, and the new one is set to 3.
                if (selectContact != null)
                {
                    if (selectContact != value)
                    {
                        selectContact.ContactItemSelectState = 0;
                    }
                }
                selectContact = value;
                if (selectContact != null)
                {
                    selectContact.ContactItemSelectState = 3;
                }
                RaisePropertyChanged(() => SelectContact);
                // Every assignment switches SelectMenu to 1, so the loading handlers and
                // DeleteContact, which set SelectContact, also change the menu.
                SelectMenu = 1;
            }
        }
        #endregion

        #region 选中菜单
        /// <summary>
        /// Starts at 1, matching the member view before any selection is made.
        /// </summary>
        private int selectMenu = 1;
        /// <summary>
        /// 选中菜单（0:部门,1:成员）
        /// </summary>
        public int SelectMenu
        {
            get { return selectMenu; }
            set
            {
                selectMenu = value;
                RaisePropertyChanged(() => SelectMenu);
            }
        }
        #endregion

        #region 转发成员
        private ObservableCollection<ContactInfo> forwardContacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 转发成员
        /// </summary>
        public ObservableCollection<ContactInfo> ForwardContacts
        {
            get { return forwardContacts; }
            set
            {
                forwardContacts = value;
                RaisePropertyChanged(() => ForwardContacts);
            }
        }
        #endregion

        #region 转发群组
        private ObservableCollection<ContactInfo> forwardGroups = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 转发群组
        /// </summary>
        public ObservableCollection<ContactInfo> ForwardGroups
        {
            get { return forwardGroups; }
            set
            {
                forwardGroups = value;
                RaisePropertyChanged(() => ForwardGroups);
            }
        }
        #endregion

        #region 选中转发数量
        private int selectForwardCount = 0;
        /// <summary>
        /// 选中转发数量
        /// </summary>
        public int SelectForwardCount
        {
            get { return selectForwardCount; }
            set
            {
                selectForwardCount = value;
                RaisePropertyChanged(() => SelectForwardCount);
            }
        }
        #endregion

        #region 群聊成员
        private ObservableCollection<ContactInfo> groupContacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 群聊成员
        /// </summary>
        public ObservableCollection<ContactInfo> GroupContacts
        {
            get { return groupContacts; }
            set
            {
                groupContacts = value;
                RaisePropertyChanged(() => GroupContacts);
            }
        }
        #region 选中群聊成员数量
        private int selectGroupCount = 0;
        /// <summary>
        /// 选中群聊成员数量 
        /// </summary>
        public int SelectGroupCount
        {
            get { return selectGroupCount; }
            set
            {
                selectGroupCount = value;
                RaisePropertyChanged(() => SelectGroupCount);
            }
        }

        private ObservableCollection<ContactInfo> groupEditContacts = new ObservableCollection<ContactInfo>();
        /// <summary>
        /// 群聊编辑成员
        /// </summary>
        public ObservableCollection<ContactInfo> GroupEditContacts
        {
            get { return groupEditContacts; }
            set
            {
                groupEditContacts = value;
                RaisePropertyChanged(() => GroupEditContacts);
            }
        }
        #endregion

        #endregion

        #region 部门人数
        /// <summary>
        /// Holds Departments.Count as a string, written by the CollectionChanged handler; starts at
        /// "0".
        /// </summary>
        private string departmentCount = "0";
        /// <summary>
        /// 部门数
        /// </summary>
        public string DepartmentCount
        {
            get { return departmentCount; }
            set
            {
                departmentCount = value;
                RaisePropertyChanged(() => DepartmentCount);
            }
        }
        #endregion

        #region 成员人数
        private string contactCount = "0";
        /// <summary>
        /// 成员数
        /// </summary>
        public string ContactCount
        {
            get { return contactCount; }
            set
            {
                contactCount = value;
                RaisePropertyChanged(() => ContactCount);
            }
        }
        #endregion

        #endregion

        #region 成员方法
        /// <summary>
        /// 更新成员的在线状态
        /// </summary>
        /// <param name="r4020"></param>
        public void UpdateContactOnlineState(RECEIVE4020 r4020)
        {
            // Unknown user ids are ignored; only online state, platform and departure flag change,
            // and the local table is left untouched.
            ContactInfo ci = Contacts.FirstOrDefault(p => p.Id == r4020.SUserID);
            if (ci != null)
            {
                ci.IsOnline = r4020.BIsOnLine;
                ci.PlatForm = r4020.SPlatform;
                ci.IsDeparture = r4020.BIsDeparture;
            }
        }

        /// <summary>
        /// 增加部门
        /// </summary>
        /// <param name="r4021"></param>
        public void AddDepartment(RECEIVE4021 r4021)
        {
            // Adds a department with no members and no check for an existing ID; members are bound
            // later by the 4023 or contact handlers.
            DepartmentInfo di = new DepartmentInfo();
            di.ID = r4021.SDeptId;
            di.Name = r4021.SDeptName;
            // The suffix is the literal "人" here, so NUserNum 3 gives "3人", while the 4013 rebuild
            // uses the "peopleNum" resource.
            di.MemberCount = r4021.NUserNum + "人";
            Departments.Add(di);
        }

        /// <summary>
        /// 更新部门名称
        /// </summary>
        /// <param name="r4022"></param>
        public void UpdateDepartmentName(RECEIVE4022 r4022)
        {
            DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == r4022.SDeptId);
            if (di != null)
            {
                di.Name = r4022.SDeptName;
            }
        }

        /// <summary>
        /// 更新部门人数
        /// </summary>
        /// <param name="r4023"></param>
        public void UpdateDepartmentContactNum(RECEIVE4023 r4023)
        {
            // Membership is replaced as a whole: each current member is unbound (DepartmentId
            // emptied, reference cleared), then each listed user id found in Contacts is bound
            // here, and unknown ids are skipped.
            DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == r4023.SDeptId);
            if (di != null)
            {
                //清除所有原有部门下的联系人
                foreach (ContactInfo item in di.MyContacts)
                {
                    item.DepartmentId = "";
                    item.MyDepartmentInfo = null;
                }
                di.MyContacts.Clear();
                //重新绑定联系人和部门的关系
                if (r4023.TMemberList != null)
                {
                    foreach (string userId in r4023.TMemberList)
                    {
                        ContactInfo ci = Contacts.FirstOrDefault(p => p.Id == userId);
                        if (ci != null)
                        {
                            // A member of another department leaves that department's list.
                            if (ci.MyDepartmentInfo != null)
                            {
                                ci.MyDepartmentInfo.MyContacts.Remove(ci);
                            }
                            // Listing users A and B, where B belonged to department X, leaves X
                            // without B and this department with exactly A and B, in list order.
                            ci.DepartmentId = r4023.SDeptId;
                            ci.MyDepartmentInfo = di;
                            di.MyContacts.Add(ci);
                        }
                    }
                }
                //刷新未分配部门
                RefreshNoDepartment();
            }
        }

        /// <summary>
        /// 删除部门
        /// </summary>
        /// <param name="departmentId"></param>
        public void DeleteDepartment(string departmentId)
        {
            // Members are unbound before the department is removed, so none keep a reference to
            // it; RefreshNoDepartment then gathers them into the department with an empty ID, if
            // one exists.
            DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == departmentId);
            if (di != null)
            {
                //清除所有原有部门下的联系人
                foreach (ContactInfo item in di.MyContacts)
                {
                    item.DepartmentId = "";
                    item.MyDepartmentInfo = null;
                }
                di.MyContacts.Clear();
                Departments.Remove(di);
                //刷新未分配部门
                RefreshNoDepartment();
            }
        }

        /// <summary>
        /// 刷新未分配部门
        /// </summary>
        private void RefreshNoDepartment()
        {
            // Does nothing unless a department with an empty ID exists; otherwise every contact
            // whose DepartmentId is empty is bound to it and its member list is rebuilt.
            DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == "");
            if (di != null)
            {
                // unassignedContacts is a deferred LINQ query, evaluated again by each foreach;
                // assigning di.ID keeps DepartmentId empty, so both loops see the same contacts.
                IEnumerable<ContactInfo> unassignedContacts = Contacts.Where(p => p.DepartmentId == "");
                foreach (ContactInfo item in unassignedContacts)
                {
                    item.DepartmentId = di.ID;
                    item.MyDepartmentInfo = di;
                }
                di.MyContacts.Clear();
                foreach (ContactInfo item in unassignedContacts)
                {
                    di.MyContacts.Add(item);
                }
            }
        }

        /// <summary>
        /// 增加成员
        /// </summary>
        /// <param name="r4025"></param>
        public void AddContact(RECEIVE4025 r4025)
        {
            // Always builds and adds a new ContactInfo, even when the id is already in Contacts,
            // and compares avatar addresses against this fresh object.
            ContactInfo ci = new ContactInfo();
            ci.Id = r4025.SUserID;
            //对比自己头像地址，如果不同则重新下载头像
            if (ci.AvatarUrl != r4025.SPicAdd)
            {
                ci.AvatarUrl = r4025.SPicAdd;
                ci.AvatarMD5 = r4025.SFileMD5;
                LoadAvatar(ci);//下载头像
            }
            ci.IsOnline = r4025.BIsOnLine;
            ci.PlatForm = r4025.SPlatform;
            ci.IsDeparture = r4025.BIsDeparture;
            ci.DepartmentId = r4025.SDeptId;
            ci.Name = r4025.SName;
            ci.Job = r4025.SJob;
            ci.GroupTag = StringHelper.GetFirstLetter(r4025.SName);
            ci.SortTag = StringHelper.GetSortTag(r4025.SName);
            //绑定成员与部门的关系
            DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == r4025.SDeptId);
            // Binding needs the department ID to be present in Departments; otherwise the contact
            // is added without a department reference.
            if (di != null)
            {
                if (di.MyContacts != null)
                {
                    di.MyContacts.Add(ci);
                }
                else
                {
                    di.MyContacts.Clear();
                    di.MyContacts.Add(ci);
                }
                ci.MyDepartmentInfo = di;
            }
            Contacts.Add(ci);
            //新增本地通讯录表
            LocalContacts lc = new LocalContacts();
            // The contact is inserted into the local table, and the version table gets
            // Host.localContactsVersion + 1 (7 becomes 8); Host.localContactsVersion itself is not
            // changed here.
            lc.InsertLocalContact(ci);
            //更新本地通讯录版本表
            LocalContactsVersion LV = new LocalContactsVersion();
            LV.ReplaceLocalContactsVersion(Host.localContactsVersion + 1);
        }

        /// <summary>
        /// 删除成员
        /// </summary>
        /// <param name="userId"></param>
        public void DeleteContact(string userId)
        {
            // Removal from the address book, the chat list and the selected group are separate
            // steps keyed by userId, so the later two run even when the user is not in Contacts.
            ContactInfo ci = Contacts.FirstOrDefault(c => c.Id == userId);
            if (ci != null)
            {
                Contacts.Remove(ci);
                if (ci.MyDepartmentInfo != null)
                {
                    ci.MyDepartmentInfo.MyContacts.Remove(ci);
                }
                // IsDisable is set when the contact is in the chat list; the block below then
                // removes the chat entry with the same id.
                if (ChatDC.Instance.Contacts.Contains(ci))
                {
                    ci.IsDisable = true;
                }
                //删除本地通讯录表
                LocalContacts lc = new LocalContacts();
                lc.DeleteLocalContact(ci.Id);
                //更新本地通讯录版本表
                LocalContactsVersion LV = new LocalContactsVersion();
                LV.ReplaceLocalContactsVersion(Host.localContactsVersion + 1);
            }
            //删除正在聊天成员
            ContactInfo ct = ChatDC.Instance.Contacts.FirstOrDefault(p => p.Id == userId);
            // Clears the entry's messages and time, selects the first remaining chat entry in this
            // cache's SelectContact (or null), and deletes the stored chatting entry and its chat
            // record.
            if (ct != null)
            {
                ct.MyChatMessages.Clear();
                ct.LastChatMessageTime = DateTime.MinValue;
                ChatDC.Instance.Contacts.Remove(ct);
                if (ChatDC.Instance.Contacts.Count > 0)
                {
                    SelectContact = ChatDC.Instance.Contacts[0];
                }
                else
                {
                    SelectContact = null;
                }
                ChattingContacts cc = new ChattingContacts();
                cc.DeleteChattingContacts(ct.Id);
                ChatRecord cr = new ChatRecord(ct.Id);
                cr.ClearChatRecord();
            }
            //删除群内成员
            if (ChatDC.Instance.SelectContact != null)
            {
                // Only the chat currently selected in ChatDC is searched; the count label is
                // rebuilt as the remaining size in parentheses, so 4 members left gives "(4)".
                ContactInfo groupMember = ChatDC.Instance.SelectContact.GroupContacts.FirstOrDefault(p => p.Id == userId);
                if (groupMember != null)
                {
                    ChatDC.Instance.SelectContact.GroupContacts.Remove(groupMember);
                    ChatDC.Instance.SelectContact.GroupContactsCount = "(" + ChatDC.Instance.SelectContact.GroupContacts.Count + ")";
                }
            }
        }

        /// <summary>
        /// 修改成员信息
        /// </summary>
        /// <param name="r4017"></param>
        public void UpdateContactInfo(RECEIVE4017 r4017)
        {
            // Unknown ids are ignored. The contact is taken out of its old department's list
            // before the new one is looked up, so a move from X to Y leaves it only in Y's list.
            ContactInfo ci = Contacts.FirstOrDefault(p => p.Id == r4017.SUserID);
            if (ci != null)
            {
                ci.Name = r4017.SName;
                //对比自己头像地址，如果不同则重新下载头像
                if (ci.AvatarUrl != r4017.SPicAdd)
                {
                    ci.AvatarUrl = r4017.SPicAdd;
                    ci.AvatarMD5 = r4017.SFileMD5;
                    LoadAvatar(ci);//下载头像
                }
                ci.GroupTag = StringHelper.GetFirstLetter(r4017.SName);
                ci.SortTag = StringHelper.GetSortTag(r4017.SName);
                ci.DepartmentId = r4017.SDeptId;
                if (ci.MyDepartmentInfo != null)
                {
                    ci.MyDepartmentInfo.MyContacts.Remove(ci);
                }
                DepartmentInfo di = Departments.FirstOrDefault(p => p.ID == r4017.SDeptId);
                // If the new SDeptId is not in Departments, the contact ends up in no department
                // list.
                if (di != null)
                {
                    ci.MyDepartmentInfo = di;
                    if (!di.MyContacts.Contains(ci))
                    {
                        di.MyContacts.Add(ci);
                    }
                }
                //修改本地通讯录表
                LocalContacts lc = new LocalContacts();
                // The local row is updated, and the version table again receives
                // Host.localContactsVersion + 1.
                lc.UpdateLocalContact(ci);
                //更新本地通讯录版本表
                LocalContactsVersion LV = new LocalContactsVersion();
                LV.ReplaceLocalContactsVersion(Host.localContactsVersion + 1);
            }
        }

        #endregion
    }
}
