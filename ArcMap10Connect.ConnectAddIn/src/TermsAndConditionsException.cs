/*
 * Exception type that TermsAndConditions raises for path and installation problems and catches in
 * order to show an error message.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    public class TermsAndConditionsException: Exception
    {
        public TermsAndConditionsException() : base()
        {
        }

        public TermsAndConditionsException(String message) : base(message)
        {
        }

        public TermsAndConditionsException(String message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
