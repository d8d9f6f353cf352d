using System;
using System.Linq;
using System.Linq.Expressions;
using System.IO;

namespace CYVIVEX.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Counts the words.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The count of words.</returns>
        public static int WordCount(this string str)
        {
            // A null string throws. Only space, '.' and '?' split words, so "Hi. How are you?"
            // counts 4 and "a,b" counts 1. Empty input gives 0.
            return str.Split(new char[] { ' ', '.', '?' },
                System.StringSplitOptions.RemoveEmptyEntries).Length;
        }

        /// <summary>
        /// Checks strings for match (ignore case)
        /// </summary>
        public static bool EqualsIgnoreCase(this string str, string str2)
        {
            // Uppercasing uses the current culture. Two nulls count as equal; exactly one null
            // never does.
            if (str != null && str2 != null)
            {
                return str.ToUpper().Equals(str2.ToUpper());
            }
            else if (str == null && str2 == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Indicates whether the specified String object is null or an Empty string.
        /// </summary>
        /// <param name="str">The string variable to check.</param>
        /// <returns>True if value parameter is null or an empty string ("");</returns>
        public static bool IsNullOrEmpty(this string str)
        {
            return System.String.IsNullOrEmpty(str);
        }

        /// <summary>
        /// Indicates whether a specified string is null, empty, or consists only of white-space characters.
        /// </summary>
        /// <param name="str">The string variable to check.</param>
        /// <returns>True if value parameter is null or an empty string ("") or consists only of white-space characters.</returns>
        public static bool IsNullOrWhiteSpace(this string str)
        {
            return System.String.IsNullOrWhiteSpace(str);
        }

        public static bool StartsWithIgnoreCase(this string str, string str2)
        {
            // A null str gives false, but a non-null str with a null str2 throws. The same applies
            // to the two methods below.
            if (str != null)
            {
                string s = str.ToUpper();
                string s2 = str2.ToUpper();
                return s.StartsWith(s2);
            }

            return false;
        }

        public static bool ContainsIgnoreCase(this string str, string str2)
        {
            if (str != null)
            {
                string s = str.ToUpper();
                string s2 = str2.ToUpper();
                return s.Contains(s2);
            }
            return false;
        }

        public static bool EndsWithIgnoreCase(this string str, string str2)
        {
            if (str != null)
            {
                string s = str.ToUpper();
                string s2 = str2.ToUpper();
                return s.EndsWith(s2);
            }

            return false;
        }

        public static string ToValidFileName(this string str)
        {
            // Existing "_%" is doubled first so that it stays distinct from the "_%xx_" escapes
            // added below.
            string sValidFileName = str.Replace("_%", "_%_%");
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
                sValidFileName = sValidFileName.Replace(invalidChar.ToString(), invalidChar > 255 ? String.Format("_%{0:x4}_", (short)invalidChar) : String.Format("_%{0:x2}_", (short)invalidChar));
            return sValidFileName;
        }

    }
}
