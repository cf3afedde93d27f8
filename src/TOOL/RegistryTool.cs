/*
 * Moves this product's per-user settings between registry key names under HKCU, and removes its
 * uninstall and installer entries from HKLM after an uninstall. CopyAllSetting picks source and
 * target names and passes them to RenameSubKey, which copies the tree through CopyKey and
 * RecurseCopyKey and only then deletes the source. TryToDeleteRegAfterUninstall deletes fixed HKLM
 * paths, scans listed parent keys for matching children, and finally starts UninstallFixTool.exe
 * from the running assembly's folder. Every public entry point catches all exceptions, so callers
 * see a bool or nothing rather than an error.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RECentral3_Installer.TOOL
{
    public static class RegistryTool
    {
        /// <summary>
        /// With bIsTmp false, the temporary copy is restored to "RECentral 3". With bIsTmp true,
        /// the settings for version 2 or 3 are moved to the temporary name. For any other version
        /// nothing is moved and false is returned.
        /// </summary>
        public static bool CopyAllSetting(int nCurrentVersion, bool bIsTmp)
        {
            try
            {
                // Opened writable because the rename creates and deletes subkeys; if the key is
                // absent this is null, RenameSubKey then throws, and the catch below returns
                // false.
                Microsoft.Win32.RegistryKey AVerSoftware = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\DorteRo\", true);
                string strOldName = "RECentral 3tmp";
                string strNewName = "RECentral 3";

                if (bIsTmp)
                {
                    if (nCurrentVersion == 2)
                    {
                        strOldName = "RECentralV2";
                    }
                    if (nCurrentVersion == 3)
                    {
                        strOldName = "RECentral 3";
                    }

                    strNewName = "RECentral 3tmp";
                }


                using (AVerSoftware)
                {
                    // Example: bIsTmp true with nCurrentVersion 4 leaves strOldName at its default
                    // "RECentral 3tmp", equal to strNewName, so nothing is moved.
                    if (strOldName == strNewName)
                        return false;
                    RenameSubKey(AVerSoftware, strOldName, strNewName);
                }
                return true;
            }
            catch
            {
            }
            

           
            return false;
        }

        static bool RenameSubKey(Microsoft.Win32.RegistryKey parentKey, string subKeyName, string newSubKeyName)
        {
            // The copy runs before the delete, so if copying throws, the original tree is still in
            // place.
            CopyKey(parentKey, subKeyName, newSubKeyName);
            // This is RegistryKey's own DeleteSubKeyTree on the HKCU parent, not the private HKLM
            // helper of the same name below.
            parentKey.DeleteSubKeyTree(subKeyName);
            return true;
        }

        /// <summary>
        /// The destination is created or opened first; the source is opened read-only, and if it
        /// does not exist the recursive copy throws on the null key.
        /// </summary>
        static bool CopyKey(Microsoft.Win32.RegistryKey parentKey, string keyNameToCopy, string newKeyName)
        {
            //Create new key
            using (Microsoft.Win32.RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName))
            //Open the sourceKey we are copying from
            using (Microsoft.Win32.RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy))
                RecurseCopyKey(sourceKey, destinationKey);
            return true;
        }

        static void RecurseCopyKey(Microsoft.Win32.RegistryKey sourceKey, Microsoft.Win32.RegistryKey destinationKey)
        {
            //copy all the values
            foreach (string valueName in sourceKey.GetValueNames())
            {
                // Raw expandable strings are read so environment references such as %PATH% are
                // copied unexpanded.
                object objValue = sourceKey.GetValue(valueName, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                Microsoft.Win32.RegistryValueKind valKind = sourceKey.GetValueKind(valueName);
                // Passing the original kind keeps each value's registry type instead of letting
                // SetValue infer one from the .NET object.
                destinationKey.SetValue(valueName, objValue, valKind);
            }

            //For Each subKey 
            //Create a new subKey on destinationKey 
            //Recursively call RecurseCopyKey 
            foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
            {
                // Each level opens a child of the source and creates the same-named child under
                // the destination, so the whole tree is mirrored depth first.
                using (Microsoft.Win32.RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName))
                using (Microsoft.Win32.RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName))
                    RecurseCopyKey(sourceSubKey, destSubKey);
            }
        }


        /// <summary>
        /// Works only on HKLM; a missing key or denied access throws, which is swallowed and
        /// reported as false.
        /// </summary>
        static bool DeleteSubKeyTree(string strPath)
        {
            try
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(strPath);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Deletes each direct child of strPath whose value names include the fixed name
        /// E9AE8F4D3D083B645A9DD762D4132979.
        /// </summary>
        static void FindRECentral3KeyAndDelete(string strPath)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strPath))
                if (reg != null)
                {
                    // Names are read into an array up front, so deleting children does not disturb
                    // the loop.
                    string[] strSubKeyNames = reg.GetSubKeyNames();
                    for (int i = 0; i < strSubKeyNames.Length; ++i)
                    {
                        using (Microsoft.Win32.RegistryKey reg1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strPath + "\\" + strSubKeyNames[i]))
                        if (reg1 != null)
                        {
                            string[] strValueNames = reg1.GetValueNames();
                            if (strValueNames.Contains("E9AE8F4D3D083B645A9DD762D4132979"))
                            {
                                // The child's handle is closed before its tree is deleted through
                                // a separate call.
                                reg1.Close();
                                DeleteSubKeyTree(strPath + "\\" + strSubKeyNames[i]);
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes each direct child of strPath whose DisplayName string contains "DorteRo
        /// RECentral 3"; children with no DisplayName or a non-string one are skipped.
        /// </summary>
        static void FindRECentral3DisplayNameAndDelete(string strPath)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strPath))
                if (reg != null)
                {
                    string[] strSubKeyNames = reg.GetSubKeyNames();
                    for (int i = 0; i < strSubKeyNames.Length; ++i)
                    {
                        using (Microsoft.Win32.RegistryKey reg1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strPath + "\\" + strSubKeyNames[i]))
                        if (reg1 != null)
                        {
                            string strValue = reg1.GetValue("DisplayName") as string;
                            if (!string.IsNullOrEmpty(strValue) && strValue.Contains("DorteRo RECentral 3"))
                            {
                                reg1.Close();
                                DeleteSubKeyTree(strPath + "\\" + strSubKeyNames[i]);
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        public static void TryToDeleteRegAfterUninstall()
        {
            try
            {
                // The catch in each helper is outside its loop, so one failing child stops the
                // scan of that parent only, and the calls that follow still run.
                FindRECentral3DisplayNameAndDelete(@"SOFTWARE\Classes\Installer\Dependencies");
                FindRECentral3DisplayNameAndDelete(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall");
                FindRECentral3DisplayNameAndDelete(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall");
                DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{D4F8EA9E-80D3-46B3-A5D9-7D264D319297}");
                DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\{D4F8EA9E-80D3-46B3-A5D9-7D264D319297}");
                DeleteSubKeyTree(@"SOFTWARE\Classes\Installer\Dependencies\{D4F8EA9E-80D3-46B3-A5D9-7D264D319297}");
                DeleteSubKeyTree(@"SOFTWARE\Classes\Installer\Features\E9AE8F4D3D083B645A9DD762D4132979");
                DeleteSubKeyTree(@"SOFTWARE\Classes\Installer\Products\E9AE8F4D3D083B645A9DD762D4132979");
                DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Products\E9AE8F4D3D083B645A9DD762D4132979");
                FindRECentral3KeyAndDelete(@"SOFTWARE\Classes\Installer\UpgradeCodes");
                FindRECentral3KeyAndDelete(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UpgradeCodes");
                FindRECentral3KeyAndDelete(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18\Components");
                var assembly = Assembly.GetExecutingAssembly();
                var fileInfo = new FileInfo(assembly.Location);
                // Runs only after all registry steps above, and is reached even if any of them
                // failed, since each step handles its own errors.
                Tool.Execute(fileInfo.DirectoryName + "\\UninstallFixTool.exe", "", true, 10000, true);
            }
            catch
            {

            }
        }
    }
}
