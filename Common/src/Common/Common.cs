/*
 * Shared helpers for the client: a lazily built singleton that works out the local and roaming
 * data folders and creates them on disk, string utilities (MD5 hex digests, AES text encryption,
 * pinyin initials and sort tags, a one-minute gap check, Base64 and size formatting), and a Thrift
 * call that sends one JSON log record to a remote log server. Most AppDataPathHelper setters
 * create their folder as they store it, so the first read of Instance creates the whole folder
 * tree. Encrypt and Decrypt work as a pair, because Decrypt reads the IV that Encrypt puts before
 * the ciphertext. Hashing, crypto and remote logging catch their own exceptions and return empty
 * text or return quietly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Microsoft.International.Converters.PinYinConverter;
using LogServerRealize;
using Thrift;
using Thrift.Transport;
using Thrift.Transport.Client;
using System.Configuration;
using Thrift.Protocol;

namespace Common
{
    /// <summary>
    /// Holds every application folder path, computed once in the constructor from the user's
    /// LocalApplicationData and ApplicationData folders; the same object is normally shared through
    /// Instance.
    /// </summary>
    public class AppDataPathHelper
    {
        /// <summary>
        /// Guards only the creation step in Instance; Clearn does not take it.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// Raw LocalApplicationData folder; localBase appends a fixed two-level subfolder to it.
        /// </summary>
        private string local;
        private string localBase;
        /// <summary>
        /// LocalBase目录使用的是LocalApplicationData目录,没有漫游,主要存储图片;
        /// </summary>
        /// <value>The local base.</value>
        public string LocalBase { get { return localBase; } }

        private string image;
        /// <summary>
        /// 用户选择的图片储存目录
        /// </summary>
        /// <value>The image.</value>
        public string Image
        {
            get { return image; }
            set
            {
                image = value;
                // Storing a value also creates the folder, so callers can write into any of these
                // paths without checking that it exists; the same pattern repeats in the setters
                // below.
                FileHelper.CreatePath(value);
            }
        }

        private string tempImage;
        /// <summary>
        /// 客户端图片缓存地址
        /// </summary>
        /// <value>The temporary image.</value>
        public string TempImage
        {
            get { return tempImage; }
            set
            {
                tempImage = value;
                FileHelper.CreatePath(value);
            }
        }

        private string tempVideo;
        /// <summary>
        /// The get temporary video path.
        /// </summary>
        /// <returns> The temporary video path. </returns>
        public string TempVideo
        {
            get { return tempVideo; }
            set
            {
                tempVideo = value;
                FileHelper.CreatePath(value);
            }
        }

        private string tempCaptureImage;
        /// <summary>
        /// 截图缓存地址
        /// </summary>
        /// <returns>The temporary capture image path.</returns>
        public string TempCaptureImage
        {
            get { return tempCaptureImage; }
            set
            {
                tempCaptureImage = value;
                FileHelper.CreatePath(value);
            }
        }
        private string areaImage;
        /// <summary>
        /// 公司 地区  图片下载地址
        /// </summary>
        /// <value>The area image.</value>
        public string AreaImage
        {
            get { return areaImage; }
            set
            {
                areaImage = value;
                FileHelper.CreatePath(value);
            }
        }
        private string data;
        /// <summary>
        /// 数据库路径,存储聊天数据
        /// </summary>
        /// <value>The data.</value>
        public string Data
        {
            get { return data; }
            set
            {
                data = value;
                FileHelper.CreatePath(value);
            }
        }
        private string log;
        /// <summary>
        /// 日志目录
        /// </summary>
        /// <value>The log.</value>
        public string Log
        {
            get { return log; }
            set
            {
                log = value;
                FileHelper.CreatePath(value);
            }
        }
        /// <summary>
        /// Raw ApplicationData folder; roamingBase appends the same two-level subfolder as the
        /// local side.
        /// </summary>
        private string roaming;
        private string roamingBase;
        /// <summary>
        /// RoamingBase目录使用的是ApplicationData目录,有漫游,主要存储设置
        /// </summary>
        /// <value>The roaming base.</value>
        public string RoamingBase { get { return roamingBase; } }

        private string media;
        /// <summary>
        /// 存储媒体文件目录
        /// </summary>
        /// <value>The media.</value>
        public string Media
        {
            get { return media; }
            set
            {
                media = value;
                FileHelper.CreatePath(value);
            }
        }


        private string config;
        /// <summary>
        /// 存储关于用户设置的文件目录
        /// </summary>
        /// <value>The config.</value>
        public string Config
        {
            get { return config; }
            set
            {
                config = value;
                FileHelper.CreatePath(value);
            }
        }

        private string fileUpLoadDocument;
        /// <summary>
        /// 上传文件缓存地址
        /// </summary>
        /// <returns>The document.</returns>
        public string FileUpLoadDocument
        {
            get { return fileUpLoadDocument; }
            set
            {
                fileUpLoadDocument = value;
                FileHelper.CreatePath(value);
            }
        }
        private string fileUpLoadImage;
        /// <summary>
        /// 上传图片缓存地址
        /// </summary>
        /// <returns>The image.</returns>
        public string FileUpLoadImage
        {
            get { return fileUpLoadImage; }
            set
            {
                fileUpLoadImage = value;
                FileHelper.CreatePath(value);
            }
        }
        private string fileDownLoadDocument;
        /// <summary>
        /// 下载文件缓存地址
        /// </summary>
        /// <returns>The document.</returns>
        public string FileDownLoadDocument
        {
            get { return fileDownLoadDocument; }
            set
            {
                fileDownLoadDocument = value;
                FileHelper.CreatePath(value);
            }
        }
        private string fileDownLoadImage;
        /// <summary>
        /// 下载图片缓存地址
        /// </summary>
        /// <returns>The image.</returns>
        public string FileDownLoadImage
        {
            get { return fileDownLoadImage; }
            set
            {
                fileDownLoadImage = value;
                FileHelper.CreatePath(value);
            }
        }
        private string appUpdateImage;
        /// <summary>
        /// 软件升级图片缓存地址
        /// </summary>
        /// <returns>The image.</returns>
        public string AppUpdateImage
        {
            get { return appUpdateImage; }
            set
            {
                appUpdateImage = value;
                FileHelper.CreatePath(value);
            }
        }
        /// <summary>
        /// AutoUpdate folder under RoamingBase; it only serves as the parent of updateApp and
        /// nothing creates it here.
        /// </summary>
        private string update;
        /// <summary>
        /// 自动更新应用程序存储地址
        /// </summary>
        /// <returns>The app.</returns>
        private string updateApp;
        public string UpdateApp
        {
            get { return updateApp; }
            // Unlike the folder properties, this setter creates nothing, because the value names
            // an executable file rather than a folder.
            set
            {
                updateApp = value;
            }
        }


        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the outer test from building two
        /// instances.
        /// </summary>
        public static AppDataPathHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new AppDataPathHelper();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Drops the cached instance, so the next Instance read runs the constructor again and
        /// re-creates any folders that are missing.
        /// </summary>
        public static void Clearn()
        {
            instance = null;
        }
        private static AppDataPathHelper instance = null;
        /// <summary>
        /// Order matters: localBase and roamingBase must be set before the properties built on
        /// them, and Media before the four File\UpLoad and File\DownLoad paths nested under it. The
        /// constructor is public, so separate instances can also be built outside Instance.
        /// </summary>
        public AppDataPathHelper()
        {

            local = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            localBase = Path.Combine(local, @"SoldeNix\CloudBuildingSOHO");
            Image = Path.Combine(LocalBase, "Images");
            TempImage = Path.Combine(LocalBase, "TempImages");
            TempVideo = Path.Combine(LocalBase, "TempVideo");
            AreaImage = Path.Combine(LocalBase, "AreaImages");
            Data = Path.Combine(LocalBase, "Data");
            Log = Path.Combine(LocalBase, "Log");
            TempCaptureImage = Path.Combine(LocalBase, "TempCaptureImage");
            roaming = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            roamingBase = Path.Combine(roaming, @"SoldeNix\CloudBuildingSOHO");
            Media = Path.Combine(RoamingBase, "Media");
            Config = Path.Combine(RoamingBase, "Config");

            // The backslashes in the verbatim string make three nested levels, e.g.
            // Media\File\UpLoad\Document, and CreatePath receives the full nested path.
            FileUpLoadDocument = Path.Combine(Media, @"File\UpLoad\Document");
            FileUpLoadImage = Path.Combine(Media, @"File\UpLoad\Image");
            FileDownLoadDocument = Path.Combine(Media, @"File\DownLoad\Document");
            FileDownLoadImage = Path.Combine(Media, @"File\DownLoad\Image");
            AppUpdateImage = Path.Combine(RoamingBase, "AppUpdateImage");

            update = Path.Combine(RoamingBase, "AutoUpdate");
            UpdateApp = Path.Combine(update, "AppUpdate.exe");
        }

    }

    public class StringHelper
    {
        /// <summary>
        /// 获取子串
        /// </summary>
        /// <param name="sourceString">源字符串</param>
        /// <param name="beginMark">以指定字符串开始</param>
        /// <param name="endmark">以指定字符串结束</param>
        /// <returns>返回截取的字符串</returns>
        public string GetSubStringValue(string sourceString, string beginMark, string endmark)
        {
            // The search for endmark starts just after beginMark. Example: "a[xy]b" with "[" and
            // "]": the start is 1+1=2, the end mark is found at 4, the length is 4-1-1=2, and the
            // result is "xy". If endmark is absent, the length goes negative and Substring throws.
            return sourceString.Substring(sourceString.IndexOf(beginMark) + beginMark.Length, sourceString.IndexOf(endmark, sourceString.IndexOf(beginMark) + beginMark.Length) - sourceString.IndexOf(beginMark) - beginMark.Length);
        }
        /// <summary>
        /// md5加密
        /// </summary>
        /// <param name="source">源文本</param>
        /// <returns></returns>
        public static string GetMd5Hash(string source)
        {
            // The hash is taken over Encoding.Default bytes, so the digest depends on the
            // runtime's default encoding as well as on the text.
            StringBuilder sBuilder = new StringBuilder();

            using (MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider())
            {
                try
                {
                    byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(source));
                    md5Hash.Clear();
                    for (int i = 0; i < data.Length; i++)
                    {
                        // "X2" gives two hex digits per byte, so the 16-byte digest becomes 32
                        // characters, lowercased on return.
                        sBuilder.Append(data[i].ToString("X2"));
                    }
                }
                catch (Exception ex)
                {
                    // After an exception the method returns whatever was appended before it,
                    // usually an empty string.
                    LogHelper.WriteErrorLog("GetMd5Hash", ex);
                }
            }
            return sBuilder.ToString().ToLower();
        }

        /// <summary>
        /// 密钥
        /// </summary>
        static string EncryptKey = "XXXX";

        /// <summary>
        /// 加密函数
        /// </summary>
        /// <param name="str">加密前的字符串</param>
        /// <returns>加密后的字符串</returns>
        public static string Encrypt(string str)
        {
            // Output is Base64 of IV followed by ciphertext. The key is the SHA-256 of the UTF-16
            // key text (32 bytes, so AES-256), with the Aes defaults of CBC and PKCS7. Example:
            // "ab" is 4 UTF-16 bytes, padded to one 16-byte block, plus the 16-byte IV, which
            // makes 32 bytes and 44 Base64 characters.
            try
            {
                // Null and empty both map to "", which Decrypt maps back to "".
                if (string.IsNullOrEmpty(str))
                    return "";

                // A fresh random IV for each call means the same text encrypts to different
                // strings each time, so ciphertexts cannot be compared for equality.
                Aes aes = Aes.Create();     //实例化加/解密类对象（AES，每次新的随机IV）

                byte[] key = SHA256.HashData(Encoding.Unicode.GetBytes(EncryptKey));      //定义字节数组，用来存储密钥（256位）
                byte[] data = Encoding.Unicode.GetBytes(str);            //定义字节数组，用来存储要加密的字符串
                MemoryStream MStream = new MemoryStream();                           //实例化内存流对象
                // The IV has to be written before the CryptoStream starts, so that it comes first
                // in the buffer that Decrypt splits.
                MStream.Write(aes.IV, 0, aes.IV.Length);                 //IV写在密文前，解密时取回

                //使用内存流实例化加密流对象
                CryptoStream CStream = new CryptoStream(MStream, aes.CreateEncryptor(key, aes.IV), CryptoStreamMode.Write);

                CStream.Write(data, 0, data.Length);      //向加密流中写入数据
                // Writes the final padded block. Without it the last partial block would be
                // missing from MStream and decryption would fail.
                CStream.FlushFinalBlock();              //释放加密流

                return Convert.ToBase64String(MStream.ToArray());//返回加密后的字符串
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("Encrypt", ex);
                return "";
            }
        }

        /// <summary>
        /// 解密函数
        /// </summary>
        /// <param name="str">解密前的字符串</param>
        /// <returns>解密后的字符串</returns>
        public static string Decrypt(string str)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                    return "";
                //实例化加/解密类对象
                Aes aes = Aes.Create();

                byte[] key = SHA256.HashData(Encoding.Unicode.GetBytes(EncryptKey));        //定义字节数组，用来存储密钥（256位）
                // The first 16 bytes are the IV and the rest is ciphertext. Input shorter than 16
                // bytes, a different key or altered data throws, and the method returns "".
                byte[] data = Convert.FromBase64String(str);             //定义字节数组，用来存储要解密的字符串（IV在前）
                MemoryStream MStream = new MemoryStream();                             //实例化内存流对象
                //使用内存流实例化解密流对象       
                CryptoStream CStream = new CryptoStream(MStream, aes.CreateDecryptor(key, data[..16]), CryptoStreamMode.Write);
                //向解密流中写入数据
                CStream.Write(data, 16, data.Length - 16);
                CStream.FlushFinalBlock();                  //释放解密流     

                // Decodes as UTF-16 to match Encoding.Unicode in Encrypt.
                return Encoding.Unicode.GetString(MStream.ToArray());       //返回解密后的字符串
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog("Decrypt", ex);
                return "";
            }
        }

        /// <summary>
        /// 获取字符串的首字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetFirstLetter(string str)
        {
            // Null or empty input returns "" here, while GetSortTag returns "#" for the same
            // input.
            string res = "";
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    string first = str.Substring(0, 1);
                    int asc = Convert.ToInt32(Convert.ToChar(first));
                    // 65–90 and 97–122 are ASCII A–Z and a–z; these letters are simply uppercased.
                    if ((asc >= 65 && asc <= 90) || (asc >= 97 && asc <= 122))
                    {
                        res = first.ToUpper();
                    }
                    else
                    {
                        ChineseChar chineseChar = new ChineseChar(first[0]);
                        // Takes the first letter of the first listed reading, e.g. a reading such
                        // as "ZHONG1" gives "Z". For polyphonic characters the other readings are
                        // ignored.
                        res = chineseChar.Pinyins[0].ToString().Substring(0, 1);
                    }
                }
                catch
                {
                    // Anything the pinyin lookup cannot handle, such as a digit or punctuation,
                    // makes the pinyin lookup throw, and the result is "#".
                    res = "#";
                }
            }
            return res;
        }

        /// <summary>
        /// 获取字符串的拼音缩写
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetSortTag(string str)
        {
            // Builds the tag one character at a time: ASCII letters are uppercased, other
            // characters are replaced by their first pinyin reading with the tone digit 1–5
            // removed, and characters whose lookup throws are kept as they are. Example: "a中1"
            // gives "A" + "ZHONG" + "1".
            string res = "";
            if (!string.IsNullOrEmpty(str))
            {
                for (int i = 0; i < str.Length; i++)
                {
                    char item = str[i];
                    try
                    {
                        var asc = Convert.ToInt32(item);
                        if ((asc >= 65 && asc <= 90) || (asc >= 97 && asc <= 122))
                        {
                            res += Char.ToUpper(item);
                        }
                        else
                        {
                            ChineseChar chineseChar = new ChineseChar(item);
                            res += chineseChar.Pinyins[0].TrimEnd('1', '2', '3', '4', '5');
                        }
                    }
                    catch
                    {
                        res += item.ToString();
                    }
                }
            }
            // Only null or empty input can leave res empty, because each character adds at least
            // itself.
            if (string.IsNullOrEmpty(res))
            {
                return "#";
            }
            return res;
        }

        /// <summary>
        /// 比较两个时间
        /// </summary>
        /// <param name="lastMessageTime"></param>
        /// <param name="sendTime"></param>
        /// <returns></returns>
        public static bool CompareDataTime(DateTime lastMessageTime, DateTime sendTime)
        {
            // True only when sendTime is strictly later and more than one full minute after
            // lastMessageTime. Example: 10:00:00 then 10:01:30 gives true, 10:00:50 gives false,
            // and an earlier sendTime always gives false.
            bool result = false;
            if (DateTime.Compare(sendTime, lastMessageTime) > 0)
            {
                TimeSpan t1 = sendTime.Subtract(lastMessageTime).Duration();
                if (t1.TotalMinutes > 1)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 统一转成base64存储避免数据库sql语句影响
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ConvertToBase64String(string str)
        {
            // UTF-8 bytes in, Base64 text out, so quotes and other SQL-sensitive characters cannot
            // appear in the stored value; a null str throws.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }


        /// <summary>
        /// 转换为GB KB MB
        /// </summary>
        /// <param name="size"></param>
        /// <param name="mod"></param>
        /// <returns></returns>
        public static string ToGB(double size, double mod)
        {
            // mod is the step between units, e.g. 1024 or 1000, and must be greater than 1 for the
            // loop to end; sizes that reach mod^6 or more step past "PB" and index outside the
            // array.
            string[] units = new string[] { "B", "KB", "MB", "GB", "TB", "PB" };
            int i = 0;
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            // Math.Round rounds halves to even. Example: 2560 with mod 1024 becomes 2.5 at index 1
            // and gives "2KB", and 3584 becomes 3.5 and gives "4KB". No space is placed before the
            // unit.
            return Math.Round(size) + units[i];
        }
    }

    public class ThriftHelper
    {
        /// <summary>
        /// The remote log server's address: appSettings "LogServer" of the program's config file.
        /// </summary>
        public static string LogServer = ConfigurationManager.AppSettings["LogServer"];

        /// <summary>
        /// Each call builds its own socket transport to LogServer on port 8899 with a 3000 ms
        /// timeout, uses the compact protocol (which the server must also use), and blocks on Wait
        /// until the call finishes.
        /// </summary>
        public static void WriteLog(string account, int errorLevel, string errorInfo)
        {
            TTransport transport = null;
            try
            {
                transport = new TSocketTransport(LogServer, 8899, new TConfiguration(), 3000);
                TProtocol protocol = new TCompactProtocol(transport);
                WriteLogService.Client client = new WriteLogService.Client(protocol);

                // The payload is a JSON object with three string fields; errorLevel is sent as
                // decimal text, not as a number.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("account", account);
                dic.Add("errorLevel", errorLevel.ToString());
                dic.Add("errorInfo", errorInfo);
                client.WriteLog(JsonConvert.SerializeObject(dic)).Wait();
            }
            catch (Exception)
            {
                // Any failure, including a missing LogServer setting or an unreachable server, is
                // dropped so that logging never reaches the caller.
                return;
            }
            finally
            {
                // The transport is closed on every path, both after a successful send and after an
                // exception.
                if (transport != null)
                    transport.Close();
            }
        }

    }
}
