using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Encrypts the texts of encrypted properties and connection string passwords (AES, a random IV
    /// in front of the cipher text). The key is the Base64 value of the application setting
    /// "CYVIVEX.EncryptionKey" (16, 24 or 32 bytes); without it nothing can be encrypted or decrypted.
    /// </summary>
    public class EncryptionManager : IEncryption
    {
        public const string KEY_SETTING = "CYVIVEX.EncryptionKey";

        private static readonly object s_lock = new object();
        private static EncryptionManager s_instance;

        private readonly byte[] m_key;

        private EncryptionManager(byte[] key)
        {
            m_key = key;
        }

        /// <summary>
        /// The manager for the configured key; throws when the setting is missing or not a valid AES key.
        /// </summary>
        public static EncryptionManager getInstance()
        {
            lock (s_lock)
            {
                if (s_instance == null)
                {
                    string setting = ConfigurationManager.AppSettings[KEY_SETTING];
                    if (String.IsNullOrWhiteSpace(setting))
                    {
                        throw new InvalidOperationException("No encryption key configured (application setting " + KEY_SETTING + ").");
                    }
                    byte[] key = Convert.FromBase64String(setting.Trim());
                    if (key.Length != 16 && key.Length != 24 && key.Length != 32)
                    {
                        throw new InvalidOperationException("The setting " + KEY_SETTING + " must hold a 16, 24 or 32 byte key.");
                    }
                    s_instance = new EncryptionManager(key);
                }
                return s_instance;
            }
        }

        public byte[] Encrypt(string data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(data ?? String.Empty);
                        cs.Write(plain, 0, plain.Length);
                    }
                    return ms.ToArray();
                }
            }
        }

        public string Decrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                byte[] iv = new byte[aes.BlockSize / 8];
                if (data == null || data.Length < iv.Length)
                {
                    throw new CryptographicException("The data is no encrypted text.");
                }
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(data, iv.Length, data.Length - iv.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }
    }
}
