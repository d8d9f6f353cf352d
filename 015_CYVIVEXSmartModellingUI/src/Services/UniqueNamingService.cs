using System;
using System.Security.Cryptography;
using System.Text;

namespace CYVIVEX.SmartModelling.UI.Services
{
    /// <summary>
    /// Makes short random name parts (e.g. the suffix of generated scope connection names).
    /// </summary>
    public class UniqueNamingService
    {
        private const string Base62Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private static readonly UniqueNamingService s_instance = new UniqueNamingService();
        private readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();

        public static UniqueNamingService Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// A random text of the given length from the 62 digits and letters.
        /// </summary>
        public string GetBase62(int length)
        {
            var bytes = new byte[length];
            lock (_random)
                _random.GetBytes(bytes);
            var result = new StringBuilder(length);
            foreach (var b in bytes)
                result.Append(Base62Digits[b % Base62Digits.Length]);
            return result.ToString();
        }
    }
}
