/*
 * Builds loggers, configuring NLog on the first request in the process. That configuration has one
 * file target in the app-data folder, and every level from Trace up is written to it for the
 * logger named ViewerLog. Later requests only turn logging back on if it was disabled. Each
 * GetLogger call wraps a fresh NLog lookup in a new Logger.
 */
using NLog;
using NLog.Config;
using NLog.Targets;

namespace ArcMap10Connect.ConnectAddIn
{
    public class LoggerFactory : ILoggerFactory
    {
        private const string LoggerName = "ViewerLog";
        private const string LogFileName = "ViewerLog.txt";
        /// <summary>
        /// Static, so the setup runs once per process, whichever LoggerFactory instance asks first.
        /// </summary>
        private static bool _loggingInitialized = false;

        private void EnableLogging()
        {
            if (!_loggingInitialized)
            {
                NLog.Config.LoggingConfiguration config = new NLog.Config.LoggingConfiguration();
                ApplicationInfo applicationInfo = new ApplicationInfo();
                SetUpExtensionLogger(config, applicationInfo);

                // Assigning Configuration replaces whatever NLog configuration was active before.
                LogManager.Configuration = config;
                _loggingInitialized = true;
            }
            else if (!LogManager.IsLoggingEnabled())
            {
                // Covers the case where logging was turned off after setup; it is turned back on
                // without rebuilding the configuration.
                LogManager.EnableLogging();
            }
        }

        public ILogger GetLogger()
        {
            EnableLogging();
            return new Logger(LogManager.GetLogger(LoggerFactory.LoggerName));
        }

        private static FileTarget CreateFileLoggerTarget(IApplicationInfo applicationInfo, string filename)
        {
            // With an app-data path of C:\Data, the file is C:\Data\ViewerLog.txt. Each line shows
            // the level in upper case, a long timestamp and the message, and an exception adds its
            // message and type on new lines.
            FileTarget fileTarget = new FileTarget
            {
                FileName = string.Format("{0}\\{1}", applicationInfo.GetJallenexAppDataPath(), filename),
                Layout = "[${level:uppercase=true}] [${longdate}] ${message}" +
                         "${onexception:inner=${newline}${exception:format=message}" +
                         "${newline}${exception:format=type}}"
            };

            return fileTarget;
        }

        private void SetUpExtensionLogger(NLog.Config.LoggingConfiguration config, ApplicationInfo applicationInfo)
        {
            FileTarget target = CreateFileLoggerTarget(applicationInfo, LogFileName);

            config.AddTarget(LoggerName, target);
            // The rule matches the logger named ViewerLog and lets Trace and every higher level
            // through to the file.
            config.LoggingRules.Add(new LoggingRule(LoggerName, LogLevel.Trace, target));
        }
    }
}
