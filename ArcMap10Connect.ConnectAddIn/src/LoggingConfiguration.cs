/*
 * Returns loggers from a static factory, creating the default LoggerFactory unless one was already
 * assigned.
 */
namespace ArcMap10Connect.ConnectAddIn
{
    public class LoggingConfiguration
    {
        internal static ILoggerFactory LoggerFactory;

        public static ILogger GetLogger()
        {
            if (LoggerFactory == null)
                LoggerFactory = new LoggerFactory();
            return LoggerFactory.GetLogger();
        }
    }
}
