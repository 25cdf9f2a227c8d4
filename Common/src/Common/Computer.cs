/*
 * Reads hardware and operating-system details through WMI queries and turns each into a display
 * string. One shared instance is reached through Instance. Every getter runs its own query and
 * catches every exception, returning a fallback or partly built text instead of throwing.
 * GetDrivers is the only getter that returns nothing: it fills the static Host.drivers dictionary
 * instead. No getter depends on another, so they may be called in any order.
 */
using CustomEnum;
using System;
using System.Collections.Generic;
using System.Management;
using System.Text;

namespace Common
{
    public class Computer
    {
        #region 单例
        /// <summary>
        /// Created lazily by Instance; the private constructor leaves that property as the only way
        /// to obtain an object.
        /// </summary>
        private static Computer instance = null;
        private static readonly object _lock = new object();
        private Computer() { }

        public static Computer Instance
        {
            get
            {
                // The first check skips the lock once the instance exists. The second check,
                // inside the lock, stops two threads that both saw null from creating two
                // instances.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new Computer();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// 获取CPU号
        /// </summary>
        public Tuple<string, string> GetCPU()
        {
            // Stays null when there is no processor instance or when anything below throws, so
            // callers must handle null.
            Tuple<string, string> cpu = null;
            try
            {
                using ManagementClass mc = new ManagementClass(WindowsAPIType.WIN32_Processor.ToString());

                using ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mbo in moc)
                {
                    // The value is split at '@', and the part before the first '-' of the first
                    // piece gets the literal suffix, so "AB-1@C" gives ("ABCLQ", "C"). Without an
                    // '@', reading words[1] throws, the exception is caught, and null is returned.
                    string[] words = mbo[WindowsAPIKeys.SystemName.ToString()].ToString().Split('@');
                    cpu = new Tuple<string, string>(words[0].Split('-')[0] + "CLQ", words[1]);
                    // Only the first processor instance is used.
                    break;
                }
            }
            catch { }
            return cpu;
        }

        /// <summary>
        /// 获取CPU核心
        /// </summary>
        public string GetCPU_Count()
        {
            // Returned unchanged when the query or a parse fails.
            string cpuCount = "CXSB";
            try
            {
                int count = 0;
                using ManagementObjectSearcher searcher =
                    new ManagementObjectSearcher("Select * from " + WindowsAPIType.WIN32_Processor.ToString());
                using ManagementObjectCollection workers = searcher.Get();
                foreach (ManagementObject worker in workers)
                {
                    // Cores of all processor instances are summed, so two sockets of four cores
                    // give 8 and the result "8H".
                    using (worker) count += int.Parse(worker[WindowsAPIKeys.NumberOfCores.ToString()].ToString());
                }
                // A total of exactly 2 returns its own literal instead of "2H"; zero processors
                // give "0H".
                if (count == 2) return "SH";
                cpuCount = count.ToString() + "H";
            }
            catch { }
            return cpuCount;
        }

        /// <summary>
        /// 获取内存
        /// </summary>
        public string GetPhisicalMemory()
        {
            try
            {
                using ManagementObjectSearcher searcher = new ManagementObjectSearcher();
                searcher.Query = new SelectQuery("Win32_PhysicalMemory", "", new string[] { "Capacity" });
                using ManagementObjectCollection collection = searcher.Get();
                using ManagementObjectCollection.ManagementObjectEnumerator em = collection.GetEnumerator();

                // Sum of Capacity over all memory modules, in bytes; modules with no Capacity
                // value add nothing.
                long capacity = 0;

                while (em.MoveNext())
                {
                    ManagementBaseObject mo = em.Current;

                    if (mo.Properties["Capacity"].Value != null)
                    {
                        try
                        {
                            capacity += long.Parse(mo.Properties["Capacity"].Value.ToString());
                        }
                        catch
                        {
                            // A value that cannot be parsed as long ends the whole method with
                            // this literal, dropping the modules already added.
                            return "CXSB";
                        }
                    }
                }

                // Formatted by StringHelper.ToGB with 1024f as its base, while GetDiskSize passes
                // 1000f. Any other failure in this method returns an empty string.
                return StringHelper.ToGB(capacity, 1024f);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取磁盘大小
        /// </summary>
        /// <returns></returns>
        public string GetDiskSize()
        {
            string diskSize = string.Empty;
            StringBuilder sb = new StringBuilder();
            // If anything throws, the result stays empty, because diskSize is only assigned after
            // the loop finishes; drives read before the failure are discarded too.
            try
            {
                using ManagementClass mc = new ManagementClass(WindowsAPIType.Win32_DiskDrive.ToString());
                using ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // A drive with no Size (an empty card reader) is skipped.
                    if (mo[WindowsAPIKeys.Size.ToString()] == null) continue;
                    long diskByteSize = Convert.ToInt64(mo[WindowsAPIKeys.Size.ToString()].ToString());
                    sb.Append(StringHelper.ToGB(diskByteSize, 1000f) + "+");
                }
                // There is one entry per drive with a Size, joined by '+', so two drives give
                // "A+B". The trim removes the trailing '+'.
                diskSize = sb.ToString().TrimEnd('+');
            }
            catch
            {
            }
            return diskSize;
        }

        /// <summary>
        /// 获取计算机品牌型号
        /// </summary>
        public string GetComputerVersion()
        {
            // Each system instance appends its manufacturer and model after literal labels. A null
            // property adds nothing but its label, and an exception keeps whatever was appended
            // before it.
            string cs = "";
            try
            {
                using ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                using ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    cs += "ZZS：" + mo["Manufacturer"]?.ToString()+"XH：" + mo["Model"]?.ToString();
                }
            }
            catch
            {
               
            }
            return cs;
        }

        /// <summary>
        /// 获取分辨率
        /// </summary>
        public string GetFenbianlv()
        {
            // Kept when there is no display configuration instance, or when a missing width or
            // height makes ToString throw.
            string con = "1920*1080";
            try
            {
                using ManagementClass mc = new ManagementClass(WindowsAPIType.Win32_DisplayConfiguration.ToString());
                using ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    con = mo[WindowsAPIKeys.PelsWidth.ToString()].ToString() + "*" + mo[WindowsAPIKeys.PelsHeight.ToString()].ToString();
                    // Only the first display configuration is read.
                    break;
                }

            }
            catch
            {
               
            }
            return con;
        }

