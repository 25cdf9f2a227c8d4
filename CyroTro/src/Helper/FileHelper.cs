/*
 * Static file-system helpers: directory creation that logs failures instead of throwing, an MD5
 * digest of a file as hex text, and the free space of a drive looked up by its root name.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace CyroTro.Helper
{
    /// <summary>
    /// 文件操作助手类
    /// </summary>
    public class FileHelper
    {
        #region 创建文件夹
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="dir">文件夹路径</param>
        public static void CreatePath(string dir)
        {
            // Null or empty paths and directories that already exist are left alone;
            // CreateDirectory also makes any missing parent folders.
            if (!String.IsNullOrEmpty(dir))
            {
                if (!System.IO.Directory.Exists(dir))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                    catch (Exception ex)
                    {
                        // The failure goes to LogHelper, which also reports it to the remote log
                        // server; the caller is not told.
                        LogHelper.WriteErrorLog("CreateDir", ex);
                    }
                }
            }
        }
        #endregion

        #region 获得文件MD5码
        /// <summary>
        /// 获得文件MD5码
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string filePath)
        {
            try
            {
                byte[] retVal;
                using (System.IO.FileStream file = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    retVal = md5.ComputeHash(file);
                }

                StringBuilder stringBuilder = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 digest
                    // becomes a 32-character string.
                    stringBuilder.Append(retVal[i].ToString("x2"));
                }
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing or locked file, is rethrown as a plain Exception
                // whose message is the method name followed directly by the original message.
                throw new Exception("GetMD5HashFromFile" + ex.Message);
            }
        }
        #endregion

        #region 查询硬盘剩余空间大小
        /// <summary>
        /// 查询硬盘剩余空间大小
        /// </summary>
        /// <param name="str_HardDiskName">硬盘分区名(C:\、D:\）</param>
        /// <returns>剩余空间大小</returns>
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            long freeSpace = 0;
            //硬盘的剩余空间是通过分区（卷标）来计算的：C:  D:

            foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
            {

                // The name must match DriveInfo.Name exactly, for example "C:\"; passing "C:"
                // finds no drive and returns 0, as does any unknown name.
                if (drive.Name == str_HardDiskName)
                {
                    // TotalFreeSpace counts all free bytes on the volume, regardless of per-user
                    // disk quotas.
                    freeSpace = drive.TotalFreeSpace;
                    break;
                }
            }
            return freeSpace;
        }
        #endregion
    }
}
