/*
 * Adds string helpers for word counting, case-insensitive comparison through ToUpper,
 * null-tolerant wrappers, file-name escaping and boolean parsing. The prefix, substring and suffix
 * tests return false for a null receiver but call ToUpper on the second argument, so that argument
 * must not be null.
 */
using System;
using System.IO;

namespace CYVIVEX.Extensions
{
    /// <summary>
    /// A Collection of String Extensions.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns the number of words in the source string.
        /// </summary>
        /// <param name="str">The source string.</param>
        /// <returns>The word count.</returns>
        public static int WordCount(this string str)
        {
            // Spaces, periods and question marks separate words, and empty pieces are dropped, so
            // "Hi. You?" counts 2 and an empty string counts 0.
            return str.Split(new[] { ' ', '.', '?' }, StringSplitOptions.RemoveEmptyEntries).Length;
        }

        public static bool EqualsIgnoreCase(this string str, string str2)
        {
            if (str != null && str2 != null)
                return str.ToUpper().Equals(str2.ToUpper());
            // Two nulls count as equal; a null against a string does not.
            if (str == null && str2 == null) return true;
            return false;
        }
        public static bool IsNullOrEmpty(this string str)
        {
            return String.IsNullOrEmpty(str);
        }

        public static bool IsNullOrWhiteSpace(this string str)
        {
            return String.IsNullOrWhiteSpace(str);
        }

        public static bool StartsWithIgnoreCase(this String str, String str2)
        {
            if (str != null)
            {
                var s1 = str.ToUpper();
                var s2 = str2.ToUpper();
                return s1.StartsWith(s2);
            }
            return false;
        }

        public static bool ContainsIgnoreCase(this String str, String str2)
        {
            if (str != null)
            {
                var s1 = str.ToUpper();
                var s2 = str2.ToUpper();
                return s1.Contains(s2);
            }
            return false;
        }

        public static bool EndsWithIgnoreCase(this String str, String str2)
        {
            if (str != null)
            {
                var s1 = str.ToUpper();
                var s2 = str2.ToUpper();
                return s1.EndsWith(s2);
            }
            return false;
        }

        public static string ToValidFileName(this String str)
        {
            // Existing "_%" sequences are doubled first, so text that already looks like an escape
            // stays distinct from the escapes added below.
            var s = str.Replace("_%", "_%_%");
            
            foreach (var badChar in Path.GetInvalidFileNameChars())
            {
                // Each invalid character becomes "_%", its hex code and "_", with four digits
                // above 255 and two otherwise; '/' for example becomes "_%2f_".
                s = s.Replace(badChar.ToString(), badChar > 255 ? $"_%{(short)badChar:x4}_" : $"_%{(short)badChar:x2}_");
            }

            return s;
        }

        public static Boolean ToBool(this string str)
        {
            Boolean result;
            // Boolean.TryParse accepts "true" or "false" in any case, with surrounding whitespace;
            // null or any other text yields false.
            if (str != null && Boolean.TryParse(str, out result))
                return result;

            return false;
        }
    }
}
