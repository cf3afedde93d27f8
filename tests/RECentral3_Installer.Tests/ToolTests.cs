/*
 * Exercises Tool's static helpers against the registry and processes. They write a setting under
 * the current user, collect driver uninstall entries from both uninstall views, clear a power
 * value, read the BIOS vendor, kill processes by name and run a command with a time limit. The
 * registry tests build keys through RegistryScope, so the keys they made are deleted afterwards.
 * The process tests start real executables from the path and the temp folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using RECentral3_Installer.TOOL;
using Xunit;

namespace RECentral3_Installer.Tests
{
    /// <summary>
    /// Joins the non-parallel collection because RegistryToolTests creates keys under the same
    /// vendor path.
    /// </summary>
    [Collection("Registry")]
    public class ToolTests
    {
        [Fact]
        public void SettingValueWritesUnderCurrentUser()
        {
            using (var scope = new RegistryScope())
            {
                // Creating the parent through the scope registers it for deletion when it is new,
                // so the deeper keys that SettingValue creates on its own go with it; the key is
                // closed at once because only that registration matters.
                scope.Create(Registry.CurrentUser, @"SOFTWARE\DorteRo").Dispose();
                Tool.SettingValue(@"SOFTWARE\DorteRo\RECentral 3\Setting", "CheckIsInstallNow", "true");
                using (var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\RECentral 3\Setting"))
                    Assert.Equal("true", key.GetValue("CheckIsInstallNow"));
            }
        }

        [Fact]
        public void GetAVerDriverInfoTakesOnlyDorteRoDriversWithAnUninstallString()
        {
            using (var scope = new RegistryScope())
            {
                // Writes one uninstall entry and leaves UninstallString out entirely when it is
                // null, to model an entry without one.
                void Entry(string strPath, string strName, string strUninstall)
                {
                    using (var key = scope.Create(Registry.LocalMachine, strPath))
                    {
                        key.SetValue("DisplayName", strName);
                        if (strUninstall != null)
                            key.SetValue("UninstallString", strUninstall);
                    }
                }
                const string strUninstall64 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
                const string strUninstall32 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
                Entry(strUninstall64 + "a", "DorteRo Capture Driver", "MsiExec.exe /X{A}");
                Entry(strUninstall64 + "b", "DorteRo Audio Driver", null);
                // The installer's own product also has an uninstall string but is expected to be
                // left out, as is the entry with another name under the 32-bit view.
                Entry(strUninstall64 + "c", "DorteRo RECentral 3", "MsiExec.exe /X{C}");
                Entry(strUninstall32 + "d", "DorteRo USB Driver", "C:\\drv\\uninst.exe -s");
                Entry(strUninstall32 + "e", "Other Driver", "C:\\other\\uninst.exe");

                var list = new List<DriverInfo>();
                Tool.GetAVerDriverInfo(ref list);

                // The results are sorted before comparing, so the test does not depend on which
                // view or subkey the method reads first.
                Assert.Equal(new[] { "DorteRo Capture Driver|MsiExec.exe /X{A}", "DorteRo USB Driver|C:\\drv\\uninst.exe -s" },
                    list.Select(d => d.DisplayName + "|" + d.UninstallString).OrderBy(s => s));
            }
        }

        [Fact]
        public void SetCStateRegistryReportsAChangeOnlyOnce()
        {
            using (var scope = new RegistryScope())
            {
                using (var key = scope.Create(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Power"))
                    key.SetValue("CsEnabled", 1, RegistryValueKind.DWord);

                Assert.True(Tool.SetCStateRegistry());
                // The value is already 0 after the first call, so the second call reports no
                // change.
                Assert.False(Tool.SetCStateRegistry());
                using (var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Power"))
                    Assert.Equal(0, key.GetValue("CsEnabled"));
            }
        }

        [Fact]
        public void GetComputerSystemVendorReadsTheBiosManufacturer()
        {
            // Before the scope creates the BIOS key, the vendor is expected to come back as an
            // empty string rather than null.
            Assert.Equal("", Tool.GetComputerSystemVendor());
            using (var scope = new RegistryScope())
            {
                using (var key = scope.Create(Registry.LocalMachine, @"HARDWARE\DESCRIPTION\System\BIOS"))
                    key.SetValue("SystemManufacturer", "MileNor Inc.");
                Assert.Equal("MileNor Inc.", Tool.GetComputerSystemVendor());
            }
        }

        [Fact]
        public void KillProcessesByNameEndsEveryProcessOfThatName()
        {
            // A copy of sleep under a name of our own, so that no other process is touched.
            var strName = "reckill" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var strFile = Path.Combine(Path.GetTempPath(), strName);
            File.Copy("/bin/sleep", strFile);
            try
            {
                // UseShellExecute false starts the copied file directly as a child process whose
                // exit can be awaited.
                using (var process = Process.Start(new ProcessStartInfo(strFile, "60") { UseShellExecute = false }))
                {
                    Assert.Single(Process.GetProcessesByName(strName));
                    Assert.True(Tool.KillProcessesByName(strName));
                    // Waits up to 5000 ms for the process to end before checking that no process
                    // of that name remains.
                    Assert.True(process.WaitForExit(5000));
                    Assert.Empty(Process.GetProcessesByName(strName));
                }
                // With no process of that name left, the call still reports success.
                Assert.True(Tool.KillProcessesByName(strName));
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        [Fact]
        public void ExecuteFailsForAMissingFileAndATimeOut()
        {
            // A command that exits at once succeeds within 5000 ms, a path that does not exist
            // fails, and sleep 2 fails against a 100 ms limit.
            Assert.True(Tool.Execute("true", "", true, 5000, true));
            Assert.False(Tool.Execute(Path.Combine(Path.GetTempPath(), "missing-" + Guid.NewGuid() + ".exe"), "", true, 1000, true));
            Assert.False(Tool.Execute("sleep", "2", true, 100, true));
        }
    }
}
