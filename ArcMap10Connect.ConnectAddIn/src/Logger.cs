/*
 * Adapts an NLog logger to the add-in's ILogger interface, forwarding every call unchanged to the
 * same level on the wrapped logger. Each of the six levels, Trace to Fatal, has three overloads: a
 * plain message, a format string with arguments, and a message with an exception. Whether a
 * message is written is decided by NLog's configuration, which LoggerFactory sets up, not by this
 * class.
 */
using System;
using NLog;

namespace ArcMap10Connect.ConnectAddIn
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Every method forwards to this logger, which is set once in the constructor.
        /// </summary>
        private readonly NLog.Logger _innerLogger;

        /// <summary>
        /// No null check is made, so a null logger fails only when a logging method is first
        /// called.
        /// </summary>
        public Logger(NLog.Logger innerLogger)
        {
            _innerLogger = innerLogger;
        }

        public void Trace(string message)
        {
            _innerLogger.Trace(message);
        }

        /// <summary>
        /// The arguments go to NLog as format parameters, so the message is formatted only if NLog
        /// writes it.
        /// </summary>
        public void Trace(string message, params object[] args)
        {
            _innerLogger.Trace(message, args);
        }

        /// <summary>
        /// The exception is passed along with the message. Under LoggerFactory's layout, its
        /// message and type are written on separate lines after the log text.
        /// </summary>
        public void Trace(string message, Exception exception)
        {
            _innerLogger.Trace(message, exception);
        }

        public void Info(string message)
        {
            _innerLogger.Info(message);
        }

        public void Info(string message, params object[] args)
        {
            _innerLogger.Info(message, args);
        }

        public void Info(string message, Exception exception)
        {
            _innerLogger.Info(message, exception);
        }

        public void Debug(string message)
        {
            _innerLogger.Debug(message);
        }

        public void Debug(string message, params object[] args)
        {
            _innerLogger.Debug(message, args);
        }

        public void Debug(string message, Exception exception)
        {
            _innerLogger.Debug(message, exception);
        }

        public void Warn(string message)
        {
            _innerLogger.Warn(message);
        }

        public void Warn(string message, params object[] args)
        {
            _innerLogger.Warn(message, args);
        }

        public void Warn(string message, Exception exception)
        {
            _innerLogger.Warn(message, exception);
        }

        public void Error(string message)
        {
            _innerLogger.Error(message);
        }

        public void Error(string message, params object[] args)
        {
            _innerLogger.Error(message, args);
        }

        public void Error(string message, Exception exception)
        {
            _innerLogger.Error(message, exception);
        }

        public void Fatal(string message)
        {
            _innerLogger.Fatal(message);
        }

        public void Fatal(string message, params object[] args)
        {
            _innerLogger.Fatal(message, args);
        }

        public void Fatal(string message, Exception exception)
        {
            _innerLogger.Fatal(message, exception);
        }
    }
}
