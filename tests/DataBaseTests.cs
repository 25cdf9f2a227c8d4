/*
 * Exercises the SQLite stores against a throwaway AppData folder. A module initializer points the
 * XDG data and config variables at a fresh temp directory before any test code runs. Each test
 * writes through one store object and reads back, often through a new instance, so values must
 * persist in the database and not in the object. Contacts, the contact-list version, the chat
 * list, per-chat message records, system settings and the language setting are each checked. The
 * class joins the "DataCache" collection, so it never runs alongside the cache tests that write to
 * the same database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using DataBase;
using Entity;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tests' AppData folders (LocalApplicationData, ApplicationData on Linux) are a fresh
    /// temporary folder, so the SQLite file is never the user's.
    /// </summary>
    public static class TempAppData
    {
        /// <summary>
        /// Module initializers run before any other code in the assembly, so the variables are set
        /// before the first store works out its file path.
        /// </summary>
        [ModuleInitializer]
        public static void Init()
        {
            // The "N" Guid format gives 32 hex digits with no dashes, so each test run gets its
            // own folder and never reuses an earlier database file.
            string dir = Path.Combine(Path.GetTempPath(), "cb-tests-" + Guid.NewGuid().ToString("N"));
            // CreateDirectory returns the DirectoryInfo, so the folder already exists when its
            // path is published through the variable that .NET reads for LocalApplicationData on
            // Linux.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(dir, "local")).FullName);
            // The same applies to ApplicationData, which .NET takes from XDG_CONFIG_HOME on Linux.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(dir, "roaming")).FullName);
        }
    }

    /// <summary>
    /// The shared collection name serialises this class with DataCacheTests, because both use the
    /// one database file.
    /// </summary>
    [Collection("DataCache")]
    public class DataBaseTests
    {
        [Fact]
        public void LocalContactsAreReplacedInsertedUpdatedAndDeleted()
        {
            var lc = new LocalContacts();
            // Contact "b" carries every optional field, so the later update must overwrite
            // DepartmentId in place (d1 to d2) rather than add a row.
            lc.ReplaceLocalContacts(new List<ContactInfo> {
                new ContactInfo { Id = "a", Name = "Ann" },
                new ContactInfo { Id = "b", Name = "Bo", GroupTag = "B", SortTag = "BO", AvatarUrl = "u", AvatarMD5 = "m", DepartmentId = "d1" } });
            lc.InsertLocalContact(new ContactInfo { Id = "c", Name = "Cy" });
            // The single quote in the name checks that quoted text survives the store unchanged.
            lc.UpdateLocalContact(new ContactInfo { Id = "b", Name = "O'Brien", DepartmentId = "d2" });
            lc.DeleteLocalContact("a");

            // The ids are sorted because the store's row order is not part of the contract under
            // test.
            var all = lc.GetLocalContacts().OrderBy(p => p.Id).ToList();
            Assert.Equal(new[] { "b", "c" }, all.Select(p => p.Id));
            Assert.Equal("O'Brien", all[0].Name);
            Assert.Equal("d2", all[0].DepartmentId);

            // Replace wipes the earlier rows, so Single fails if "b" or "c" survived.
            lc.ReplaceLocalContacts(new List<ContactInfo> { new ContactInfo { Id = "z" } });
            Assert.Equal("z", lc.GetLocalContacts().Single().Id);
            // Writing through one instance and reading through another shows that the version
            // lives in the database.
            new LocalContactsVersion().ReplaceLocalContactsVersion(5);
            Assert.Equal(5, new LocalContactsVersion().GetLocalContactsVersion());
        }

        [Fact]
        public void ChattingContactsComeNewestFirstWithTheirUnreadMark()
        {
            var cc = new ChattingContacts();
            // The group chat gets the older last-message time and "p1" the newer one, so the
            // expected order below depends on these times.
            cc.ReplaceChattingContact(new ContactInfo { Id = "g1", GroupId = "g1", GroupName = "Team 'A'", IsUnread = true, LastChatMessageTime = new DateTime(2026, 1, 1) });
            cc.ReplaceChattingContact(new ContactInfo { Id = "p1", Name = "Pat", AvatarUrl = "x", LastChatMessageTime = new DateTime(2026, 2, 1) });
            // UpdateIsUnread takes an int flag: 0 clears the unread mark that was stored as true.
            cc.UpdateIsUnread("g1", 0);

            // The results are filtered to these two ids because other tests may leave chats in the
            // shared database.
            var all = cc.GetChattingContacts().Where(p => p.Id == "p1" || p.Id == "g1").ToList();
            // "p1" comes first because its last-message time is the later one: the list is newest
            // first.
            Assert.Equal(new[] { "p1", "g1" }, all.Select(p => p.Id));
            Assert.Equal("Team 'A'", all[1].GroupName);
            Assert.False(all[1].IsUnread);
            Assert.Equal(new DateTime(2026, 1, 1), all[1].LastChatMessageTime);

            cc.DeleteChattingContacts("g1");
            cc.DeleteChattingContacts("p1");
            Assert.DoesNotContain(cc.GetChattingContacts(), p => p.Id == "p1" || p.Id == "g1");
        }

        [Fact]
        public void ChatRecordPagesNewestFirstPerChatAndUpdatesFileResults()
        {
            // A ChatRecord is bound to one chat id, so the message inserted for "c2" must never
            // show up in the pages for "c1".
            var cr = new ChatRecord("c1");
            for (int i = 1; i <= 3; i++)
            {
                cr.InsertChatRecord(new CHATMESSAGE { Id = "m" + i, ChatUserId = "c1", TxtMessage = "it's " + i, FileTransferResult = -1 });
            }
            new ChatRecord("c2").InsertChatRecord(new CHATMESSAGE { Id = "x" });

            // The first argument is an offset from the newest message and the second is a page
            // size. (0, 2) gives m3 and m2, and (2, 1) skips two messages to give m1.
            Assert.Equal(new[] { "m3", "m2" }, cr.GetChatRecord(0, 2).Select(p => p.Id));
            Assert.Equal("it's 1", cr.GetChatRecord(2, 1).Single().TxtMessage);

            // With three messages, m1 sits at offset 2 and m2 at offset 1, which is why the reads
            // below use those offsets.
            cr.UpdateFileSendResult("m1", 1, "http://f");
            cr.UpdateFileReceiveResult("m2", 2, "c:\\f");
            Assert.Equal("http://f", cr.GetChatRecord(2, 1)[0].FileDownLoadPath);
            Assert.Equal(1, cr.GetChatRecord(2, 1)[0].FileTransferResult);
            Assert.Equal("c:\\f", cr.GetChatRecord(1, 1)[0].FileLocalPath);

            // DeleteChatRecord reports true when it removed the row. Afterwards the remaining
            // messages close up to m3 and m1.
            Assert.True(cr.DeleteChatRecord("m2"));
            Assert.Equal(new[] { "m3", "m1" }, cr.GetChatRecord(0, 20).Select(p => p.Id));
            cr.ClearChatRecord();
            Assert.Empty(cr.GetChatRecord(0, 20));
            // Clearing "c1" leaves the other chat's single message in place.
            Assert.Single(new ChatRecord("c2").GetChatRecord(0, 20));
        }

        [Fact]
        public void SettingsAndLanguageAreStored()
        {
            // Ldtsy is not set here, yet the test expects it to read back true, so the test relies
            // on that field's default value.
            new SystemConfiguration().ReplaceSystemConfiguration(new SYSTEMSETTING { Kjzdqd = true, Xxxtsy = false, Sxt = "cam 'HD'" });
            var s = new SystemConfiguration().GetSystemConfiguration();
            Assert.True(s.Kjzdqd);
            Assert.False(s.Xxxtsy);
            Assert.True(s.Ldtsy);
            Assert.Equal("cam 'HD'", s.Sxt);

            // The language setting is static and stored as a plain string.
            LanguageConfiguration.ReplaceLanguageConfiguration("1");
            Assert.Equal("1", LanguageConfiguration.GetLanguageConfiguration());
        }
    }
}
