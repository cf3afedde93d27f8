using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Win32;
using MessageBox = System.Windows.MessageBox;

namespace RECentral3_Installer.TOOL
{
    /// <summary>
    /// The installer's system helpers. Each catches its own failures and answers false or empty,
    /// so a helper never stops the wizard.
    /// </summary>
    public static class Tool
    {
        /// <summary>
        /// The HKCU key that holds the in-progress flag, the install location and the choices.
        /// </summary>
        public const string strSettingPath = "SOFTWARE\\DorteRo\\RECentral 3\\Setting";

        public static string GetComputerSystemVendor()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\BIOS"))
                {
                    return key?.GetValue("SystemManufacturer") as string ?? "";
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// A machine without a system battery is taken for a desktop PC.
        /// </summary>
        public static bool IsPc()
        {
            try
            {
                return SystemInformation.PowerStatus.BatteryChargeStatus.HasFlag(BatteryChargeStatus.NoSystemBattery);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Turns connected standby off. True only when the value changed, since only then the PC
        /// must restart.
        /// </summary>
        public static bool SetCStateRegistry()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Power", true))
                {
                    if (key.GetValue("CsEnabled") is int nValue && nValue == 0)
                        return false;
                    key.SetValue("CsEnabled", 0, RegistryValueKind.DWord);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static void SettingValue(string strPath, string strName, string strValue)
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(strPath))
                {
                    key.SetValue(strName, strValue);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ends the processes that run from that version's product folder, but not the installer's
        /// own, which may lie below it.
        /// </summary>
        public static void KillRECentralHandleProcess(string strInstallPath, string strBundlePath, RECentralVersion eVersion)
        {
            var strFolder = GetProductFolder(strInstallPath, eVersion) + "\\";
            foreach (var process in Process.GetProcesses())
            {
                try
                {
                    var strFile = process.MainModule.FileName;
                    if (strFile.StartsWith(strFolder, StringComparison.OrdinalIgnoreCase) &&
                        !strFile.StartsWith(strBundlePath, StringComparison.OrdinalIgnoreCase))
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// True when no process of that name is left running, also when none ran.
        /// </summary>
        public static bool KillProcessesByName(string strName)
        {
            foreach (var process in Process.GetProcessesByName(strName))
            {
                try
                {
                    process.Kill();
                    process.WaitForExit();
                }
                catch (Exception)
                {
                }
            }
            return Process.GetProcessesByName(strName).Length == 0;
        }

        public static void InstallWarningMessage()
        {
            ShowViewMessage("LAB_MSG_INSTALL_AP_RUNNING");
        }

        public static void UninstallWarningMessage()
        {
            ShowViewMessage("LAB_MSG_UNINSTALL_AP_RUNNING");
        }

        /// <summary>
        /// Tells the user that the setup failed with that status, from whichever thread calls it.
        /// </summary>
        public static void SetupFailedMessage(int nStatus)
        {
            var view = Singleton.View;
            view.Dispatcher.Invoke(() => WarningMessage(view.TryFindResource("LAB_SETUP_FAILED") as string,
                string.Format(view.TryFindResource("LAB_MSG_SETUP_FAILED") as string, "0x" + nStatus.ToString("X8")), view));
        }

        /// <summary>
        /// Ends the wizard as a confirmed cancel does; once cancelled, BootModel plans nothing, so
        /// no install starts after the warning.
        /// </summary>
        public static void CancelInstaller()
        {
            Singleton.View.Dispatcher.Invoke(() =>
            {
                Singleton.InstallViewModel.CancelCommand.Execute(Singleton.View);
                Singleton.View.Close();
            });
        }

        public static bool CancelMessage()
        {
            var view = Singleton.View;
            return MessageBox.Show(view, view.TryFindResource("LAB_MSG_CANCEL") as string,
                view.TryFindResource("LAB_CANCEL") as string, MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        public static void WarningMessage(string strTopic, string strMsg, Window owner)
        {
            MessageBox.Show(owner, strMsg, strTopic, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// The tag that driver setup names carry for this Windows version.
        /// </summary>
        public static string GetOsVersion()
        {
            var version = Environment.OSVersion.Version;
            if (version.Major == 10)
                return "win10";
            if (version.Major == 6 && (version.Minor == 2 || version.Minor == 3))
                return "win8";
            if (version.Major == 6 && version.Minor == 1)
                return "win7";
            return "";
        }

        public static long GetRemainSize(string strPath)
        {
            try
            {
                return new DriveInfo(Path.GetPathRoot(strPath)).AvailableFreeSpace;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// The folder the installed version was put in, as SettingAfterFinished recorded it.
        /// </summary>
        public static string GetOriginalPath()
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(strSettingPath))
                {
                    var strPath = key?.GetValue("InstallLocation") as string;
                    if (!string.IsNullOrEmpty(strPath))
                        return strPath;
                }
            }
            catch (Exception)
            {
            }
            return Singleton.InstallViewModel.strInstallPath;
        }

        public static void GetAVerDriverInfo(ref List<DriverInfo> list)
        {
            foreach (var strPath in new[]
                     {
                         @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
                         @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
                     })
            {
                try
                {
                    using (var key = Registry.LocalMachine.OpenSubKey(strPath))
                    {
                        if (key == null)
                            continue;
                        foreach (var strSubKey in key.GetSubKeyNames())
                        {
                            using (var subKey = key.OpenSubKey(strSubKey))
                            {
                                var strName = subKey?.GetValue("DisplayName") as string;
                                var strUninstall = subKey?.GetValue("UninstallString") as string;
                                if (!string.IsNullOrEmpty(strName) && strName.Contains("DorteRo") &&
                                    strName.Contains("Driver") && !string.IsNullOrEmpty(strUninstall))
                                {
                                    list.Add(new DriverInfo { DisplayName = strName, UninstallString = strUninstall });
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Starts a program; with bWait it waits up to nTimeout ms (-1: no limit). False when it
        /// could not start or did not end in time. A visible program goes through the shell, so
        /// that a setup that asks for elevation gets it.
        /// </summary>
        public static bool Execute(string strFile, string strArgs, bool bWait, int nTimeout, bool bHide)
        {
            try
            {
                var info = new ProcessStartInfo(strFile, strArgs)
                {
                    UseShellExecute = !bHide,
                    CreateNoWindow = bHide,
                    WindowStyle = bHide ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal
                };
                using (var process = Process.Start(info))
                {
                    return !bWait || process.WaitForExit(nTimeout);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Runs a command line such as an uninstall string: up to and including ".exe" is the
        /// program, the rest its arguments.
        /// </summary>
        public static void ExecuteFile(string strCommand, bool bWait)
        {
            var nEnd = strCommand.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            var strFile = nEnd < 0 ? strCommand : strCommand.Substring(0, nEnd + 4);
            var strArgs = nEnd < 0 ? "" : strCommand.Substring(nEnd + 4);
            Execute(strFile.Trim(), strArgs.Trim(), bWait, -1, false);
        }

        public static void ExecuteNet(string strCmd, string strArgs)
        {
            Execute(strCmd, strArgs, true, -1, true);
        }

        /// <summary>
        /// Registers or unregisters each DLL directly in that version's product folder.
        /// </summary>
        public static void DLLReg_UnReg(bool bReg, int nVersion)
        {
            var eVersion = nVersion == 2 ? RECentralVersion.RECentral2 : RECentralVersion.RECentral3;
            try
            {
                var strFolder = GetProductFolder(Singleton.InstallViewModel.strInstallPath, eVersion);
                foreach (var strDll in Directory.GetFiles(strFolder, "*.dll", SearchOption.TopDirectoryOnly))
                {
                    RegistGraph($"\"{strDll}\"", bReg);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void RegistGraph(string strQuotedPath, bool bReg)
        {
            Execute("regsvr32", (bReg ? "/s " : "/s /u ") + strQuotedPath, true, -1, true);
        }

        public static void UnregStreamEngine()
        {
            var strFolder = GetProductFolder(Singleton.InstallViewModel.strInstallPath, RECentralVersion.RECentral3);
            RegistGraph($"\"{strFolder}\\StreamEngine.dll\"", false);
        }

        /// <summary>
        /// Settles the machine once the user finishes: the in-progress flag, the settings that an
        /// update saved, the install location, the shortcut and what the finish page asks for.
        /// </summary>
        public static void SettingAfterFinished(bool bIsInstall)
        {
            if (!bIsInstall)
            {
                SettingValue(strSettingPath, "CheckIsInstallNow", "false");
                RegistryTool.TryToDeleteRegAfterUninstall();
                return;
            }
            var vm = Singleton.InstallViewModel;
            // The settings saved before an update come back first, so the values below win.
            if (Singleton.eState == RECentralState.Update)
                RegistryTool.CopyAllSetting(3, false);
            SettingValue(strSettingPath, "CheckIsInstallNow", "false");
            if (!string.IsNullOrEmpty(Singleton.cInstallInfo.InstallLocation))
                SettingValue(strSettingPath, "InstallLocation", Singleton.cInstallInfo.InstallLocation);
            SettingValue(strSettingPath, "ImprovementProgram", vm.bIsAgreeImprovement ? "true" : "false");
            var strApplication = GetProductFolder(vm.strInstallPath, RECentralVersion.RECentral3) + "\\RECentral 3.exe";
            if (vm.bIsNeedShortCut)
                CreateDesktopShortcut(strApplication);
            if (vm.bIsLaunchAp)
                Execute(strApplication, "", false, -1, false);
            if (vm.bIsRestartPc)
                Execute("shutdown", "/r /t 0", false, -1, true);
        }

        private static string GetProductFolder(string strInstallPath, RECentralVersion eVersion)
        {
            return strInstallPath + (eVersion == RECentralVersion.RECentral2 ? "\\DorteRo RECentral 2" : "\\DorteRo RECentral 3");
        }

        /// <summary>
        /// Shows a warning owned by the wizard, from whichever thread calls it.
        /// </summary>
        private static void ShowViewMessage(string strKey)
        {
            var view = Singleton.View;
            view.Dispatcher.Invoke(() => WarningMessage(view.TryFindResource("LAB_WARNING") as string,
                view.TryFindResource(strKey) as string, view));
        }

        /// <summary>
        /// Writes "RECentral 3.lnk" on the user's desktop through the Windows Script Host.
        /// </summary>
        private static void CreateDesktopShortcut(string strTarget)
        {
            try
            {
                var strLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                    "RECentral 3.lnk");
                dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
                dynamic shortcut = shell.CreateShortcut(strLink);
                shortcut.TargetPath = strTarget;
                shortcut.WorkingDirectory = Path.GetDirectoryName(strTarget);
                shortcut.Save();
            }
            catch (Exception)
            {
            }
        }
    }
}
