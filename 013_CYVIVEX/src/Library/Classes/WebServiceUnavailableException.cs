/*
 * Exception type for an unavailable web service; its three constructors add no state and only pass
 * message and inner exception on to Exception.
 */
using System;

namespace CYVIVEX.Library.Classes
{
    public class WebServiceUnavailableException : Exception
    {

        public WebServiceUnavailableException() : base() { }
        public WebServiceUnavailableException(string message) : base(message) { }
        public WebServiceUnavailableException(string message, Exception innerException) : base(message, innerException) { }

    }
}
