/*
 * Static helpers for files: free space on a drive, directory creation, readable sizes, MD5 hex
 * digests of files, streams and byte arrays, and GZip compression of byte arrays. File names and
 * extensions are mapped to the FileType enum by GetFileTypeByName or GetFileTypeByPostfix.
 * GetFileImage then turns that FileType into an icon resource. None of the methods keep state
 * between calls.
 */
using CustomEnum;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common
{
    public class FileHelper
    {
        /// <summary>
        /// 获取硬盘剩余空间(GB)
        /// </summary>
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            long freeSpace = 0;

            DriveInfo[] drives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in drives)
            {
                // The name must match DriveInfo.Name exactly, such as "C:\" with its trailing
                // backslash; when no drive matches, 0 is returned.
                if (drive.Name == str_HardDiskName)
                {
                    // Integer division truncates to whole gigabytes of 1024³ bytes, so
                    // 1,900,000,000 free bytes give 1.
                    freeSpace = drive.TotalFreeSpace / (1024 * 1024 * 1024);
                    break;
                }
            }
            return freeSpace;
        }
        /// <summary>
        /// 若目录不存在 则新建该目录
        /// </summary>
        /// <param name="dir"></param>
        public static void CreatePath(string dir)
        {
            // Null or empty input does nothing, and a failure to create the directory is logged
            // instead of thrown.
            if (!string.IsNullOrEmpty(dir))
            {
                if (!Directory.Exists(dir))
                {
                    try
                    {
                        Directory.CreateDirectory(dir);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("CreateDir", ex);
                    }
                }
            }
        }

        /// <summary>
        /// 获取简易的文件大小描述
        /// </summary>
        /// <param name="fileLength">文件大小 B</param>
        /// <returns></returns>
        public static string GetFileSize(long fileLength)
        {
            string lengthDesc;
            // Each step divides by 1024 and prints two decimals in the current culture, so 1536
            // gives "1.50KB" and 1048576 gives "1.00MB".
            if (fileLength < 1024) //小于1kb
                lengthDesc = fileLength + "B";
            else if (fileLength < 1048576) //小于1mb
                lengthDesc = ((Convert.ToDouble(fileLength) / 1024)).ToString("0.00") + "KB";
            else if (fileLength < 1073741824) //小于1G
                lengthDesc = ((Convert.ToDouble(fileLength) / 1024 / 1024)).ToString("0.00") + "MB";
            else if (fileLength < 1099511627776) //小于1T
                lengthDesc = ((Convert.ToDouble(fileLength) / 1024 / 1024 / 1024)).ToString("0.00") + "GB";
            else if (fileLength < 1125899906842624) //小于1P
                lengthDesc = ((Convert.ToDouble(fileLength) / 1024 / 1024 / 1024 / 1024)).ToString("0.00") + "TB";
            else //PB
                lengthDesc = ((Convert.ToDouble(fileLength) / 1024 / 1024 / 1024 / 1024 / 1024)).ToString("0.00") + "PB";

            return lengthDesc;
        }

        /// <summary>
        /// 根据文件名获取文件类型
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static FileType GetFileTypeByName(string fileName)
        {
            string tempPostfix = "";
            // The extension is taken from the last dot, so "a.b.docx" gives "docx"; a name without
            // a dot, or ending in a dot, gives unknown.
            if (fileName.IndexOf('.') > -1)
                tempPostfix = fileName.Substring(fileName.LastIndexOf('.'));
            FileType fileType = FileType.unknown;
            // The comparison with the enum names is case-sensitive here, so "REPORT.PDF" is
            // unknown, while GetFileTypeByPostfix lowercases first.
            if (!string.IsNullOrEmpty(tempPostfix) && Enum.GetNames(typeof(FileType)).Contains(tempPostfix.Substring(1)))
            {
                fileType = (FileType)Enum.Parse(typeof(FileType), tempPostfix.Substring(1));
            }
            return fileType;
        }

        /// <summary>
        /// 根据后缀名获取文件类型
        /// </summary>
        /// <param name="filePostfix"></param>
        /// <returns></returns>
        public static FileType GetFileTypeByPostfix(string filePostfix)
        {
            FileType fileType = FileType.unknown;
            // The first character is assumed to be the dot and is dropped whatever it is. So
            // ".PDF" gives pdf, but "pdf" without the dot is looked up as "df".
            if (!string.IsNullOrEmpty(filePostfix) && Enum.GetNames(typeof(FileType)).Contains(filePostfix.Substring(1).ToLower()))
            {
                fileType = (FileType)Enum.Parse(typeof(FileType), filePostfix.Substring(1).ToLower());
            }
            return fileType;
        }

        /// <summary>
        /// 检查是否是图片
        /// </summary>
        /// <param name="filePostfix"></param>
        /// <returns></returns>
        public static bool CheckImage(string filePostfix)
        {
            // Expects the extension with its dot, and null throws here. Only five extensions
            // count, so ".tif", which GetFileImage shows with the picture icon, returns false.
            filePostfix = filePostfix.ToLower();
            if (filePostfix == ".jpeg" || filePostfix == ".jpg" || filePostfix == ".gif"
                || filePostfix == ".png" || filePostfix == ".bmp")
            {
                return true;
            }
            return false;
        }

        public static ImageSource GetFileImage(FileType ft, Control c)
        {
            // Resources are looked up through c with FindResource, which throws when the key
            // cannot be found. Enum values not listed fall to the default unknown icon.
            switch (ft)
            {
                default: return c.FindResource("chat_file_unknown") as ImageSource;
                case FileType.unknown: return c.FindResource("chat_file_unknown") as ImageSource;
                //music
                case FileType.mp3: case FileType.wma: case FileType.wav: return c.FindResource("chat_file_music") as ImageSource;
                //video
                case FileType.asf: case FileType.avi: case FileType.flv: case FileType.wmv: case FileType.mp4: case FileType.rmvb: return c.FindResource("chat_file_video") as ImageSource;
                //pic
                case FileType.jpg: case FileType.jpeg: case FileType.png: case FileType.bmp: case FileType.tif: case FileType.gif: return c.FindResource("chat_file_pic") as ImageSource;
                //txt
                case FileType.txt: return c.FindResource("chat_file_txt") as ImageSource;
                //word
                case FileType.doc: case FileType.docx: return c.FindResource("chat_file_word") as ImageSource;
                //excel
                case FileType.xls: case FileType.xlsx: return c.FindResource("chat_file_excel") as ImageSource;
                //pdf
                case FileType.pdf: return c.FindResource("chat_file_pdf") as ImageSource;
                //ppt
                case FileType.ppt: case FileType.pptx: return c.FindResource("chat_file_ppt") as ImageSource;
                //compression
                case FileType.zip: case FileType.rar: return c.FindResource("chat_file_compression") as ImageSource;
            }
        }

        /// <summary>
        /// 获取文件的md5码
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string filePath)
        {
            try
            {
                // FileMode.Open requires the file to exist; read access alone opens read-only files.
                // Any failure is rethrown as Exception with the method name prefixed to the message.
                byte[] retVal;
                using (FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    retVal = md5.ComputeHash(file);
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each of the 16 hash bytes becomes two lowercase hex digits, giving a
                    // 32-character string; a byte of 10 becomes "0a".
                    sb.Append((retVal[i]).ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile" + ex.Message);
            }
        }

        /// <summary>
        /// 获取流的md5码
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string GetMD5HashFromStream(Stream s)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // Hashes from the stream's current position to its end, and leaves the stream open
                // and positioned at its end.
                byte[] retVal = md5.ComputeHash(s);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append((retVal[i]).ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // The message prefix is the same text as in GetMD5HashFromFile, followed directly
                // by the original message with no separator.
                throw new Exception("GetMD5HashFromFile" + ex.Message);
            }
        }

        /// <summary>
        /// 获取bytes的md5码
        /// </summary>
        /// <param name="bs"></param>
        /// <returns></returns>
        public static string GetMD5HashFromBytes(byte[] bs)
        {
            try
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // A null array throws and is rewrapped like the other failures.
                byte[] retVal = md5.ComputeHash(bs);

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append((retVal[i]).ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile" + ex.Message);
            }
        }

        public static byte[] GZipBytes(byte[] bytes)
        {
            using (MemoryStream gzipStream = new MemoryStream())
            {
                // leaveOpen true keeps gzipStream usable after the compressor is disposed.
                System.IO.Compression.GZipStream compressionStream = new System.IO.Compression.GZipStream(gzipStream,
                System.IO.Compression.CompressionMode.Compress, true);

                compressionStream.Write(bytes, 0, bytes.Length);

                // Disposing writes the remaining compressed data and the GZip footer. It must come
                // before ToArray, since an earlier ToArray would miss them.
                compressionStream.Dispose();

                return gzipStream.ToArray();
            }
        }

        public static byte[] UnGZipBytes(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                MemoryStream memoryStream = new MemoryStream(bytes);

                // Input that is not valid GZip data makes CopyTo throw.
                System.IO.Compression.GZipStream gunzipStream = new System.IO.Compression.GZipStream(memoryStream,
                System.IO.Compression.CompressionMode.Decompress, true);

                gunzipStream.CopyTo(ms);

                gunzipStream.Dispose(); memoryStream.Dispose();

                // ms grows as decompressed data is copied in, so no output size has to be known
                // beforehand.
                return ms.ToArray();
            }
        }
    }
}
