/*
 * Keeps settings state in a singleton that is created on first use. The singleton holds the system
 * setting, which is loaded from the database when the object is built, and a selected menu index.
 * Assigning either value raises a change notification. SetKjzdqd makes a fixed-name shortcut in
 * the user's Startup folder match the setting's Kjzdqd flag.
 */
using Entity;
using System;
using System.IO;

namespace DataCache
{
    public class SettingDC : DataCacheBase
    {
        private static object _lock = new object();

        private static SettingDC instance;

        public static SettingDC Instance
        {
            get
            {
                // The outer test skips the lock once an instance exists. The inner test stops two
                // threads that both saw null from each building an instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new SettingDC();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Drops the singleton without locking; the next Instance access builds a fresh object with
        /// the stored Setting and default SelectMenu.
        /// </summary>
        public static void Clearn()
        {
            instance = null;
        }

        private int selectMenu;
        public int SelectMenu
        {
            get { return selectMenu; }
            set
            {
                selectMenu = value;
                RaisePropertyChanged(() => SelectMenu);
            }
        }

        /// <summary>
        /// The configuration is read when an instance is constructed, so the first Instance access
        /// after Clearn reads it again. A null result falls back to an empty SYSTEMSETTING.
        /// </summary>
        private SYSTEMSETTING setting = new DataBase.SystemConfiguration().GetSystemConfiguration() ?? new SYSTEMSETTING();
        public SYSTEMSETTING Setting
        {
            get { return setting; }
            set
            {
                setting = value;
                RaisePropertyChanged(() => Setting);
            }
        }

        /// <summary>设置开机自动启动</summary>
        public void SetKjzdqd()
        {
            //获取启动目录
            string startupShortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "云楼.lnk");

            // When the flag is on, the shortcut is created only if it is missing. When the flag is
            // off, it is deleted only if present. In every other case nothing changes.
            if (Setting.Kjzdqd)
            {
                if (!File.Exists(startupShortcut))
                {
                    CreateShortcut(startupShortcut, null);
                }
            }
            else if (File.Exists(startupShortcut))
            {
                File.Delete(startupShortcut);
            }
        }

        /// <summary>创建快捷键</summary>
        /// <param name="lnkFilePath">快捷方式位置</param>
        /// <param name="args">参数</param>
        private static void CreateShortcut(string lnkFilePath, string args)
        {
            // Calls the WScript.Shell COM object late-bound through dynamic. Save writes the .lnk
            // file to lnkFilePath with no arguments when args is null.
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
            var shortcut = shell.CreateShortcut(lnkFilePath);
            // The shortcut targets the executable that started this process.
            shortcut.TargetPath = Environment.ProcessPath;
            shortcut.Arguments = args;
            shortcut.WorkingDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            shortcut.Save();
        }
    }
}