        /// <summary>
        /// 获取显卡
        /// </summary>
        public string GetVideoController()
        {
            string vc = "";
            try
            {
                string name = "";
                string rl = "";
                using ManagementClass mc = new ManagementClass("Win32_VideoController");
                using ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    name = mo["Name"]?.ToString();
                    // Convert.ToInt64 of a null string gives 0, so an adapter without AdapterRAM
                    // is reported with a size of zero rather than skipped.
                    rl = StringHelper.ToGB(Convert.ToInt64(mo["AdapterRAM"]?.ToString()), 1024);
                    // Adapters are appended one after another with no separator between entries;
                    // an exception keeps the adapters added before it.
                    vc += "MC：" + name + "RL：" + rl;
                }
            }
            catch
            {
            }
            return vc;
        }

        /// <summary>
        /// 获取操作系统
        /// </summary>
        public string GetWindowsVersion()
        {
            string ws = "";
            try
            {
                using ManagementClass mc = new ManagementClass("Win32_OperatingSystem");
                using ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Caption and architecture are joined with no separator, and only the first
                    // operating system instance is read.
                    ws += mo["Caption"]?.ToString();
                    ws += mo["OSArchitecture"]?.ToString();
                    break;
                }
            }
            catch
            {
               
            }
            return ws;
        }

        /// <summary>
        /// 获取声卡
        /// </summary>
        public string GetSoundDevice()
        {
            string sound = "";
            try
            {
                string name = "";

                using ManagementClass mc = new ManagementClass("Win32_SoundDevice");

                using ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    name = mo["Name"]?.ToString();
                    // Devices without a name are skipped.
                    if (name != null)
                    {
                        sound += "MC：" + name;
                    }
                }
            }
            catch
            {
                
            }
            return sound;
        }

        /// <summary>
        /// 获取驱动程序
        /// </summary>
        public void GetDrivers()
        {
            try
            {
                string deviceName = "";
                string driverProviderName = "";
                string driverName = "";
                string driverVersion = "";


                using ManagementClass mc = new ManagementClass("Win32_PnPSignedDriver");

                using ManagementObjectCollection moc = mc.GetInstances();
                // Results go into the shared Host.drivers map keyed by device name, one entry per
                // driver. Nothing is cleared first, so a second call adds every entry again.
                foreach (ManagementObject mo in moc)
                {
                    deviceName = mo["DeviceName"]?.ToString();
                    driverProviderName = mo["DriverProviderName"]?.ToString();
                    driverName = mo["DriverName"]?.ToString();
                    driverVersion = mo["DriverVersion"]?.ToString();
                    // Drivers lacking a device or driver name are skipped; a null provider or
                    // version just leaves its label empty.
                    if (deviceName != null && driverName != null)
                    {
                        // Several drivers may report the same device name, so they are collected
                        // in one list.
                        if (Host.drivers.ContainsKey(deviceName))
                        {
                            Host.drivers[deviceName].Add("CS：" + driverProviderName + "MC：" + driverName + "BB：" + driverVersion);
                        }
                        else
                        {
                            Host.drivers.Add(deviceName, new List<string>() { "CS：" + driverProviderName + "MC：" + driverName + "BB：" + driverVersion });
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
