/*
 * Reads and writes a window's saved size and position in an XML file at XmlPath, and keeps a .bak
 * copy of that file. All callers share one instance from Instance, and XmlPath must be assigned
 * before any other call. LoadSizeConfig rebuilds a missing file from the .bak copy, so
 * BackUpConfig must have run on a good file for that recovery to work. Reading and writing both
 * use the current culture's number format, so values round-trip only while that culture stays the
 * same.
 */
using DrareRa.Entity;
using System;
using System.Xml;

namespace DrareRa.Helper
{
    /// <summary>
    /// 读取配置文件
    /// </summary>
    public class ConfigHelper
    {
        private static ConfigHelper instance;
        private string xmlPath;

        private static Object _lock = new Object();
        /// <summary>
        /// 唯一实例
        /// </summary>
        public static ConfigHelper Instance
        {
            get
            {
                // Double-checked locking. The outer test skips the lock once the instance exists.
                // The inner test stops two threads that both passed the outer test from creating
                // two instances.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new ConfigHelper();
                        }
                    }
                }
                return instance;
            }
        }

        public string XmlPath { get => xmlPath; set => xmlPath = value; }

        /// <summary>
        /// 加载三维窗体大小的设置
        /// </summary>
        /// <returns></returns>
        public THREEDIMENSIONWINDOWSIZE LoadSizeConfig()
        {
            // A missing file is copied back from XmlPath + ".bak". With neither file present the
            // method returns null instead of throwing, so callers must handle null.
            if (!System.IO.File.Exists(XmlPath))
            {
                if (System.IO.File.Exists(XmlPath + ".bak"))
                {
                    System.IO.File.Copy(XmlPath + ".bak", XmlPath);
                }
                else
                {
                    return null;
                }
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(XmlPath);
            THREEDIMENSIONWINDOWSIZE tmw = new THREEDIMENSIONWINDOWSIZE();
            // The file must contain a ThreeDimensionWindowSize element somewhere under the Config
            // root; the // step searches all descendants of Config.
            XmlNodeList nodeList = xmlDoc.SelectSingleNode("Config//ThreeDimensionWindowSize").ChildNodes;
            foreach (XmlNode xn in nodeList)//遍历所有子节点
            {
                // Comment nodes are skipped. Any other child whose name matches none of the four
                // checks is ignored.
                if (xn.NodeType == XmlNodeType.Comment) continue;
                if (xn.Name == "LastWindowWidth")
                {
                    string lastWindowWidth = xn.InnerText;
                    if (!string.IsNullOrEmpty(lastWindowWidth))
                    {
                        tmw.LastWindowWidth = Convert.ToDouble(lastWindowWidth);
                    }
                }
                if (xn.Name == "LastWindowHeight")
                {
                    string lastWindowHeight = xn.InnerText;
                    if (!string.IsNullOrEmpty(lastWindowHeight))
                    {
                        tmw.LastWindowHeight = Convert.ToDouble(lastWindowHeight);
                    }
                }
                if (xn.Name == "LastWindowTop")
                {
                    string lastWindowTop = xn.InnerText;
                    if (!string.IsNullOrEmpty(lastWindowTop))
                    {
                        tmw.LastWindowTop = Convert.ToDouble(lastWindowTop);
                    }
                }
                if (xn.Name == "LastWindowLeft")
                {
                    string lastWindowLeft = xn.InnerText;
                    if (!string.IsNullOrEmpty(lastWindowLeft))
                    {
                        tmw.LastWindowLeft = Convert.ToDouble(lastWindowLeft);
                    }
                }
            }
            return tmw;
        }

        /// <summary>
        /// Rewrites only the children whose value in size is not NaN. For example, a size with only
        /// LastWindowTop = 40 changes that one element and leaves the other three texts as they
        /// were. Unlike LoadSizeConfig, it loads XmlPath directly, with no fallback to the .bak
        /// copy.
        /// </summary>
        public void SetThreeDimensionWindowSize(THREEDIMENSIONWINDOWSIZE size)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(XmlPath);

            XmlNodeList nodeList = xmlDoc.SelectSingleNode("Config//ThreeDimensionWindowSize").ChildNodes;
            foreach (XmlNode xn in nodeList)//遍历所有子节点
            {
                if (xn.NodeType == XmlNodeType.Comment) continue;
                if (xn.Name == "LastWindowWidth")
                {
                    if (!Double.IsNaN(size.LastWindowWidth))
                    {
                        xn.InnerText = size.LastWindowWidth.ToString();
                    }
                   
                }
                if (xn.Name == "LastWindowHeight")
                {
                    if (!Double.IsNaN(size.LastWindowHeight))
                    {
                        xn.InnerText = size.LastWindowHeight.ToString();
                    }
                  
                }
                if (xn.Name == "LastWindowTop")
                {
                    if (!Double.IsNaN(size.LastWindowTop))
                    {
                        xn.InnerText = size.LastWindowTop.ToString();
                    }
                   
                }
                if (xn.Name == "LastWindowLeft")
                {
                    if (!Double.IsNaN(size.LastWindowLeft))
                    {
                        xn.InnerText = size.LastWindowLeft.ToString();
                    }
                  
                }
            }
            // Save writes the whole loaded document back, so comments and unrelated elements in
            // the file are kept.
            xmlDoc.Save(XmlPath);
        }

        /// <summary>
        /// 备份配置文件
        /// </summary>
        public void BackUpConfig()
        {
            // Overwrites any earlier .bak copy. Backing up a damaged file therefore replaces the
            // good copy that LoadSizeConfig would restore from.
            System.IO.File.Copy(XmlPath, XmlPath + ".bak", true);
        }
    }
}
