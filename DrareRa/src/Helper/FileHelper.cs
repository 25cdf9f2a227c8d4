/*
 * Static file-system helpers: create a folder, hash a file with MD5, and read a drive's free
 * space. Each handles failure differently. CreatePath logs and carries on, the MD5 method
 * rethrows, and the free-space lookup returns 0 when no drive matches.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DrareRa.Helper
{
    /// <summary>
    /// 文件操作的辅助类
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="dir"></param>
        public static void CreatePath(string dir)
        {
            // Null, empty and already-existing paths do nothing. A failed create is logged and not
            // thrown, so the caller gets no failure signal from this method.
            if (!string.IsNullOrEmpty(dir))
            {
                if (!System.IO.Directory.Exists(dir))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteErrorLog("CreateDir", ex);
                    }
                }
            }
        }
        public static string GetMD5HashFromFile(string filePath)
        {
            try
            {
                byte[] retVal;
                using (System.IO.FileStream file = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    MD5 md5 = new MD5CryptoServiceProvider();
                    retVal = md5.ComputeHash(file);
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each of the 16 hash bytes becomes two lowercase hex digits, e.g. 0x0A gives
                    // "0a", for a 32-character result.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception whose message is a fixed prefix followed by
                // the original message; the original exception object is not attached.
                throw new Exception("获取文件MD5时出现错误" + ex.Message);
            }
        }

        //函数返回值为剩余硬盘空间大小            
        /// <summary>
        /// 获取磁盘剩余空间大小
        /// </summary>
        /// <param name="str_HardDiskName">D:/</param>
        /// <returns></returns>
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            long freeSpace = 0;
            //创建一个DriveInfo类，该类为特定驱动器提供信息   
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                // The name must equal DriveInfo.Name exactly as reported, including case and
                // separator. With no match the method returns 0, the same value as a full drive.
                if (drive.Name == str_HardDiskName)
                {
                    // 返回此驱动器上可用的可用空闲空间量 
                    freeSpace = drive.TotalFreeSpace;
                    break;
                }
            }
            return freeSpace;
        }
    }
}
