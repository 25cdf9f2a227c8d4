/*
 * Reads and writes the last window bounds kept in an XML file at XmlPath, under the
 * Config//ThreeDimensionWindowSize node. One lazily created shared instance holds the path, so
 * XmlPath must be set before any load, save or backup. BackUpConfig copies the file to a .bak
 * sibling, and LoadSizeConfig restores from that copy when the main file is missing. Values move
 * between the XML text and a THREEDIMENSIONWINDOWSIZE object, with NaN standing for a missing
 * value.
 */
using CyroTro.Entity;
using System;
using System.IO;
using System.Xml;

namespace CyroTro.Helper
{
    /// <summary>
    /// 配置信息
    /// </summary>
    public class ConfigHelper
    {
        private static ConfigHelper instance;
        private static object _lock=new object();
        /// <summary>
        /// 单例模式
        /// </summary>
        public static ConfigHelper Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from
                // creating two instances.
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

        private string xmlPath;
        /// <summary>
        /// 配置信息路径
        /// </summary>
        public string XmlPath
        {
            get { return xmlPath; }
            set { xmlPath = value; }
        }
        #region 加载表格窗体位置信息
        /// <summary>
        /// 加载界面大小上一次保存信息
        /// </summary>
        /// <returns></returns>
        public THREEDIMENSIONWINDOWSIZE LoadSizeConfig()
        {
            // When the file is missing it is restored from the .bak copy that BackUpConfig writes;
            // with neither file present the caller gets null instead of an object.
            if (!File.Exists(XmlPath))
            {
                if (File.Exists(XmlPath + ".bak"))
                {
                    File.Copy(XmlPath + ".bak", XmlPath);
                }
                else
                {
                    return null;
                }
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(XmlPath);
            THREEDIMENSIONWINDOWSIZE uiSize = new THREEDIMENSIONWINDOWSIZE();
            // The XPath // matches the node at any depth below Config; the node must exist,
            // because its ChildNodes are read without a null check.
            XmlNode WindowSize_XmlNode = xmlDoc.SelectSingleNode("Config//ThreeDimensionWindowSize");
            foreach (XmlNode xn in WindowSize_XmlNode.ChildNodes)
            {
                // Comment nodes are skipped, and a child whose name matches none of the four names
                // is ignored.
                if (xn.NodeType != XmlNodeType.Comment)
                {
                    if (xn.Name == "LastWindowWidth")
                    {
                        string nodeContent = xn.InnerText;
                        if (!String.IsNullOrEmpty(nodeContent))
                        {
                            uiSize.LastWindowWidth = Convert.ToDouble(nodeContent);
                        }
                    }
                    if (xn.Name == "LastWindowHeight")
                    {
                        string nodeContent = xn.InnerText;
                        if (!string.IsNullOrEmpty(nodeContent))
                        {
                            uiSize.LastWindowHeight = Convert.ToDouble(nodeContent);
                        }
                    }
                    if (xn.Name == "LastWindowTop")
                    {
                        string nodeContent = xn.InnerText;
                        if (!string.IsNullOrEmpty(nodeContent))
                        {
                            uiSize.LastWindowTop = Convert.ToDouble(nodeContent);
                        }
                    }
                    if (xn.Name == "LastWindowLeft")
                    {
                        string nodeContent = xn.InnerText;
                        if (!string.IsNullOrEmpty(nodeContent))
                        {
                            uiSize.LastWindowLeft = Convert.ToDouble(nodeContent);
                        }
                    }
                }
            }
            // Fields whose nodes are absent or empty come back as NaN.
            return uiSize;
        }
        #endregion

        #region 保存界面大小
        /// <summary>
        /// 保存界面大小
        /// </summary>
        /// <param name="size">界面大小</param>
        public void SetThreeDimensionWindowSize(THREEDIMENSIONWINDOWSIZE size)
        {
            // All four values must be non-NaN and strictly positive, or nothing is written: a
            // window at Top = 0 or at Left = -8 leaves the file unchanged.
            if (!double.IsNaN(size.LastWindowWidth) && size.LastWindowWidth > 0 && !double.IsNaN(size.LastWindowHeight) && size.LastWindowHeight > 0 && !double.IsNaN(size.LastWindowTop) && size.LastWindowTop > 0 && !double.IsNaN(size.LastWindowLeft) && size.LastWindowLeft > 0)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Unlike LoadSizeConfig this has no .bak restore, so the file at XmlPath must
                // already exist.
                xmlDoc.Load(XmlPath);

                XmlNode WindowSize_XmlNode = xmlDoc.SelectSingleNode("Config//ThreeDimensionWindowSize");
                // Only child nodes already in the file are updated; a missing child is not
                // created.
                foreach (XmlNode xn in WindowSize_XmlNode.ChildNodes)
                {
                    if (xn.NodeType != XmlNodeType.Comment)
                    {
                        if (xn.Name == "LastWindowWidth")
                        {
                            if (!double.IsNaN(size.LastWindowWidth))
                            {
                                xn.InnerText = size.LastWindowWidth.ToString();
                            }
                        }
                        if (xn.Name == "LastWindowHeight")
                        {
                            if (!double.IsNaN(size.LastWindowHeight))
                            {
                                xn.InnerText = size.LastWindowHeight.ToString();
                            }
                        }
                        if (xn.Name == "LastWindowTop")
                        {
                            if (!double.IsNaN(size.LastWindowTop))
                            {
                                xn.InnerText = size.LastWindowTop.ToString();
                            }
                        }
                        if (xn.Name == "LastWindowLeft")
                        {
                            if (!double.IsNaN(size.LastWindowLeft))
                            {
                                xn.InnerText = size.LastWindowLeft.ToString();
                            }
                        }
                    }
                }

                // Saves over the same file, keeping all other nodes as they were loaded.
                xmlDoc.Save(XmlPath);
            }
        }
        #endregion

        public void BackUpConfig()
        {
            // Overwrite is true, so an earlier backup is replaced by the current file.
            File.Copy(XmlPath, XmlPath + ".bak", true);
        }
    }
}
