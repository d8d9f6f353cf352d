namespace CYVIVEX.Abstract.Content
{
    /// <summary>
    /// Extensions to LockStatus
    /// </summary>
    public static class LockStatusExtensions
    {
        /// <summary>
        /// Decodes an optional int representing a LockStatus to its enum value
        /// </summary>
        /// <param name="code">the value to decode</param>
        /// <returns>the decoded value (or the Read value)</returns>
        public static LockStatus ToLockStatus(this int code)
        {
            // Any undefined code falls back to Read instead of producing an out-of-range enum
            // value.
            return System.Enum.IsDefined(typeof(LockStatus), code)?(LockStatus) code: LockStatus.Read;
        }
    }
}
