/*
 * Exception type with no members of its own; each constructor hands its message and inner
 * exception straight to Exception.
 */
namespace CYVIVEX.WinX.Library.Classes
{
    using System;

    public class TokenExpiredException : Exception
    {
        public TokenExpiredException()
        {
        }

        public TokenExpiredException(string message)
            : base(message)
        {
        }

        public TokenExpiredException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
