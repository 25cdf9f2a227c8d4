/*
 * The static constructor fixes the path LocalBase\Data\VideoTransCode.db and creates the folder
 * and password-protected file once, before any derived class reads dataBasePath.
 */
using CyroTro.Helper;
using System.IO;

namespace CyroTro.DataBase
{
    public class VideoTransCodeBase
    {
        protected static string dataBasePath;

        static VideoTransCodeBase()
        {
            //数据的存储地址（LocalBase下的Data文件夹）
            string dataBaseDir = Path.Combine(AppDataPathHelper.Instance.LocalBase, "Data");
            FileHelper.CreatePath(dataBaseDir);
            dataBasePath = Path.Combine(dataBaseDir, "VideoTransCode.db");
            SQLiteHelper.InitDataBase(dataBasePath);
        }
    }
}
