/*
 * Declares an exception type whose three constructors pass the optional message and cause
 * unchanged to Exception.
 */
using System;

namespace CYVIVEX.Abstract.Content
{
    public class MetaDefMissingException : Exception
    {
        public MetaDefMissingException()
        {
        }

        public MetaDefMissingException(String message):base(message)
        {
        }

        /// <summary>
        /// Wraps a lower-level failure, keeping it reachable as InnerException.
        /// </summary>
        public MetaDefMissingException(String message, Exception innerException):base(message, innerException)
        {
        }
    }
}
