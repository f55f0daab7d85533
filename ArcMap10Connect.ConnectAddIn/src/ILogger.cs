using System;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A facade interface for the various logging backend implementations.
    /// </summary>
    public interface ILogger
    {
        /// <summary>Logs a message at the Trace level.</summary>
        /// <param name='message'>Log message.</param>
        void Trace(string message);

        /// <summary>Logs a message at the Trace level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='args'>Sequence of arguments to be embedded in the message.</param>
        void Trace(string message, params object[] args);

        /// <summary>Logs a message at the Trace level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='exception'>Exception to log.</param>
        void Trace(string message, Exception exception);

        /// <summary>Logs a message at the Info level.</summary>
        /// <param name='message'>Log message.</param>
        void Info(string message);

        /// <summary>Logs a message at the Info level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='args'>Sequence of arguments to be embedded in the message.</param>
        void Info(string message, params object[] args);

        /// <summary>Logs a message at the Info level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='exception'>Exception to log.</param>
        void Info(string message, Exception exception);

        /// <summary>Logs a message at the Debug level.</summary>
        /// <param name='message'>Log message.</param>
        void Debug(string message);

        /// <summary>Logs a message at the Debug level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='args'>Sequence of arguments to be embedded in the message.</param>
        void Debug(string message, params object[] args);

        /// <summary>Logs a message at the Debug level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='exception'>Exception to log.</param>
        void Debug(string message, Exception exception);

        /// <summary>Logs a message at the Warn level.</summary>
        /// <param name='message'>Log message.</param>
        void Warn(string message);

        /// <summary>Logs a message at the Warn level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='args'>Sequence of arguments to be embedded in the message.</param>
        void Warn(string message, params object[] args);

        /// <summary>Logs a message at the Warn level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='exception'>Exception to log.</param>
        void Warn(string message, Exception exception);

        /// <summary>Logs a message at the Error level.</summary>
        /// <param name='message'>Log message.</param>
        void Error(string message);

        /// <summary>Logs a message at the Error level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='args'>Sequence of arguments to be embedded in the message.</param>
        void Error(string message, params object[] args);

        /// <summary>Logs a message at the Error level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='exception'>Exception to log.</param>
        void Error(string message, Exception exception);

        /// <summary>Logs a message at the Fatal level.</summary>
        /// <param name='message'>Log message.</param>
        void Fatal(string message);

        /// <summary>Logs a message at the Fatal level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='args'>Sequence of arguments to be embedded in the message.</param>
        void Fatal(string message, params object[] args);

        /// <summary>Logs a message at the Fatal level.</summary>
        /// <param name='message'>Log message.</param>
        /// <param name='exception'>Exception to log.</param>
        void Fatal(string message, Exception exception);
    }
}
