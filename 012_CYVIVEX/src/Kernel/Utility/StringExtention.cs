/*
 * Adds a Left extension that returns at most the first count characters of a string.
 */
namespace CYVIVEX.Kernel.Utility
{
    public static class StringExtention
    {
        /// <summary>
        /// For example, "abcdef".Left(3) gives "abc" and "ab".Left(3) gives "ab". A null string or
        /// a negative count throws.
        /// </summary>
        public static string Left(this string @this, int count)
        {
            if (@this.Length <= count)
            {
                return @this;
            }
            return @this.Substring(0, count);
        }
    }
}
