namespace CYVIVEX.Utility.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// A hash of the characters that is the same in every process and on every platform, so it
        /// can be stored and compared later (string.GetHashCode may differ between runs).
        /// </summary>
        public static int GetStableHashCode(this string value)
        {
            unchecked
            {
                int hash1 = 5381;
                int hash2 = hash1;

                for (int i = 0; i < value.Length && value[i] != '\0'; i += 2)
                {
                    hash1 = ((hash1 << 5) + hash1) ^ value[i];
                    if (i == value.Length - 1 || value[i + 1] == '\0')
                    {
                        break;
                    }
                    hash2 = ((hash2 << 5) + hash2) ^ value[i + 1];
                }

                return hash1 + (hash2 * 1566083941);
            }
        }
    }
}
