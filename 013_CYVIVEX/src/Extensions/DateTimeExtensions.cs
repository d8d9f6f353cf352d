/*
 * Adds strict before/after tests for DateTime values and their nullable forms. Equal dates give
 * false from both tests, and the nullable overloads also give false when either side is null, so
 * neither test is the negation of the other.
 */
using System;

namespace CYVIVEX.Extensions
{
    /// <summary>
    /// Provides several extensions for the given entity based on a simple comparison.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static bool IsEarlierThan(this DateTime thisDate, DateTime thatDate)
        {
            return thisDate < thatDate;
        }

        public static bool IsLaterThan(this DateTime thisDate, DateTime thatDate)
        {
            return thisDate > thatDate;
        }

        public static bool IsEarlierThan(this DateTime? thisDate, DateTime? thatDate)
        {
            if (!thisDate.HasValue || !thatDate.HasValue)
                return false;
            
            // Both values are present here, so this delegates to the non-nullable overload.
            return thisDate.Value.IsEarlierThan(thatDate.Value);
        }

        public static bool IsLaterThan(this DateTime? thisDate, DateTime? thatDate)
        {
            if (!thisDate.HasValue || !thatDate.HasValue)
                return false;

            return thisDate.Value.IsLaterThan(thatDate.Value);
        }
    }
}
