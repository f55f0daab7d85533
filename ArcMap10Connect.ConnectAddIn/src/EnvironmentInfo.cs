/*
 * Locates the ArcMap installation through the registry and wraps special-folder lookup. The
 * bin-folder search walks the subkeys of HKLM\Software\ESRI whose names begin with "Desktop" and
 * takes the first non-empty InstallDir. The plugins lookup builds on that result. Both return null
 * when any step fails.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace ArcMap10Connect.ConnectAddIn
{
#pragma warning disable 618
    public class EnvironmentInfo : IEnvironmentInfo
#pragma warning restore 618
    {
        public string GetFolderPath(Environment.SpecialFolder specialFolder) { return Environment.GetFolderPath(specialFolder); }

        public string GetArcMapBinFolder()
        {
            string rootFolder;
            try
            {
                rootFolder = null;

                // If the Software or ESRI key is missing, the next call on it throws. The catch
                // below logs that and null is returned.
                using (var software = Registry.LocalMachine.OpenSubKey("Software"))
                using (var esri = software.OpenSubKey("ESRI"))
                {
                    foreach (var productKey in esri.GetSubKeyNames())
                    {
                        // IndexOf == 0 means the name starts with "Desktop"; the ordinal
                        // comparison is case-sensitive, so a lowercase "desktop" prefix is
                        // skipped.
                        if (productKey.IndexOf("Desktop", StringComparison.Ordinal) != 0)
                            continue;

                        using (var subkey = esri.OpenSubKey(productKey))
                        {
                            rootFolder = subkey.GetValue("InstallDir") as string;
                            if (!string.IsNullOrEmpty(rootFolder))
                                break;
                        }
                    }
                }
                if (string.IsNullOrEmpty(rootFolder))
                    return null;

                var binFolder = Path.Combine(rootFolder, "bin");
                if (!Directory.Exists(binFolder))
                    return null;
                
                return binFolder;
            }
            catch (Exception ex)
            {
                LoggingConfiguration.GetLogger().Error("Error finding ArcMap bin folder.", ex);
            }

            return null;
        }

        public string GetArcMapGdalPluginsFolder()
        {
            try
            {
                // When no bin folder is found, Path.Combine receives null and throws
                // ArgumentNullException, a subclass of ArgumentException, so the catch turns it
                // into a null result.
                var folder = Path.Combine(GetArcMapBinFolder(), @"gdalplugins");
                if(Directory.Exists(folder))
                    return folder;
            }
            catch (ArgumentException) { }

            return null;
        }
    }
}
