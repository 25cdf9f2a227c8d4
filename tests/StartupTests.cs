/*
 * Covers startup steps that need no window: the argument string passed to the updater, loading the
 * shipped default config from the source tree, and recovering a damaged config from its backup.
 * The config tests set XmlPath on ConfigHelper before calling LoadConfig.
 */
using System;
using System.IO;
using Common;
using Entity;
using Newtonsoft.Json;
using View.Login;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void UpdateOfferStartsAppUpdateWithSevenFieldsInItsOrder()
        {
            // The language is the last of the seven fields.
            Host.language = "1";
            var r3999 = JsonConvert.DeserializeObject<RECEIVE3999>(
                "{\"bIsUpDate\":true,\"sUpDateHttp\":\"http://127.0.0.1/CloudBuilding.zip\",\"sFileMD5\":\"9e107d9d372bb6826bd81d3542a419d6\"}");
            // Argument joins the fields with commas in a fixed order: base folder, executable
            // name, download address, hash, update image folder, an empty field, and the language.
            // Splitting on commas works because none of these values contain one.
            Assert.Equal(new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Environment.ProcessPath),
                "http://127.0.0.1/CloudBuilding.zip", "9e107d9d372bb6826bd81d3542a419d6", AppDataPathHelper.Instance.AppUpdateImage, "", "1" },
                AppUpdateStarter.Argument(r3999).Split(','));
        }

        [Fact]
        public void ShippedDefaultConfigLoadsForTheFirstStart()
        {
            // Walks up to the folder that holds the solution file, so the shipped config can be
            // read from the source tree.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "CloudBuilding.slnx"))) dir = dir.Parent;
            var config = new ConfigHelper() { XmlPath = Path.Combine(dir.FullName, "CloudBuildingSOHO", "src", "CBSConfig.xml") }.LoadConfig();
            Assert.Equal(0, config.MyClientInfo.ClientAuthority);
            // NaN window positions stand for "no saved position", which is what a first start
            // should see.
            Assert.True(double.IsNaN(config.MyMeetingMainLocation.LastWindowTop));
            Assert.True(double.IsNaN(config.MyMeetingMainLocation.LastWindowLeft));
        }

        [Fact]
        public void DamagedConfigIsRestoredFromTheBackupOrLoadsAsNone()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            var config = new ConfigHelper() { XmlPath = Path.Combine(dir, "CBSConfig.xml") };
            File.WriteAllText(config.XmlPath, "<Config><ClientInfo>");
            // Truncated XML with no backup file loads as null.
            Assert.Null(config.LoadConfig());
            // With a valid backup, LoadConfig returns the backup's values and rewrites the main
            // file with the backup's exact text.
            File.WriteAllText(config.XmlPath + ".bak", "<Config><ClientInfo><ClientAuthority>3</ClientAuthority></ClientInfo><MeetingMainLocation/></Config>");
            Assert.Equal(3, config.LoadConfig().MyClientInfo.ClientAuthority);
            Assert.Equal(File.ReadAllText(config.XmlPath + ".bak"), File.ReadAllText(config.XmlPath));
            Directory.Delete(dir, true);
        }
    }
}
