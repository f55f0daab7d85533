/*
 * Signals license failures; its three standard constructors allow a plain, messaged or wrapping
 * exception, as LicenseInfoWrapper uses.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    [Serializable]
    public class LicenseException : Exception
    {
        public LicenseException()
        {
        }

        public LicenseException(string message) : base(message)
        {
        }

        public LicenseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
