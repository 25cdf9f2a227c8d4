/*
 * Tests the Common helpers: pinyin sort tags, file types and MD5, encryption round trips, the XML
 * config with its backup, and error logging. LogServerCollection starts one log server through an
 * xUnit collection fixture. It is created once before the first test of any class marked
 * [Collection("LogServer")], CyroTroTests included, and is shared by all of them; xUnit runs those
 * classes one after another rather than in parallel.
 */
using System;
using System.IO;
using System.Threading;
using Common;
using CustomEnum;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One stubs/LogServer on 127.0.0.1:8899 for the whole run: a cancelled server keeps listening
    /// until the next connection, which then waits for an answer for ever.
    /// </summary>
    [CollectionDefinition("LogServer")]
    public class LogServerCollection : ICollectionFixture<LogServerCollection.Server>
    {
        public class Server
        {
            public Server() { LogServer.Program.Serve(8899, CancellationToken.None); }
        }
    }

    [Collection("LogServer")]
    public class CommonTests
    {
        [Fact]
        public void PinyinTagsTakeLatinLettersAndFallBackForOtherCharacters()
        {
            // Latin text gives its upper-cased first letter, and GetSortTag upper-cases the whole
            // string: "Zhang" gives "ZHANG".
            Assert.Equal("Z", StringHelper.GetFirstLetter("zhang"));
            Assert.Equal("ZHANG", StringHelper.GetSortTag("Zhang"));
            // The pinyin converter knows no character here, so the callers' fallback runs.
            Assert.Equal("#", StringHelper.GetFirstLetter("张三"));
            // The unknown character is kept as it is while the "a" is upper-cased, and an empty
            // string gets "#" like an unknown first letter.
            Assert.Equal("张A", StringHelper.GetSortTag("张a"));
            Assert.Equal("#", StringHelper.GetSortTag(""));
        }

        [Fact]
        public void FileTypesFollowTheExtensionAndMd5IsLowerHex()
        {
            Assert.Equal(FileType.docx, FileHelper.GetFileTypeByName("report.v2.docx"));
            // By name the extension is matched case-sensitively ("a.PDF" is unknown), while by
            // postfix ".PDF" is accepted as pdf.
            Assert.Equal(FileType.unknown, FileHelper.GetFileTypeByName("a.PDF"));
            Assert.Equal(FileType.pdf, FileHelper.GetFileTypeByPostfix(".PDF"));
            Assert.Equal(FileType.unknown, FileHelper.GetFileTypeByPostfix(".exe"));
            Assert.True(FileHelper.CheckImage(".PNG"));

            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            // A read-only file shows that the MD5 is computed with read access only; "abc" hashes
            // to the lower-case hex below.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileHelper.GetMD5HashFromFile(file));
            // The read-only flag is cleared first, because File.Delete throws
            // UnauthorizedAccessException on a read-only file.
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
            // A running program cannot be opened for writing, not even by an administrator.
            Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(Environment.ProcessPath))),
                FileHelper.GetMD5HashFromFile(Environment.ProcessPath));
        }

        [Fact]
        public void EncryptionTakesAFreshIvEachTimeAndDecryptsBack()
        {
            // The same text encrypts to two different strings, yet each decrypts back to the
            // original.
            string first = StringHelper.Encrypt("meeting"), second = StringHelper.Encrypt("meeting");
            Assert.NotEqual(first, second);
            Assert.Equal("meeting", StringHelper.Decrypt(first));
            Assert.Equal("meeting", StringHelper.Decrypt(second));
        }

        [Fact]
        public void ConfigLoadsBacksUpAndIsRestoredFromTheBackup()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            var config = ConfigHelper.Instance;
            config.XmlPath = Path.Combine(dir, "CBSConfig.xml");
            // With no file at the path, LoadConfig returns null.
            Assert.Null(config.LoadConfig());

            // An empty LastWindowTop element loads as NaN, while LastWindowLeft loads as 40.
            File.WriteAllText(config.XmlPath, "<Config><ClientInfo><ClientVersion>1.2</ClientVersion><ClientAuthority>3</ClientAuthority></ClientInfo>"
                + "<MeetingMainLocation><LastWindowTop/><LastWindowLeft>40</LastWindowLeft></MeetingMainLocation></Config>");
            var loaded = config.LoadConfig();
            Assert.Equal("1.2", loaded.MyClientInfo.ClientVersion);
            Assert.Equal(3, loaded.MyClientInfo.ClientAuthority);
            Assert.True(double.IsNaN(loaded.MyMeetingMainLocation.LastWindowTop));
            Assert.Equal(40, loaded.MyMeetingMainLocation.LastWindowLeft);

            config.BackUpConfig();
            File.Delete(config.XmlPath);
            // With the file deleted, LoadConfig reads the backup and writes the config file again,
            // which the next line checks.
            Assert.Equal(3, config.LoadConfig().MyClientInfo.ClientAuthority);
            Assert.True(File.Exists(config.XmlPath));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ErrorLogReachesTheLogServer()
        {
            var output = new StringWriter();
            var previous = Console.Out;
            // Console output is captured to check the logged JSON and restored in finally, so
            // later tests keep their own output.
            Console.SetOut(output);
            try
            {
                ThriftHelper.LogServer = "127.0.0.1";
                Host.account = "tester";
                LogHelper.WriteErrorLog("test", new InvalidOperationException("boom"));
                Assert.Contains("\"account\":\"tester\"", output.ToString());
                Assert.Contains("boom", output.ToString());
            }
            finally
            {
                Console.SetOut(previous);
            }
        }
    }
}
