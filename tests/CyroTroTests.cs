/*
 * Tests the 3D program's side: CommonDI and DataInterfaceBase turning engine events into payload
 * objects, MD5 of files that cannot be opened for writing, the saved window size in the config,
 * and error logging. Engine events are built as twMeeting3DEvent over unmanaged ANSI or UTF-8
 * bytes, as the engine hands them over. The class joins the LogServer collection, so the log
 * server from the CommonTests fixture is running for its logging test.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using CyroTro.DataCache;
using CyroTro.Entity;
using CyroTro.Helper;
using Meeting3D;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    [Collection("LogServer")]
    public class CyroTroTests
    {
        /// <summary>An engine event as the engine hands it over: protocol and ANSI text.</summary>
        static unsafe twMeeting3DEvent EngineEvent(int protocol, string text)
        {
            // StringToHGlobalAnsi copies the text into unmanaged memory in the system code page
            // and ends it with a NUL.
            return new twMeeting3DEvent(protocol, (sbyte*)Marshal.StringToHGlobalAnsi(text));
        }

        [Fact]
        public void EngineEventsBecomeTheirPayloads()
        {
            RECEIVE116 r116 = null;
            string md5 = null;
            // The handlers are kept in locals so that the same delegates can be removed in
            // finally. The events are static, so a leftover handler would fire in other tests.
            CommonDI.Handler116 on116 = r => r116 = r;
            CommonDI.Handler4039 on4039 = s => md5 = s;
            CommonDI.Event116 += on116;
            CommonDI.Event4039 += on4039;
            try
            {
                // The JSON is deserialized into RECEIVE116 and handed to Event116. The asserts
                // below rely on the handlers having run before ExecuteEvent116 returns.
                new CommonDI().ExecuteEvent116(EngineEvent(116,
                    "{\"sLocalFileDir\":\"PhotosTmp/a\",\"nPhotosWidth\":640,\"nPhotosHegih\":480,\"tPM_GeShi\":[\".jpg\"],\"sIsPortrait\":\"1\"}"));
                // The 4039 payload is plain text and reaches its handler unchanged.
                new CommonDI().ExecuteEvent4039(EngineEvent(4039, "0cc175b9c0f1b6a831c399e269772661"));
            }
            finally
            {
                CommonDI.Event116 -= on116;
                CommonDI.Event4039 -= on4039;
            }
            Assert.Equal(480, r116.NPhotosHegih);
            Assert.Equal(".jpg", r116.TPM_GeShi[0]);
            Assert.Equal("1", r116.SIsPortrait);
            Assert.Equal("0cc175b9c0f1b6a831c399e269772661", md5);
        }

        [Fact]
        public void AFailingHandlerIsLoggedButBadJsonThrows()
        {
            CommonDI.Handler4038 fail = r => throw new InvalidOperationException("handler");
            CommonDI.Event4038 += fail;
            try
            {
                // The handler's exception is caught and logged, so this call returns normally.
                // Malformed JSON, by contrast, throws to the caller; ThrowsAny also accepts
                // derived types such as JsonReaderException.
                new CommonDI().ExecuteEvent4038(EngineEvent(4038, "{\"bIsExist\":true,\"sFileMD5\":\"x\"}"));
                Assert.ThrowsAny<JsonException>(() => new CommonDI().ExecuteEvent4038(EngineEvent(4038, "{bad")));
            }
            finally
            {
                CommonDI.Event4038 -= fail;
            }
        }

        /// <summary>Raises a payload the way the engine's UTF-8 events are read.</summary>
        class Utf8Events : DataInterfaceBase
        {
            /// <summary>
            /// Exposes ExecuteEvent to the test, with true selecting the UTF-8 reading of the event
            /// text.
            /// </summary>
            public void Raise<T>(twMeeting3DEvent e, Action<T> handler) => ExecuteEvent<T>(e, handler, true);
        }

        [Fact]
        public unsafe void Utf8EventTextIsReadUpToItsNul()
        {
            byte[] text = System.Text.Encoding.UTF8.GetBytes("{\"sLocalFileDir\": \"PhotosTmp/صور\"}");
            // One NUL ends the text; the bytes after it are not part of it.
            byte[] buffer = new byte[text.Length + 5];
            text.CopyTo(buffer, 0);
            buffer[text.Length + 1] = (byte)'x';
            // The unmanaged buffer is freed in finally whether or not Raise throws.
            IntPtr native = Marshal.AllocHGlobal(buffer.Length);
            RECEIVE116 r116 = null;
            try
            {
                Marshal.Copy(buffer, 0, native, buffer.Length);
                new Utf8Events().Raise<RECEIVE116>(new twMeeting3DEvent(116, (sbyte*)native), r => r116 = r);
            }
            finally
            {
                Marshal.FreeHGlobal(native);
            }
            Assert.Equal("PhotosTmp/صور", r116.SLocalFileDir);
        }

        [Fact]
        public void Md5OfFilesThatCannotBeOpenedForWriting()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "a");
            File.SetAttributes(file, FileAttributes.ReadOnly);
            try
            {
                Assert.Equal("0cc175b9c0f1b6a831c399e269772661", FileHelper.GetMD5HashFromFile(file));
                // A running program cannot be opened for writing, not even by an administrator.
                string program = Environment.ProcessPath;
                Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(program))),
                    FileHelper.GetMD5HashFromFile(program));
            }
            finally
            {
                // The read-only flag is cleared first so that File.Delete does not throw.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
        }

        [Fact]
        public void WindowSizeIsSavedOnlyWhenAllValuesArePositive()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            ConfigHelper config = ConfigHelper.Instance;
            config.XmlPath = Path.Combine(dir, "CBSConfig.xml");
            // With no config file, LoadSizeConfig returns null.
            Assert.Null(config.LoadSizeConfig());

            // The 2D program's shipped default config, which both programs use.
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "CloudBuilding.slnx"))) root = root.Parent;
            File.Copy(Path.Combine(root.FullName, "CloudBuildingSOHO", "src", "CBSConfig.xml"), config.XmlPath);
            // The shipped config has no saved width, which loads as NaN.
            Assert.True(double.IsNaN(config.LoadSizeConfig().LastWindowWidth));

            config.SetThreeDimensionWindowSize(new THREEDIMENSIONWINDOWSIZE { LastWindowWidth = 1280, LastWindowHeight = 690, LastWindowTop = 175, LastWindowLeft = 320 });
            // A window at the screen's left edge is not saved.
            config.SetThreeDimensionWindowSize(new THREEDIMENSIONWINDOWSIZE { LastWindowWidth = 800, LastWindowHeight = 600, LastWindowTop = 10, LastWindowLeft = 0 });
            config.BackUpConfig();
            // Deleting the config makes LoadSizeConfig fall back to the backup taken just above.
            File.Delete(config.XmlPath);

            THREEDIMENSIONWINDOWSIZE size = config.LoadSizeConfig();
            // The first element is a double, so the whole array is double[] and compares directly
            // with the loaded values.
            Assert.Equal(new[] { 1280.0, 690, 175, 320 }, new[] { size.LastWindowWidth, size.LastWindowHeight, size.LastWindowTop, size.LastWindowLeft });
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ErrorLogReachesTheLogServer()
        {
            var output = new StringWriter();
            var previous = Console.Out;
            // Console output is captured to find the logged message and restored in finally.
            Console.SetOut(output);
            try
            {
                ThriftHelper.LogServer = "127.0.0.1";
                LogHelper.WriteErrorLog("test", new InvalidOperationException("scene boom"));
                Assert.Contains("scene boom", output.ToString());
            }
            finally
            {
                Console.SetOut(previous);
            }
        }
    }
}
