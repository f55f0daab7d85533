namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface to help assist in the retreival and parsing of
    /// license file information.
    /// </summary>
    public interface ILicenseInfoWrapper
    {
        /// <summary>
        /// Gathers the MAC's node id.
        /// </summary>
        /// <returns>Returns a string of numbers seperated by '-'s.</returns>
        string GatherNodeId();

        /// <summary>
        /// Gets the pertinent information in a license file.
        /// </summary>
        /// <param name="licenseFilename">License filename to check.</param>
        /// <returns>License file pertinent information.</returns>
        LicenseData LicenseInformation(string licenseFilename);

        /// <summary>
        /// Determines whether a license file displays that Metrics gathering
        /// is disabled.
        /// </summary>
        /// <param name="licenseFilename">License filename to check.</param>
        /// <returns>True: Metrics disabled, otherwise false.</returns>
        bool LicenseDisabledMetrics(string licenseFilename);

        /// <summary>
        /// Retreives the Authorization HTTP Header string.
        /// </summary>
        /// <returns>Authorization HTTP Header string.</returns>
        string GetAuthorizationString();
    }
}
