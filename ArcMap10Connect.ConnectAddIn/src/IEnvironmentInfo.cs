using System;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that provides access to environmental information such as
    /// special folder paths and the ArcMap executable path.
    /// </summary>
    public interface IEnvironmentInfo
    {
        /// <summary>
        /// Gets the path for the specified system folder.
        /// </summary>
        /// <param name="specialFolder">One of the enumeration values that specifies a system directory.</param>
        /// <returns>The path to the specified system folder.</returns>
        string GetFolderPath(Environment.SpecialFolder specialFolder);

        /// <summary>
        /// Gets the ArcMap executable path.
        /// </summary>
        /// <returns>ArcMap executable path.</returns>
        string GetArcMapBinFolder();
    }
}
