/*
 * Loads and saves an XML settings file whose path is held in XmlPath, which must be set before any
 * other call. LoadConfig first restores the file from the ".bak" copy that BackUpConfig writes, if
 * needed. It then reads the ClientInfo and MeetingMainLocation sections into a CONFIG object.
 * SetMeetingMainLocation writes the window position back into the same file, and one shared
 * instance is reached through Instance.
 */
using System;
using System.IO;
using System.Xml;

namespace Common
{
    public class ConfigHelper
    {
        #region 单例
        private static ConfigHelper instance = null;
        private static readonly object _lock = new object();

        public static ConfigHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        // The second check inside the lock keeps two racing threads from creating
                        // two instances.
                        if (instance == null)
                        {
                            instance = new ConfigHelper();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        string xmlPath;

        public string XmlPath
        {
            get { return xmlPath; }
            set { xmlPath = value; }
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns></returns>
        public Entity.CONFIG LoadConfig()
        {
            // A missing or damaged file is restored from the ".bak" copy written by BackUpConfig.
            // Null is returned when there is no ".bak" to restore it from.
            if (!File.Exists(XmlPath))
            {
                if (File.Exists(XmlPath + ".bak"))
                {
                    // The field and the property hold the same path. Copying without overwrite
                    // works here because the file was just found missing.
                    File.Copy(xmlPath + ".bak", xmlPath);
                }
                else
                {
                    return null;
                }
            }
            Entity.CONFIG config = new Entity.CONFIG();
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(XmlPath);
            }
            catch (XmlException)
            {
                if (!File.Exists(XmlPath + ".bak")) return null;
                // A file that fails to parse is overwritten from the backup and loaded once more;
                // an XmlException on that second load is not caught.
                File.Copy(XmlPath + ".bak", XmlPath, true);
                doc.Load(XmlPath);
            }
            Entity.CLIENTINFO ci = new Entity.CLIENTINFO();
            config.MyClientInfo = ci;

            // Both sections must exist under the Config root: SelectSingleNode returns null for a
            // missing one, and reading ChildNodes then throws. Comment nodes are skipped, and
            // empty values keep the defaults of the new object.
            foreach (XmlNode xn in doc.SelectSingleNode("Config//ClientInfo").ChildNodes)
            {
                if (xn.NodeType == XmlNodeType.Comment) continue;
                if (xn.Name == "ClientVersion")
                {
                    var v = xn.InnerText;
                    if (!string.IsNullOrEmpty(v))
                    {
                        ci.ClientVersion = v;
                    }
                }
                if (xn.Name == "ClientAuthority")
                {
                    var v = xn.InnerText;
                    if (!string.IsNullOrEmpty(v))
                    {
                        // Parsed with the current culture, like the doubles below. This matches
                        // the culture ToString uses in SetMeetingMainLocation when both run under
                        // the same culture.
                        ci.ClientAuthority = Convert.ToInt32(v);
                    }
                }
            }

            Entity.MEETINGMAINLOCATION mml = new Entity.MEETINGMAINLOCATION();
            config.MyMeetingMainLocation = mml;

            foreach (XmlNode xn in doc.SelectSingleNode("Config//MeetingMainLocation").ChildNodes)
            {
                if (xn.NodeType == XmlNodeType.Comment) continue;
                if (xn.Name == "LastWindowTop")
                {
                    var v = xn.InnerText;
                    if (!string.IsNullOrEmpty(v))
                    {
                        mml.LastWindowTop = Convert.ToDouble(v);
                    }
                }

                if (xn.Name == "LastWindowLeft")
                {
                    var v = xn.InnerText;
                    if (!string.IsNullOrEmpty(v))
                    {
                        mml.LastWindowLeft = Convert.ToDouble(v);
                    }
                }
            }
            return config;
        }

        /// <summary>
        /// 写入上次会议主界面位置
        /// </summary>
        /// <param name="location"></param>
        public void SetMeetingMainLocation(Entity.MEETINGMAINLOCATION location)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(XmlPath);

            // Only existing child elements are updated; a missing LastWindowTop or LastWindowLeft
            // element is not created.
            foreach (XmlNode xn in doc.SelectSingleNode("Config//MeetingMainLocation").ChildNodes)
            {
                if (xn.NodeType == XmlNodeType.Comment) continue;
                if (xn.Name == "LastWindowTop")
                {
                    // NaN means no position, so the stored value is left as it was.
                    if (!double.IsNaN(location.LastWindowTop))
                    {
                        xn.InnerText = location.LastWindowTop.ToString();
                    }
                }
                if (xn.Name == "LastWindowLeft")
                {
                    if (!double.IsNaN(location.LastWindowLeft))
                    {
                        xn.InnerText = location.LastWindowLeft.ToString();
                    }
                }
            }
            doc.Save(XmlPath);
        }

        /// <summary>
        /// 备份配置文件
        /// </summary>
        public void BackUpConfig()
        {
            // Overwrites any earlier backup; LoadConfig falls back to this copy.
            File.Copy(XmlPath, XmlPath + ".bak", true);
        }
    }
}
