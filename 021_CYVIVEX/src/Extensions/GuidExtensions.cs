/*
 * Guid helpers that test for the empty value and turn strings into Guids. A null or unparsable
 * string maps to false, null or Guid.Empty and never throws.
 */
using System;

namespace CYVIVEX.Extensions
{
    public static class GuidExtensions
    {
        public static bool IsEmpty(this Guid guid)
        {
            return guid.Equals(Guid.Empty);
        }

        public static bool IsNullOrEmpty(this Guid? guid)
        {
            return !guid.HasValue || guid.Equals(Guid.Empty);
        }

        public static bool EqualsParsed(this Guid guid, string guidString)
        {
            Guid parsedGuid;
            return Guid.TryParse(guidString, out parsedGuid) && guid.Equals(parsedGuid);
        }

        public static Guid? ToNullableGuid(this string str)
        {
            Guid guid;
            return !Guid.TryParse(str, out guid) ? null : guid;
        }

        public static Guid ToGuid(this string str)
        {
            Guid guid;
            // Unparsable text and the all-zero Guid text both give Guid.Empty, so use
            // ToNullableGuid or IsGuid when those two cases must be told apart.
            return Guid.TryParse(str, out guid) ? guid : Guid.Empty;
        }

        public static bool IsGuid(this string str)
        {
            Guid guid;
            return Guid.TryParse(str, out guid);
        }
    }
}
