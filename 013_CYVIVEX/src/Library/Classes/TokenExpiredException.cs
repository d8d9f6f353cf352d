/*
 * Exception type for an expired token; its three constructors only forward to Exception.
 */
using System;

namespace CYVIVEX.Library.Classes
{
    public class TokenExpiredException : Exception
    {

        public TokenExpiredException() : base() { }
        public TokenExpiredException(string message) : base(message) { }
        public TokenExpiredException(string message, Exception innerException) : base(message, innerException) { }

    }
}
