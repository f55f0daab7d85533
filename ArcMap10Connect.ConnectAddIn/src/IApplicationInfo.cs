namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A collection of methods that provide access to ArcGIS and Pictometry Application
    /// information.
    /// </summary>
    public interface IApplicationInfo
    {
        /// <summary>
        /// Gets the ArcGIS installation path.
        /// </summary>
        /// <returns>A string containing the ArcGIS installation path.</returns>
        string GetInstallationPath();

        /// <summary>
        /// Gets the Roaming Appdata path.
        /// </summary>
        /// <returns>The Roaming Appdata path.</returns>
        string GetJallenexAppDataPath();

        /// <summary>
        /// Gets the current product version for the internal ArcMap Connect installer.
        /// <para>
        /// Assumes format: x.y.z where each letter is a digit.
        /// </para>
        /// </summary>
        /// <returns>ArcMap Connect installer product version.</returns>
        string GetCurrentProductVersion();
    }
}
