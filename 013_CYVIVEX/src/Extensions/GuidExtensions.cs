using System;

namespace CYVIVEX.Extensions
{
    /// <summary>
    /// Extensions for the Guid class.
    /// </summary>
    public static class GuidExtensions
    {
        /// <summary>
        /// Determines if the Guid is of value Guid.Empty.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <returns>True, if the Guid is Guid.Empty; false, if it is not.</returns>
        public static bool IsEmpty(this Guid guid)
        {
            // Guid is a value type, so only the nullable overload below can see a missing value.
            return guid.Equals(Guid.Empty);
        }

        /// <summary>
        /// Determines if the nullable Guid is null or Guid.Empty.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <returns>True, if the Guid is null or Guid.Empty; false, if it is not.</returns>
        public static bool IsNullOrEmpty(this Guid? guid)
        {
            // The check guid.Equals(Guid.Empty) boxes Guid.Empty and compares it against the
            // nullable value.
            return !guid.HasValue || guid.Equals(Guid.Empty);
        }

        /// <summary>
        /// Determines if the Guid is equal to another Guid.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <param name="guidString">The second guid in string format.</param>
        /// <returns>True, if both guids are equal; false, if they are not.</returns>
        public static bool EqualsParsed(this Guid guid, String guidString)
        {
            Guid guidToCheck;
            // An unparsable or null string gives false, even when guid is Guid.Empty.
            return Guid.TryParse(guidString, out guidToCheck) && (guid.Equals(guidToCheck));
        }

        /// <summary>
        /// Tries to parse the string into Guid, if it can not be parsed it returns null.
        /// </summary>
        /// <param name="str">The input string.</param>
        /// <returns>A nullable guid.</returns>
        public static Guid? ToNullableGuid(this String str)
        {
            Guid guid;
            // Null, empty or malformed input returns null rather than throwing.
            return !Guid.TryParse(str, out guid) ? null : guid;
        }

        /// <summary>
        /// Tries to parse the string into Guid, if it can not be parsed it returns Guid.Empty.
        /// </summary>
        /// <param name="str">The input string.</param>
        /// <returns>The parsed guid.</returns>
        public static Guid ToGuid(this String str)
        {
            Guid guid;
            // An unparsable input cannot be told apart from a string that really holds Guid.Empty.
            return !Guid.TryParse(str, out guid) ? Guid.Empty : guid;
        }

        /// <summary>
        /// Determines if the string can be parsed into a guid.
        /// </summary>
        /// <param name="str">Input string.</param>
        /// <returns>True, if the string could be parsed into a guid; false, if it could not.</returns>
        public static bool IsGuid(this String str)
        {
            Guid guid;
            return Guid.TryParse(str, out guid);
        }
    }
}
