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
            Host.language = "1";
            var r3999 = JsonConvert.DeserializeObject<RECEIVE3999>(
                "{\"bIsUpDate\":true,\"sUpDateHttp\":\"http://127.0.0.1/CloudBuilding.zip\",\"sFileMD5\":\"9e107d9d372bb6826bd81d3542a419d6\"}");
            Assert.Equal(new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(Environment.ProcessPath),
                "http://127.0.0.1/CloudBuilding.zip", "9e107d9d372bb6826bd81d3542a419d6", AppDataPathHelper.Instance.AppUpdateImage, "", "1" },
                AppUpdateStarter.Argument(r3999).Split(','));
        }

        [Fact]
        public void ShippedDefaultConfigLoadsForTheFirstStart()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "CloudBuilding.slnx"))) dir = dir.Parent;
            var config = new ConfigHelper() { XmlPath = Path.Combine(dir.FullName, "002_CloudBuildingSOHO", "src", "CBSConfig.xml") }.LoadConfig();
            Assert.Equal(0, config.MyClientInfo.ClientAuthority);
            Assert.True(double.IsNaN(config.MyMeetingMainLocation.LastWindowTop));
            Assert.True(double.IsNaN(config.MyMeetingMainLocation.LastWindowLeft));
        }
    }
}
