using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class ResourceKeyTests
    {
        static readonly string Root = FindRoot();
        static readonly string[] Parts = { "002_CloudBuildingSOHO", "003_CustomControl", "004_DataCache", "008_CloudBuildingMeeting", "009_Common", "010_View" };

        static string FindRoot()
        {
            var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "CloudBuilding.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }

        static IEnumerable<(string file, string text)> Sources() =>
            Parts.SelectMany(p => Directory.EnumerateFiles(Path.Combine(Root, p), "*.*", SearchOption.AllDirectories))
                 .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml"))
                 .Select(f => (f, File.ReadAllText(f)));

        static HashSet<string> Keys(string file) =>
            XDocument.Load(Path.Combine(Root, "CustomResource", file)).Root.Elements()
                .Select(e => (string)e.Attribute(XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml"))).ToHashSet();

        [Fact]
        public void BothLanguagesDefineEveryKeyTheCodeReads()
        {
            // Keys read from the application resources; data templates and the screens' own x:Key
            // resources are not the CustomResource's.
            var read = new Regex(@"Resources\[\s*""([^""]+)""\s*\]|FindResource\(\s*""([^""]+)""\s*\)(?!\s*as System\.Windows\.DataTemplate)|\{(?:Dynamic|Static)Resource\s+([^}\s]+)\s*\}|Key\s*=\s*""(face_[^""]+)""");
            var sources = Sources().ToList();
            var local = sources.SelectMany(s => Regex.Matches(s.text, @"x:Key=""([^""]+)""").Select(m => m.Groups[1].Value)).ToHashSet();
            var needed = sources.SelectMany(s => read.Matches(s.text))
                .Select(m => m.Groups.Values.Skip(1).First(g => g.Success).Value)
                .Where(k => !local.Contains(k)).ToHashSet();
            var cn = Keys("Language/cn.xaml");
            var en = Keys("Language/en.xaml");
            var common = Keys("Common.xaml");

            Assert.Equal(cn.OrderBy(k => k), en.OrderBy(k => k));
            Assert.Empty(needed.Except(cn).Except(common));
            Assert.Contains("initFail", needed);
        }

        [Fact]
        public void AppXamlMergesTheDictionariesStartupLooksUp()
        {
            foreach (var app in new[] { "002_CloudBuildingSOHO", "008_CloudBuildingMeeting" }.Select(p => Path.Combine(Root, p, "src", "App.xaml")).Where(File.Exists))
            {
                var merged = Regex.Matches(File.ReadAllText(app), @"Source=""(/CustomResource;component/([^""]+))""").ToList();
                var used = Regex.Matches(File.ReadAllText(app + ".cs"), @"""(/CustomResource;component/[^""]+)""").Select(m => m.Groups[1].Value);
                Assert.Subset(merged.Select(m => m.Groups[1].Value).ToHashSet(), used.ToHashSet());
                Assert.All(merged, m => Assert.True(File.Exists(Path.Combine(Root, "CustomResource", m.Groups[2].Value)), m.Value));
            }
        }
    }
}
