/*
 * Exception subclass that adds no state, so catch blocks can tell it apart only by its type;
 * constructors forward to Exception.
 */
namespace CYVIVEX.WinX.Library.Classes
{
    using System;

    public class WebServiceTimeoutException : Exception
    {
        public WebServiceTimeoutException()
        {
        }

        public WebServiceTimeoutException(string message)
            : base(message)
        {
        }

        public WebServiceTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
