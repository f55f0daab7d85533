// Stand-in for the maker's licence library. It computes the machine's node id; it accepts no
// licence file and hands out no authorization string: every licence call refuses (false).
using System.Linq;
using System.Net.NetworkInformation;

namespace PictometryLicenseInfo
{
    public static class LicenseInfo
    {
        /// <summary>
        /// The bytes of the first network interface's physical address, as numbers joined by '-'.
        /// </summary>
        public static void GatherNodeID(out string nodeId)
        {
            byte[] address = NetworkInterface.GetAllNetworkInterfaces()
                .Select(nic => nic.GetPhysicalAddress().GetAddressBytes())
                .FirstOrDefault(bytes => bytes.Length > 0) ?? new byte[0];
            nodeId = string.Join("-", address.Select(b => b.ToString()));
        }

        public static bool LicenseInformation(string licenseFilename, out string expirationDate, out string nodeId,
            out string library, out string masterLicense, out string[] options)
        {
            expirationDate = nodeId = library = masterLicense = null;
            options = null;
            return false;
        }

        public static bool LicenseDisabledMetrics(string licenseFilename)
        {
            return false;
        }

        public static bool GetAutorizationString(out string authString)
        {
            authString = null;
            return false;
        }
    }
}
