using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Xunit;

namespace RECentral3_Installer.Tests
{
    /// <summary>
    /// Creates registry keys for a test and deletes, afterwards, the topmost key of each path that
    /// did not exist before, so that a test leaves the (emulated) registry as it found it.
    /// </summary>
    public sealed class RegistryScope : IDisposable
    {
        private readonly List<Tuple<RegistryKey, string>> cCreated = new List<Tuple<RegistryKey, string>>();

        public RegistryKey Create(RegistryKey hive, string strPath)
        {
            var strExisting = "";
            foreach (var strPart in strPath.Split('\\'))
            {
                var strNext = strExisting.Length == 0 ? strPart : strExisting + "\\" + strPart;
                using (var key = hive.OpenSubKey(strNext))
                {
                    if (key == null)
                    {
                        cCreated.Add(Tuple.Create(hive, strNext));
                        break;
                    }
                }
                strExisting = strNext;
            }
            return hive.CreateSubKey(strPath);
        }

        public void Dispose()
        {
            foreach (var created in cCreated)
                created.Item1.DeleteSubKeyTree(created.Item2, false);
        }
    }

    /// <summary>
    /// The registry tests share keys, so they do not run in parallel.
    /// </summary>
    [CollectionDefinition("Registry", DisableParallelization = true)]
    public class RegistryCollection
    {
    }
}
