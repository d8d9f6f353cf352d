/*
 * Exception type that carries only what Exception stores, an optional message and inner exception,
 * each passed unchanged to the base constructors.
 */
namespace CYVIVEX.WinX.Library.Classes
{
    using System;

    public class WebServiceUnavailableException : Exception
    {
        public WebServiceUnavailableException()
        {
        }

        public WebServiceUnavailableException(string message)
            : base(message)
        {
        }

        public WebServiceUnavailableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
