/*
 * The static constructor creates the local app-data "Data" folder and the password-protected
 * database file before any derived class reads dataBasePath.
 */
using DrareRa.Helper;
using System.IO;

namespace DrareRa.DataBase
{
	public class VideoTransCodeBase
	{
		protected static string dataBasePath;
		static VideoTransCodeBase()
		{
			string basePath = Path.Combine(AppDataPathHelper.Instance.LocalBase, "Data");
			FileHelper.CreatePath(basePath);
			dataBasePath = Path.Combine(basePath, "VideoTransCode.db");
			SQLiteHelper.InitDataBase(dataBasePath);
		}
	}
}
