/*
 * Checks, by reading source files rather than running them, that each program's two language
 * dictionaries define the same x:Key set and cover every resource key its code asks for. FindRoot
 * walks up from the test output folder to the folder that holds the solution file. Program maps a
 * program name to its code paths, its language files and its shared dictionaries. Files expands a
 * path into source files outside bin and obj, and Keys collects one XAML file's x:Key values. A
 * second test checks that every dictionary path named in App.xaml.cs is merged in App.xaml and
 * exists on disk.
 */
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
        /// <summary>
        /// Computed once, by the static initializer, for every test in the class.
        /// </summary>
        static readonly string Root = FindRoot();
        /// <summary>
        /// Libraries whose code both desktop programs include, so their keys must be in those
        /// programs' dictionaries.
        /// </summary>
        static readonly string[] Libraries2D = { "CustomControl", "DataCache", "Common", "View" };

        static string FindRoot()
        {
            var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "CloudBuilding.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }

        /// <summary>
        /// The theory runs once for each name listed here.
        /// </summary>
        public static TheoryData<string> Programs => new() { "CloudBuildingSOHO", "CloudBuildingMeeting", "CyroTro", "AppUpdate" };

        /// <summary>
        /// A program's code (folders or files), its two language dictionaries and the other
        /// dictionaries it holds for the whole program (images, styles).
        /// </summary>
        static (IEnumerable<string> code, string cn, string en, string[] shared) Program(string name) => name switch
        {
            "CloudBuildingSOHO" => (Libraries2D.Append("CloudBuildingSOHO"), "CustomResource/Language/cn.xaml", "CustomResource/Language/en.xaml", new[] { "CustomResource/Common.xaml" }),
            "CloudBuildingMeeting" => (Libraries2D.Append("CloudBuildingMeeting"), "CustomResource/Language/cn.xaml", "CustomResource/Language/en.xaml", new[] { "CustomResource/Common.xaml" }),
            "CyroTro" => (new[] { "CyroTro" }, "CyroTro/Language/cn.xaml", "CyroTro/Language/en.xaml", new[] { "CyroTro/src/App.xaml" }),
            _ => (new[] { "AppUpdate" }, "AppUpdate/src/cn.xaml", "AppUpdate/src/en.xaml", new string[0]),
        };

        /// <summary>
        /// A path can be a single file or a folder. For example, "View/obj/Debug/x.cs" is skipped
        /// because one of its relative segments is "obj".
        /// </summary>
        static IEnumerable<string> Files(string path)
        {
            string full = Path.Combine(Root, path);
            return File.Exists(full) ? new[] { full } : Directory.EnumerateFiles(full, "*.*", SearchOption.AllDirectories)
                .Where(f => !Path.GetRelativePath(full, f).Split(Path.DirectorySeparatorChar).Any(d => d == "bin" || d == "obj"));
        }

        /// <summary>
        /// Reads only attributes in the XAML language namespace, so elements without x:Key are
        /// dropped.
        /// </summary>
        static HashSet<string> Keys(string file) =>
            XDocument.Load(Path.Combine(Root, file)).Descendants()
                .Select(e => (string)e.Attribute(XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml"))).Where(k => k != null).ToHashSet();

        [Theory]
        [MemberData(nameof(Programs))]
        public void BothLanguagesDefineEveryKeyTheCodeReads(string name)
        {
            // Keys read from the application resources; data templates and the x:Key resources of
            // a file or of the XAML beside its code-behind are not the program's dictionaries'.
            var read = new Regex(@"Resources\[\s*""([^""]+)""\s*\]|FindResource\(\s*""([^""]+)""\s*\)(?!\s*as System\.Windows\.DataTemplate)|\{(?:Dynamic|Static)Resource\s+([^}\s]+)\s*\}|Key\s*=\s*""(face_[^""]+)""");
            var program = Program(name);
            var needed = program.code.SelectMany(Files).Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml")).SelectMany(f =>
            {
                // For "Page.xaml.cs", f[..^3] strips ".cs" to give "Page.xaml", so keys defined in
                // the page's own XAML are also treated as local.
                string text = File.ReadAllText(f), xaml = f.EndsWith(".xaml.cs") ? f[..^3] : f;
                var local = Regex.Matches(text + (File.Exists(xaml) ? File.ReadAllText(xaml) : ""), @"x:Key=""([^""]+)""").Select(m => m.Groups[1].Value).ToHashSet();
                // Each alternative of the pattern has one group, so the first successful group
                // holds the key. FindResource("Title") and {DynamicResource Title} both yield
                // "Title", and only Key values starting with "face_" count.
                return read.Matches(text).Select(m => m.Groups.Values.Skip(1).First(g => g.Success).Value).Where(k => !local.Contains(k));
            }).ToHashSet();
            var cn = Keys(program.cn);
            var en = Keys(program.en);
            var shared = program.shared.SelectMany(Keys);

            // Guards against the pattern silently matching nothing, which would let the checks
            // below pass vacuously.
            Assert.NotEmpty(needed);
            // Both languages must define exactly the same keys, not just cover the needed ones.
            Assert.Equal(cn.OrderBy(k => k), en.OrderBy(k => k));
            // A needed key may come from a shared dictionary instead of the language file.
            Assert.Empty(needed.Except(cn).Except(shared));
            Assert.Empty(needed.Except(en).Except(shared));
        }

        [Fact]
        public void AppXamlMergesTheDictionariesStartupLooksUp()
        {
            // Only programs whose App.xaml exists are checked.
            foreach (var app in new[] { "CloudBuildingSOHO", "CloudBuildingMeeting" }.Select(p => Path.Combine(Root, p, "src", "App.xaml")).Where(File.Exists))
            {
                // Group 1 is the full component path; group 2 is the path inside the
                // CustomResource folder, which is used to find the file on disk.
                var merged = Regex.Matches(File.ReadAllText(app), @"Source=""(/CustomResource;component/([^""]+))""").ToList();
                var used = Regex.Matches(File.ReadAllText(app + ".cs"), @"""(/CustomResource;component/[^""]+)""").Select(m => m.Groups[1].Value);
                Assert.Subset(merged.Select(m => m.Groups[1].Value).ToHashSet(), used.ToHashSet());
                // Passing m.Value as the message names the merged entry whose file is missing.
                Assert.All(merged, m => Assert.True(File.Exists(Path.Combine(Root, "CustomResource", m.Groups[2].Value)), m.Value));
            }
        }
    }
}
