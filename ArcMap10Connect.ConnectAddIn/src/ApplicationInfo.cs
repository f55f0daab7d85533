/*
 * Reports three independent facts about the running add-in: the folder its assembly was loaded
 * from, a per-user application data subfolder, and the informational version stamped on the
 * assembly. The methods share no state. Only the data-folder method has a side effect, creating
 * the folder on first use.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ArcMap10Connect.ConnectAddIn
{
#pragma warning disable 618
    public class ApplicationInfo : IApplicationInfo
#pragma warning restore 618
    {
        public string GetInstallationPath()
        {
            var execAssembly = Assembly.GetExecutingAssembly();
            var location = execAssembly.Location;
            return Path.GetDirectoryName(location);
        }

        public string GetJallenexAppDataPath()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var jallenexAppDataPath = Path.Combine(path, "Jallenex");
            // Creating the folder here lets callers write into the returned path at once; an
            // existing folder is left as it is.
            if (!Directory.Exists(jallenexAppDataPath))
                Directory.CreateDirectory(jallenexAppDataPath);
            return jallenexAppDataPath;
        }

        public string GetCurrentProductVersion()
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            var attributes = thisAssembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);

            // First throws InvalidOperationException if the assembly carries no informational
            // version attribute.
            var version = (AssemblyInformationalVersionAttribute) attributes.First();
            return version.InformationalVersion;
        }
    }
}
