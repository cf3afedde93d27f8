/*
 * Checks that RegistryTool moves a product's settings key under the current user's vendor key to a
 * temporary key and back, and that its uninstall cleanup deletes only the product's own machine
 * entries. Each test builds its keys through a RegistryScope, so the keys it made are removed when
 * the scope is disposed, and then calls RegistryTool's static methods directly. The round-trip
 * test depends on call order: the second CopyAllSetting call reads the temporary key that the
 * first one made.
 */
using System.Linq;
using Microsoft.Win32;
using RECentral3_Installer.TOOL;
using Xunit;

namespace RECentral3_Installer.Tests
{
    /// <summary>
    /// Shares the collection that turns off parallel runs, because ToolTests writes under the same
    /// hives.
    /// </summary>
    [Collection("Registry")]
    public class RegistryToolTests
    {
        private const string strDorteRo = @"SOFTWARE\DorteRo";

        /// <summary>
        /// Opens a key under the vendor path for reading and returns null when the key is absent,
        /// which the Assert.Null checks use to show that a key has been moved away.
        /// </summary>
        private static RegistryKey Open(string strName)
        {
            return Registry.CurrentUser.OpenSubKey(strDorteRo + "\\" + strName);
        }

        [Fact]
        public void CopyAllSettingMovesVersion3SettingsAwayAndBackUnchanged()
        {
            using (var scope = new RegistryScope())
            {
                using (var key = scope.Create(Registry.CurrentUser, strDorteRo + @"\RECentral 3"))
                {
                    key.SetValue("Name", "capture");
                    // DWord, Binary and ExpandString values plus a subkey let the round trip show
                    // that value kinds, byte data and nested keys survive, not just plain strings.
                    key.SetValue("Count", 7, RegistryValueKind.DWord);
                    key.SetValue("Data", new byte[] { 1, 2, 3 }, RegistryValueKind.Binary);
                    key.SetValue("Folder", "%TEMP%\\rec", RegistryValueKind.ExpandString);
                    using (var sub = key.CreateSubKey("Setting"))
                        sub.SetValue("CheckIsInstallNow", "false");
                }

                // With true, the version 3 key is expected to be gone and its values to sit under
                // the tmp-suffixed key.
                Assert.True(RegistryTool.CopyAllSetting(3, true));
                Assert.Null(Open("RECentral 3"));
                using (var tmp = Open("RECentral 3tmp"))
                    Assert.Equal("capture", tmp.GetValue("Name"));

                // With false, the copy goes back: the tmp key disappears and the original name
                // returns.
                Assert.True(RegistryTool.CopyAllSetting(3, false));
                Assert.Null(Open("RECentral 3tmp"));
                using (var key = Open("RECentral 3"))
                {
                    Assert.Equal("capture", key.GetValue("Name"));
                    Assert.Equal(RegistryValueKind.DWord, key.GetValueKind("Count"));
                    Assert.Equal(7, key.GetValue("Count"));
                    Assert.Equal(RegistryValueKind.Binary, key.GetValueKind("Data"));
                    Assert.Equal(new byte[] { 1, 2, 3 }, key.GetValue("Data"));
                    Assert.Equal(RegistryValueKind.ExpandString, key.GetValueKind("Folder"));
                    // Reading without expansion shows that the stored text is still the raw %TEMP%
                    // form, so the copy did not expand it.
                    Assert.Equal("%TEMP%\\rec", key.GetValue("Folder", null, RegistryValueOptions.DoNotExpandEnvironmentNames));
                    using (var sub = key.OpenSubKey("Setting"))
                        Assert.Equal("false", sub.GetValue("CheckIsInstallNow"));
                }
            }
        }

        [Fact]
        public void CopyAllSettingReadsVersion2FromRECentralV2AndFailsWithoutSourceOrKnownVersion()
        {
            using (var scope = new RegistryScope())
            {
                using (var key = scope.Create(Registry.CurrentUser, strDorteRo + @"\RECentralV2"))
                    key.SetValue("Name", "v2");

                Assert.True(RegistryTool.CopyAllSetting(2, true));
                Assert.Null(Open("RECentralV2"));
                using (var tmp = Open("RECentral 3tmp"))
                    Assert.Equal("v2", tmp.GetValue("Name"));

                // The call above already moved the version 2 source away, so a second move has
                // nothing to copy and fails.
                Assert.False(RegistryTool.CopyAllSetting(2, true));

                // Any other version has no settings to move, and the saved copy stays.
                Assert.False(RegistryTool.CopyAllSetting(1, true));
                using (var tmp = Open("RECentral 3tmp"))
                    Assert.Equal("v2", tmp.GetValue("Name"));
            }
        }

        [Fact]
        public void TryToDeleteRegAfterUninstallRemovesOnlyTheProductsEntries()
        {
            const string strUninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            const string strUpgradeCodes = @"SOFTWARE\Classes\Installer\UpgradeCodes";
            var hklm = Registry.LocalMachine;
            using (var scope = new RegistryScope())
            {
                // One entry carries the product's display name and one a driver's; only the first
                // should be deleted.
                using (var key = scope.Create(hklm, strUninstall + @"\{11111111-0000-0000-0000-000000000001}"))
                    key.SetValue("DisplayName", "DorteRo RECentral 3");
                using (var key = scope.Create(hklm, strUninstall + @"\{11111111-0000-0000-0000-000000000002}"))
                    key.SetValue("DisplayName", "DorteRo Capture Driver");
                // Only the first upgrade-code key carries this value name, and only that key is
                // expected to be removed.
                using (var key = scope.Create(hklm, strUpgradeCodes + @"\00000000000000000000000000000001"))
                    key.SetValue("E9AE8F4D3D083B645A9DD762D4132979", "");
                using (var key = scope.Create(hklm, strUpgradeCodes + @"\00000000000000000000000000000002"))
                    key.SetValue("0000000000000000000000000000BEEF", "");

                // UninstallFixTool.exe is not beside the test assembly; the call goes on past it.
                RegistryTool.TryToDeleteRegAfterUninstall();

                // Exactly the driver's uninstall entry and the second upgrade code must be left.
                using (var key = hklm.OpenSubKey(strUninstall))
                    Assert.Equal(new[] { "{11111111-0000-0000-0000-000000000002}" }, key.GetSubKeyNames());
                using (var key = hklm.OpenSubKey(strUpgradeCodes))
                    Assert.Equal(new[] { "00000000000000000000000000000002" }, key.GetSubKeyNames());
            }
        }
    }
}
