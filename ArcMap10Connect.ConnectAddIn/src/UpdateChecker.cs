/*
 * Decides whether a newer product version is published. It fetches a version text file whose URL
 * depends on the current major and minor version, reads that file's first comma-separated field,
 * and compares the two versions field by field. LatestVersion is fetched over HTTP on first access
 * and cached; if fetching or parsing throws, the cache stays null and the next access tries again.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ArcMap10Connect.ConnectAddIn
{
    public class UpdateChecker : IUpdateChecker
    {
        private readonly IApplicationInfo _applicationInfo;
        private readonly IHttpWrapper _httpWrapper;
        private string _latestVersion;

        public string LatestVersion
        {
            get
            {
                if (_latestVersion == null)
                {
                    GetLatestVersion();
                }
                return _latestVersion;
            }
            private set { _latestVersion = value; }
        }

        public UpdateChecker(IApplicationInfo applicationInfo, IHttpWrapper httpWrapper)
        {
            _applicationInfo = applicationInfo;
            _httpWrapper = httpWrapper;
        }

        /// <summary>
        /// True only when the current version is strictly lower. The current version needs four
        /// fields, as the fetched one always has, or CompareVersions throws.
        /// </summary>
        public bool IsNewVersionAvailable()
        {
            return CompareVersions(_applicationInfo.GetCurrentProductVersion(), LatestVersion) == -1;
        }

        private void GetLatestVersion()
        {
            string currentVersion = _applicationInfo.GetCurrentProductVersion();
            string latestVersionUrl = GetVersionUrl(currentVersion);
            string rawData = _httpWrapper.Get(latestVersionUrl);
            LatestVersion = GetVersionNumber(rawData);
        }

        internal string GetVersionUrl(string currentVersion)
        {
            int[] versionFields = GetVersionFields(currentVersion);
            if (versionFields.Length < 2)
            {
                throw new FormatException(
                    String.Format("Version number '{0}' is not valid. It must be in the format M.m[.p.b].", currentVersion));
            }
            return String.Format("http://updates.example/Update/ArcMap{0}{1}NAVVer.txt", versionFields[0], versionFields[1]);
        }

        internal string GetVersionNumber(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            string value = input.Split(',')[0].Trim();

            if (!Regex.IsMatch(value, @"^\d+\.\d+\.\d+\.\d+$"))
            {
                throw new FormatException(String.Format("Version number not found in input: '{0}'", input));
            }
            
            return value;
        }

        internal int CompareVersions(string version1, string version2)
        {
            int[] parsedVersion1;
            int[] parsedVersion2;
            try
            {
                parsedVersion1 = GetVersionFields(version1);
                parsedVersion2 = GetVersionFields(version2);
            }
            catch (FormatException ex)
            {
                throw new ArgumentException(string.Format("Error getting version numbers from '{0}' and '{1}'", version1, version2), ex);
            }
            
            if (parsedVersion1.Length != parsedVersion2.Length)
            {
                throw new ArgumentException(String.Format("'{0}' and '{1}' are not the same length.", version1, version2));
            }

            for (int i = 0; i < parsedVersion1.Length; i++)
            {
                if (parsedVersion1[i] < parsedVersion2[i])
                {
                    return -1;
                }
                if (parsedVersion1[i] > parsedVersion2[i])
                {
                    return 1;
                }
            }
            return 0;
        }

        private int[] GetVersionFields(string version)
        {
            // Empty entries are dropped, so "10..2" parses as [10, 2]; a string with no fields,
            // such as "" or ".", throws.
            var stringFields = version.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (stringFields.Length == 0)
            {
                throw new FormatException(String.Format("'{0}' is not a valid version number.", version));
            }

            return stringFields.Select(x => Convert.ToInt32(x)).ToArray();
        }
    }
}
