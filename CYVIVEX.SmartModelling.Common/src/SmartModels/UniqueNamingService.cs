using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace CYVIVEX.SmartModelling.Common.SmartModels
{
    /// <summary>
    /// Makes short random name parts for new smart models (e.g. the suffix of a generated
    /// connection name), each one handed out once per process.
    /// </summary>
    public class UniqueNamingService
    {
        private const string Base62Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        private static readonly UniqueNamingService instance = new UniqueNamingService();

        private readonly HashSet<string> _issued = new HashSet<string>();
        private readonly RandomNumberGenerator _random = RandomNumberGenerator.Create();

        public static UniqueNamingService Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// A string of the given length of base-62 digits (0-9, A-Z, a-z) not handed out before.
        /// </summary>
        public string GetBase62(int length)
        {
            var bytes = new byte[length];
            lock (_issued)
            {
                string result;
                do
                {
                    _random.GetBytes(bytes);
                    var sb = new StringBuilder(length);
                    foreach (var b in bytes) sb.Append(Base62Digits[b % Base62Digits.Length]);
                    result = sb.ToString();
                }
                while (!_issued.Add(result));
                return result;
            }
        }
    }
}
