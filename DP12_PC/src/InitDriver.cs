/*
 * Checks the registry for an installed driver package and runs a bundled batch script to install
 * it when the package is missing. InitCheckDriver reads bHasInstallDriver first and returns true
 * only when it ran the script; it does not set that flag itself. IsRegistryExist applies the same
 * registry test only on Windows 10 or later and reports true on earlier versions. Both go through
 * IsWin10RegisterExist, a substring search over the subkey names of one registry key.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;


namespace DP12_PC
{
    public class InitDriver
    {
        /// <summary>
        /// Not assigned in this class; when true, InitCheckDriver skips the registry check and the
        /// install entirely.
        /// </summary>
        public static bool bHasInstallDriver = false;

        public static bool InitCheckDriver()
        {
            if (bHasInstallDriver)
                return false;
            else if (!IsWin10RegisterExist(Registry.LocalMachine, "DRIVERS\\DriverDatabase\\DriverPackages", "ai_dsp_usb"))
            {
                // The script is looked up in a Driver folder next to the executable; the call
                // blocks until the script exits, and its exit code is not read.
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = Application.StartupPath + @"\Driver\cmd.bat",
                };

                //执行命令行的程序
                Process p = new Process() { StartInfo = startInfo };
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
                p.Dispose();

                return true;
            }

            return false;
        }
        public static bool IsRegistryExist()
        {
            Version ver_win10 = new Version("10.0");
            Version ver_os = Environment.OSVersion.Version;

            if(ver_os.CompareTo(ver_win10) >= 0)
            {
                return IsWin10RegisterExist(Registry.LocalMachine, "DRIVERS\\DriverDatabase\\DriverPackages", "ai_dsp_usb");
            }
            else
            {
                // windows 10 以下都不检查
                return true;
            }
        }
        /// <summary>
        /// 判断一个键是否存在
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subkey"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static bool IsWin10RegisterExist(RegistryKey root, string subkey, string name)
        {
            bool bExistVidPid = false;
            RegistryKey rootLocalMachine = root.OpenSubKey(subkey, false);
            if (rootLocalMachine == null)
            {
                // A key that cannot be opened counts as found, so no install is attempted in that
                // case.
                return true;
            }

            // Names are read before the key is closed; any subkey name that contains the text
            // counts as a match, not only an exact name.
            string[] LocalMachineSub = rootLocalMachine.GetSubKeyNames();
            rootLocalMachine.Close();
            foreach (string mySub in LocalMachineSub)
            {
                if (mySub.Contains(name))
                {
                    bExistVidPid = true;
                    return bExistVidPid;
                }
            }
            return bExistVidPid;
        }

        /// <summary>
        /// Walks every device class under DeviceClasses and looks for a subkey whose name contains
        /// a fixed USB vendor and product string; a class key that fails to open ends the search
        /// with false.
        /// </summary>
        private static bool IsWin7_8RegisterExist()
        {
            RegistryKey root = Registry.LocalMachine;
            string subkey = @"SYSTEM\CurrentControlSet\Control\DeviceClasses";
            bool bExistVidPid = false;

            RegistryKey DeviceClassesLocalMachine = root.OpenSubKey(subkey, false);
            if (DeviceClassesLocalMachine == null)
            {
                return false;
            }

            string[] DeviceClassesLocalMachineSub = DeviceClassesLocalMachine.GetSubKeyNames();
            foreach (string mySub in DeviceClassesLocalMachineSub)
            {
                RegistryKey sub = DeviceClassesLocalMachine.OpenSubKey(mySub, false);
                if (sub == null)
                {
                    DeviceClassesLocalMachine.Close();
                    return false;
                }

                string[] sub1 = sub.GetSubKeyNames();
                sub.Close();
                foreach (string s in sub1)
                {
                    if (s.Contains(@"USB#VID_1483&PID_1095"))
                    {
                        DeviceClassesLocalMachine.Close();
                        return true;
                    }
                }
            }

            DeviceClassesLocalMachine.Close();
            return bExistVidPid;
        }
    }

}
