/*
 * Exception type for a web-service timeout; its three constructors pass message and inner
 * exception to Exception unchanged.
 */
using System;

namespace CYVIVEX.Library.Classes
{
    public class WebServiceTimeoutException : Exception
    {

        public WebServiceTimeoutException() : base() { }
        public WebServiceTimeoutException(string message) : base(message) { }
        public WebServiceTimeoutException(string message, Exception innerException) : base(message, innerException) { }

    }
}
