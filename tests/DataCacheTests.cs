/*
 * Feeds raw payload strings to the DI classes' ExecuteEvent methods and checks the events they
 * raise and the state left in the DC singletons and the database. Most tests subscribe handlers to
 * static events, call ExecuteEvent with JSON or a bare string, and then unsubscribe before
 * asserting, so a failed assertion cannot leave a handler attached. The events, singletons, Host
 * fields and the DataCacheBase.PipeSend hook are process-wide. Tests therefore remove the
 * contacts, chats, departments and handlers they add, or call Clearn to get a fresh singleton.
 * Stored data goes to the temp database that the module initializer set up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using DataBase;
using DataCache;
using Entity;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The DI events and DC singletons are static: tests that use them share one collection, so
    /// they never run at the same time.
    /// </summary>
    [Collection("DataCache")]
    public class DataCacheTests
    {
        [Fact]
        public void CommonDIRaisesBareStringAndParsedEvents()
        {
            int logins = 0; string language = null; RECEIVE4009 r4009 = null;
            CommonDI.Handler1 h1 = () => logins++;
            CommonDI.Handler4093 h4093 = s => language = s;
            CommonDI.Handler4009 h4009 = r => r4009 = r;
            CommonDI.Event1 += h1; CommonDI.Event4093 += h4093; CommonDI.Event4009 += h4009;

            // ExecuteEvent1 takes no payload and ExecuteEvent4093 passes its string through
            // unparsed. ExecuteEvent4009 deserializes JSON into RECEIVE4009, mapping "sUserID" to
            // SUserID, "nSex" to NSex and the array to TAuthId.
            new CommonDI().ExecuteEvent1();
            new CommonDI().ExecuteEvent4093("1");
            new CommonDI().ExecuteEvent4009("{\"sUserID\":\"u1\",\"nSex\":2,\"tAuthId\":[\"a\",\"b\"]}");
            // Malformed JSON makes the JsonException propagate to the caller instead of being
            // swallowed, and no event is raised.
            Assert.ThrowsAny<JsonException>(() => new CommonDI().ExecuteEvent4009("{bad"));

            // Unsubscribing before the asserts means a failing assert cannot leave handlers on the
            // static events for later tests.
            CommonDI.Event1 -= h1; CommonDI.Event4093 -= h4093; CommonDI.Event4009 -= h4009;
            Assert.Equal(1, logins);
            Assert.Equal("1", language);
            Assert.Equal("u1", r4009.SUserID);
            Assert.Equal(2, r4009.NSex);
            Assert.Equal(new[] { "a", "b" }, r4009.TAuthId);
        }

        [Fact]
        public void ClearingTheCachesDeletesTheirFilesOnly()
        {
            var path = AppDataPathHelper.Instance;
            // Forces the CommonDC singleton to be created before the cache files are written and
            // the events are raised.
            _ = CommonDC.Instance;
            // Writes a small file named c.bin into a cache folder and returns its path, so each
            // folder gets one file that can be checked afterwards.
            string Put(string folder) { string f = Path.Combine(folder, "c.bin"); File.WriteAllText(f, "x"); return f; }
            string sent = Put(path.FileUpLoadDocument), shot = Put(path.TempImage), update = Put(path.AppUpdateImage), avatar = Put(path.Image);
            // Saving settings puts the database in the Data folder. The snapshot taken next is
            // compared after both events to show that the Data folder is left untouched.
            new SystemConfiguration().ReplaceSystemConfiguration(new SYSTEMSETTING());
            var data = Directory.GetFiles(path.Data);
            // An absent cache folder is no error: the folders after it are still emptied.
            Directory.Delete(path.TempCaptureImage, true);

            // 4040 empties only the upload-document cache; the temp image is still there
            // afterwards. 4041 then empties the temp and update image folders and leaves the
            // avatar image folder alone.
            new CommonDI().ExecuteEvent4040();
            Assert.False(File.Exists(sent));
            Assert.True(File.Exists(shot));
            new CommonDI().ExecuteEvent4041();
            Assert.False(File.Exists(shot) || File.Exists(update));
            Assert.True(File.Exists(avatar));
            Assert.NotEmpty(data);
            Assert.Equal(data, Directory.GetFiles(path.Data));
            // Recreates the folder deleted above, so later tests find it again.
            FileHelper.CreatePath(path.TempCaptureImage);
        }

        [Fact]
        public void ChatDIParsesChatPayloads()
        {
            RECEIVE4016 r4016 = null; RECEIVE4080 r4080 = null; string r4028 = null;
            ChatDI.Handler4016 h4016 = r => r4016 = r;
            ChatDI.Handler4080 h4080 = r => r4080 = r;
            ChatDI.Handler4028 h4028 = s => r4028 = s;
            ChatDI.Event4016 += h4016; ChatDI.Event4080 += h4080; ChatDI.Event4028 += h4028;

            // The quotes inside sMessage check that the text arrives unchanged. 4028 passes its
            // bare string straight to the handler.
            new ChatDI().ExecuteEvent4016("{\"sUserID\":\"u1\",\"sSendTime\":\"2026-01-01 10:00\",\"sMessage\":\"hi 'you'\"}");
            new ChatDI().ExecuteEvent4080("{\"sGroupID\":\"g1\",\"sGroupName\":\"T\",\"tUserList\":[\"u1\",\"u2\"]}");
            new ChatDI().ExecuteEvent4028("x");

            ChatDI.Event4016 -= h4016; ChatDI.Event4080 -= h4080; ChatDI.Event4028 -= h4028;
            Assert.Equal("u1", r4016.SUserID);
            Assert.Equal("hi 'you'", r4016.SMessage);
            Assert.Equal(new[] { "u1", "u2" }, r4080.TUserList);
            Assert.Equal("x", r4028);
        }

        [Fact]
        public void LoginSettingAndVoiceDIParsePayloads()
        {
            RECEIVE3999 r3999 = null; int logouts = 0; string[] songs = null;
            LoginDI.Handler3999 h3999 = r => r3999 = r;
            LoginDI.Handler4002 h4002 = () => logouts++;
            SettingDI.Handler4091 h4091 = n => songs = n;
            LoginDI.Event3999 += h3999; LoginDI.Event4002 += h4002; SettingDI.Event4091 += h4091;

            // "bIsUpDate" maps to IsUpDate and "sUpDateHttp" maps to FileUri, as asserted below.
            new LoginDI().ExecuteEvent3999("{\"bIsUpDate\":true,\"bIsCoerceUpDate\":false,\"sUpDateHttp\":\"http://u\",\"sFileMD5\":\"m\"}");
            new LoginDI().ExecuteEvent4002();
            // 4091 takes a JSON array of strings and hands the handler a string array.
            new SettingDI().ExecuteEvent4091("[\"a.mp3\",\"b.mp3\"]");

            LoginDI.Event3999 -= h3999; LoginDI.Event4002 -= h4002; SettingDI.Event4091 -= h4091;
            Assert.True(r3999.IsUpDate);
            Assert.Equal("http://u", r3999.FileUri);
            Assert.Equal(1, logouts);
            Assert.Equal(new[] { "a.mp3", "b.mp3" }, songs);
        }

        [Fact]
        public void ContactListBuildsContactsStoresThemAndDeliversHeldMessagesAsUnread()
        {
            // Removes every stored chat first, so the single chat asserted below can only come
            // from the held message.
            foreach (var c in new ChattingContacts().GetChattingContacts()) new ChattingContacts().DeleteChattingContacts(c.Id);
            var sent = new List<int>();
            // Replaces the outgoing pipe with a recorder, so the exact order of sent codes can be
            // checked.
            DataCacheBase.PipeSend = (code, data) => sent.Add(code);
            var avatars = new List<string>();
            // Records which contacts asked for an avatar load.
            AddressBookDC.LoadAvatarHandler load = c => avatars.Add(c.Id);
            AddressBookDC.Instance.LoadAvatar += load;
            // The server version set here ends up as both the stored version and
            // Host.localContactsVersion once the list is handled.
            Host.serverContactsVersion = 7;
            // Holds one offline message for "u2" so that the contact list can deliver it once "u2"
            // exists.
            ChatDC.Instance.OffLineMessages["u2"] = new List<CHATMESSAGE> { new CHATMESSAGE { Id = "m1", ChatUserId = "u2", MessageType = "2", TxtMessage = "hi" } };

            // Only "u1" has an "sPicAdd", so only "u1" raises LoadAvatar. The apostrophe in
            // "O'Neil" checks that the stored name is kept as given.
            new AddressBookDI().ExecuteEvent4014("[{\"sUserID\":\"u1\",\"sName\":\"O'Neil\",\"sPicAdd\":\"p\",\"bIsOnLine\":true},{\"sUserID\":\"u2\",\"sName\":\"Bob\"}]");

            var book = AddressBookDC.Instance;
            Assert.Equal(new[] { "u1", "u2" }, book.Contacts.Select(p => p.Id));
            Assert.Equal(new[] { "u1" }, avatars);
            Assert.Equal(new[] { "O'Neil", "Bob" }, new LocalContacts().GetLocalContacts().OrderBy(p => p.Id).Select(p => p.Name));
            Assert.Equal(7, new LocalContactsVersion().GetLocalContactsVersion());
            Assert.Equal(7, Host.localContactsVersion);
            // The held message became an unread chat with u2 through the stored chat list.
            var chat = Assert.Single(ChatDC.Instance.Contacts);
            // The chat entry is the same object as the address-book contact, not a copy.
            Assert.Same(book.Contacts[1], chat);
            Assert.True(chat.IsUnread);
            Assert.Equal("hi", Assert.Single(chat.MyChatMessages).TxtMessage);
            Assert.Same(chat, ChatDC.Instance.SelectContact);
            Assert.Equal(1, CommonDC.Instance.UnReadContacCount);
            // The held messages are drained once they are delivered.
            Assert.Empty(ChatDC.Instance.OffLineMessages);
            // Pins both the set of codes sent through the pipe and their order.
            Assert.Equal(new[] { 1054, 1055, 1056, 1024, 1015 }, sent);

            // A pushed contact and its removal keep the stored list and version in step.
            new AddressBookDI().ExecuteEvent4025("{\"sUserID\":\"u3\",\"sName\":\"Cy\",\"sPicAdd\":\"q\"}");
            Assert.Contains("u3", new LocalContacts().GetLocalContacts().Select(p => p.Id));
            Assert.Equal(8, new LocalContactsVersion().GetLocalContactsVersion());
            // 4026 takes the bare user id and removes the contact from both the store and the
            // in-memory list.
            new AddressBookDI().ExecuteEvent4026("u3");
            Assert.DoesNotContain("u3", new LocalContacts().GetLocalContacts().Select(p => p.Id));
            Assert.DoesNotContain("u3", book.Contacts.Select(p => p.Id));

            // Cleanup detaches the handler, clears the pipe hook, and deletes the chat and its
            // messages so that later tests start clean.
            AddressBookDC.Instance.LoadAvatar -= load;
            DataCacheBase.PipeSend = null;
            new ChattingContacts().DeleteChattingContacts("u2");
            new ChatRecord("u2").ClearChatRecord();
        }

        [Fact]
        public void SceneLoginNamesTheUserThatTheContactSyncThenFinds()
        {
            // A new login after a logout: the cache is made again, then 4001 names the user.
            AddressBookDC.Clearn();
            // Clearn discards the singleton, so the reference is taken only afterwards; an earlier
            // reference would point at the discarded instance.
            var book = AddressBookDC.Instance;
            // 4001 names the login id before the contact list arrives. 4014 then matches that id
            // to set LoginUser to the contact object from the list.
            new LoginDI().ExecuteEvent4001("me-1");
            new AddressBookDI().ExecuteEvent4014("[{\"sUserID\":\"other-1\",\"sName\":\"Al\"},{\"sUserID\":\"me-1\",\"sName\":\"Me\"}]");

            Assert.Same(book.Contacts.Single(p => p.Id == "me-1"), book.LoginUser);
            Assert.Equal("me-1", Host.account);
            // Resets the singleton again, so later tests do not inherit this login user.
            AddressBookDC.Clearn();
        }

        [Fact]
        public void MemberInfoPushMovesTheContactToItsNewDepartmentAndStoresIt()
        {
            var book = AddressBookDC.Instance;
            // The departments are created first, so the pushed contact has a department "d1" to
            // join and a department "d2" to move to.
            new AddressBookDI().ExecuteEvent4021("{\"sDeptId\":\"d1\",\"sDeptName\":\"One\"}");
            new AddressBookDI().ExecuteEvent4021("{\"sDeptId\":\"d2\",\"sDeptName\":\"Two\"}");
            new AddressBookDI().ExecuteEvent4025("{\"sUserID\":\"u4\",\"sName\":\"Di\",\"sDeptId\":\"d1\"}");
            // 4017 carries the same user with a new sDeptId. The contact must leave d1's
            // MyContacts, join d2's, and be stored with the new id.
            new AddressBookDI().ExecuteEvent4017("{\"sUserID\":\"u4\",\"sName\":\"Di\",\"sDeptId\":\"d2\"}");

            var ci = book.Contacts.Single(p => p.Id == "u4");
            Assert.Equal("d2", ci.DepartmentId);
            Assert.Same(ci, Assert.Single(book.Departments.Single(p => p.ID == "d2").MyContacts));
            Assert.Empty(book.Departments.Single(p => p.ID == "d1").MyContacts);
            Assert.Equal("d2", new LocalContacts().GetLocalContacts().Single(p => p.Id == "u4").DepartmentId);

            // Cleanup removes the contact with 4026 and each department by id with 4024.
            new AddressBookDI().ExecuteEvent4026("u4");
            new AddressBookDI().ExecuteEvent4024("d1");
            new AddressBookDI().ExecuteEvent4024("d2");
        }

        [Fact]
        public void CreateChatAddsAStoredChatOnceAndSelectsIt()
        {
            var chats = ChatDC.Instance.Contacts;
            var x = new ContactInfo { Id = "x1", Name = "Xi" };
            // The second call uses a different object with the same Id. The first object stays at
            // index 0 and is not added again, which is checked with Assert.Same.
            ChatDC.Instance.CreateChat(x);
            ChatDC.Instance.CreateChat(new ContactInfo { Id = "x1" });

            Assert.Same(x, chats[0]);
            Assert.Single(chats, p => p.Id == "x1");
            Assert.Same(x, ChatDC.Instance.SelectContact);
            Assert.Contains("x1", new ChattingContacts().GetChattingContacts().Select(p => p.Id));
            // Removes the chat both from memory and from the store.
            chats.Remove(x);
            new ChattingContacts().DeleteChattingContacts("x1");
        }

        [Fact]
        public void UnreadCountShowsAndHidesBothUnreadMarks()
        {
            var marks = new List<string>();
            Action hy = () => marks.Add("hy"), hyRead = () => marks.Add("hyRead");
            CommonDC.SetChatUCUnReadHandler uc = () => marks.Add("uc");
            CommonDC.SetChatUCReadHandler ucRead = () => marks.Add("ucRead");
            var dc = CommonDC.Instance;
            dc.SetHYUnRead += hy; dc.SetHYRead += hyRead; dc.SetChatUCUnRead += uc; dc.SetChatUCRead += ucRead;

            // Going to a count of 2 raises the two unread handlers in the order hy, uc. Dropping
            // back to 0 raises the two read handlers in the order hyRead, ucRead.
            dc.UnReadContacCount = 2;
            dc.UnReadContacCount = 0;

            dc.SetHYUnRead -= hy; dc.SetHYRead -= hyRead; dc.SetChatUCUnRead -= uc; dc.SetChatUCRead -= ucRead;
            Assert.Equal(new[] { "hy", "uc", "hyRead", "ucRead" }, marks);
        }

        [Fact]
        public void OfficeListKeepsServerOrderAndTheCurrentAreaAndOwnerHandlesApplications()
        {
            var images = new List<string>();
            OfficeAreaDC.LoadAreaImageHandler load = a => images.Add(a.ImgUrl);
            var dc = OfficeAreaDC.Instance;
            dc.LoadAreaImage += load;
            // The first list holds o1 and o2, and 4010 marks o2 as current. The second list
            // replaces the first: o1 is dropped, o2 keeps its IsHere mark and takes the new name,
            // and o3 is added after it in server order.
            new OfficeAreaDI().ExecuteEvent4007("[{\"sMeetingId\":\"o1\",\"sTypeUrl\":\"i1\"},{\"sMeetingId\":\"o2\",\"sTypeUrl\":\"i2\"}]");
            new OfficeAreaDI().ExecuteEvent4010("o2");
            new OfficeAreaDI().ExecuteEvent4007("[{\"sMeetingId\":\"o2\",\"sTypeUrl\":\"i2\",\"sMeetName\":\"Two\"},{\"sMeetingId\":\"o3\",\"sTypeUrl\":\"i3\"}]");
            dc.LoadAreaImage -= load;

            Assert.Equal(new[] { "o2", "o3" }, dc.Offices.Select(p => p.AreaId));
            Assert.Equal("Two", dc.Offices[0].AreaName);
            // Every area built from 4007 is typed as an office.
            Assert.Equal((int)AreaTypes.Office, dc.Offices[0].AreaType);
            Assert.True(dc.Offices[0].IsHere);
            Assert.Same(dc.Offices[0], AddressBookDC.Instance.LoginUser.MyAreaInfo);
            // A repeated location for the area the user is in keeps it marked.
            new OfficeAreaDI().ExecuteEvent4010("o2");
            Assert.True(dc.Offices[0].IsHere);
            // The images show one load per new area: i2 is not loaded again when o2 reappears in
            // the second list.
            Assert.Equal(new[] { "i1", "i2", "i3" }, images);

            // 4019: the owner handled the application, only "confirm" stays.
            var apply = new ApplyEnterInfo { MyContact = new ContactInfo { Id = "u9" }, AgreeVisible = true, RejectVisible = true };
            // The application is added directly to the list. 4019 finds it by the user id, changes
            // its buttons, and marks it Handled.
            dc.ApplyEnterings.Add(apply);
            new OfficeAreaDI().ExecuteEvent4019("u9");
            dc.ApplyEnterings.Remove(apply);
            Assert.Equal(ApplyEnterResult.Handled, apply.Result);
            Assert.True(apply.ConfirmVisible);
            Assert.False(apply.AgreeVisible || apply.RejectVisible);
        }

        [Fact]
        public void AuthorityDCKeepsMicrophoneAndScreenListsAndTheirLetterGroups()
        {
            AddressBookDC.Instance.Contacts.Add(new ContactInfo { Id = "m1", GroupTag = "L" });
            var dc = OfficeAreaAuthorityDC.Instance;
            // The group is fetched before the event, so the asserts check whether HaveChildren on
            // this same object changes.
            var groupL = dc.MicrophoneNameGroup.Single(p => p.Name == "L");

            // Adding a person puts "m1" into both the microphone list and the screen-control list,
            // even though bIsAuthPlayer is false. MicrophoneState follows bIsVoice.
            new OfficeAreaAuthorityDI().ExecuteEvent4113("{\"sUserID\":\"m1\",\"bIsAddPerson\":true,\"bIsVoice\":true,\"bIsAuthPlayer\":false}");
            Assert.True(Assert.Single(dc.MicrophoneContacts).MicrophoneState);
            Assert.Single(dc.ScreenControlContactData);
            Assert.True(groupL.HaveChildren);

            // With bIsAddPerson false, the person is removed from both lists and the letter group
            // no longer has children.
            new OfficeAreaAuthorityDI().ExecuteEvent4113("{\"sUserID\":\"m1\",\"bIsAddPerson\":false}");
            Assert.Empty(dc.MicrophoneContacts);
            Assert.Empty(dc.ScreenControlContactData);
            Assert.False(groupL.HaveChildren);
            AddressBookDC.Instance.Contacts.Remove(AddressBookDC.Instance.Contacts.Single(p => p.Id == "m1"));
        }

        [Fact]
        public void SettingDCStartsWithTheStoredSettings()
        {
            new SystemConfiguration().ReplaceSystemConfiguration(new SYSTEMSETTING { Kjts = false, Sxt = "cam" });
            // Clearn discards the singleton, so Instance is rebuilt from the settings just stored.
            SettingDC.Clearn();
            Assert.False(SettingDC.Instance.Setting.Kjts);
            Assert.Equal("cam", SettingDC.Instance.Setting.Sxt);
        }
    }
}
