/*
 * Runs UpdateHelper.Update end to end against a local HttpListener. Each test instance gets its
 * own temp folder with app/a.txt holding "old", plus an in-memory zip whose a.txt and sub/b.txt
 * hold "new". A server on a free loopback port serves that zip at /update.zip and answers 404 for
 * any other path. One test checks progress, the replaced-file callbacks and the new contents; the
 * other checks that a bad download leaves the app folder as it was. Dispose stops the listener and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using AppUpdate;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The updater's job against an HTTP server on 127.0.0.1 that serves a zip made here.
    /// </summary>
    public class AppUpdateTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "AppUpdateTests" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        private readonly byte[] zip;

        public AppUpdateTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "app"));
            File.WriteAllText(Path.Combine(dir, "app", "a.txt"), "old");
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen true keeps ms usable after the archive is disposed, and that disposal
                // writes the zip's directory, so ToArray afterwards yields a complete zip.
                using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (string name in new[] { "a.txt", "sub/b.txt" })
                    {
                        using (StreamWriter w = new StreamWriter(archive.CreateEntry(name).Open()))
                            w.Write("new");
                    }
                }
                zip = ms.ToArray();
            }
            // Port 0 lets the system pick a free port. The probe is stopped so HttpListener can
            // claim that port for the URL.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (true)
            {
                // Once Dispose closes the listener this call throws, which ends the loop in its
                // background task.
                HttpListenerContext c = await listener.GetContextAsync();
                if (c.Request.Url.AbsolutePath == "/update.zip")
                {
                    c.Response.ContentLength64 = zip.Length;
                    c.Response.OutputStream.Write(zip, 0, zip.Length);
                }
                else
                {
                    c.Response.StatusCode = 404;
                }
                c.Response.Close();
            }
        }

        private string App(string name) => Path.Combine(dir, "app", name);

        [Fact]
        public async Task UpdateDownloadsChecksMd5IgnoringCaseAndReplacesFiles()
        {
            // ToHexString gives upper-case hex, so passing it checks that the MD5 comparison
            // ignores case.
            string md5 = Convert.ToHexString(MD5.HashData(zip));
            long lastTotal = 0, lastReceived = 0;
            List<string> replaced = new List<string>();

            await UpdateHelper.Update(new Uri(url + "update.zip"), md5, Path.Combine(dir, "Temp", "update.zip"), Path.Combine(dir, "app"),
                (total, received) => { lastTotal = total; lastReceived = received; }, replaced.Add);

            // After the last progress callback, both the total and the received count equal the
            // zip's length.
            Assert.Equal(new long[] { zip.Length, zip.Length }, new[] { lastTotal, lastReceived });
            Assert.Equal(new[] { "a.txt", "sub/b.txt" }, replaced);
            Assert.Equal("new", File.ReadAllText(App("a.txt")));
            Assert.Equal("new", File.ReadAllText(App(Path.Combine("sub", "b.txt"))));
        }

        [Theory]
        [InlineData("update.zip", typeof(InvalidDataException))]
        [InlineData("missing.zip", typeof(System.Net.Http.HttpRequestException))]
        public async Task WrongMd5OrFailedDownloadChangesNothing(string file, Type error)
        {
            // update.zip downloads but is expected to fail the MD5 check with
            // InvalidDataException. missing.zip gets the server's 404 and is expected to raise
            // HttpRequestException.
            Exception ex = await Record.ExceptionAsync(() => UpdateHelper.Update(new Uri(url + file), "00000000000000000000000000000000",
                Path.Combine(dir, "Temp", file), Path.Combine(dir, "app"), (t, r) => { }, n => { }));

            Assert.IsType(error, ex);
            Assert.Equal("old", File.ReadAllText(App("a.txt")));
            // No sub folder shows that nothing from the zip was extracted into app.
            Assert.False(Directory.Exists(App("sub")));
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(dir, true);
        }
    }
}
