namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that provides version appliction updates.
    /// </summary>
    public interface IUpdateChecker
    {
        /// <summary>
        /// The newest version as a string, not as a parsed version number.
        /// </summary>
        string LatestVersion { get; }

        bool IsNewVersionAvailable();
    }
}
