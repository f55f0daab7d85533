namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Abstract ILogger factory class for Logging facade.
    /// </summary>
    public interface ILoggerFactory
    {
        /// <summary>
        /// Gets the ILogger instance.
        /// </summary>
        ILogger GetLogger();
    }
}
