/*
 * Converts the password of a SQL Server connection string to and from the stored form cipher_hash.
 * The cipher is the Base64 output of EncryptionManager, and the hash is the Base64 SHA-1 of that
 * cipher text. Decryption falls back to returning its input, so plain passwords pass through
 * unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Utility
{
    public static class ConnectionStringEncryptor
    {
        public static string DecryptConnectionString(string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);

            // A password not in the stored form comes back unchanged, so an unencrypted connection
            // string is returned with its password as given.
            string decryptedPassword = DecryptPassword(builder.Password);

            if (decryptedPassword != null)
            {
                builder.Password = decryptedPassword;
            }

            return builder.ConnectionString;
        }

        public static string EncryptConnectionString(String connectionString)
        {
            if (!String.IsNullOrEmpty(connectionString))
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
                builder.Password = EncryptPassword(builder.Password);
                return builder.ConnectionString;
            }

            return connectionString;
        }

        public static string HideConnectionStringPassword(string connectionString)
        {
            // The fixed mask hides the password length and adds a Password key even when the
            // source had none.
            return (new SqlConnectionStringBuilder(connectionString)
            {
                Password = "*****"
            }).ConnectionString;
        }

        public static String EncryptPassword(String pwdClear)
        {
            if (!String.IsNullOrEmpty(pwdClear))
            {
                var encrypted = Convert.ToBase64String(EncryptionManager.getInstance().Encrypt(pwdClear));
                var hash = Convert.ToBase64String(new SHA1Managed().ComputeHash(Encoding.ASCII.GetBytes(encrypted)));
                
                return $@"{encrypted}_{hash}";
            }

            // Null or empty input gives an empty string, never null.
            return ""; // Not null
        }

        public static String DecryptPassword(String pwdEncrypted)
        {            
            if (!String.IsNullOrEmpty(pwdEncrypted))
            {
                string decrypted = null;

                try
                {
                    // An underscore is not a Base64 character, so a stored value splits into
                    // exactly two parts. A plain "secret" gives one part and is returned
                    // unchanged; "ab_cd" fails in FromBase64String, lands in the catch and is also
                    // returned unchanged.
                    string[] parts = pwdEncrypted.Split('_');
                    if (parts.Length == 2)
                    {
                        byte[] receivedHash = Convert.FromBase64String(parts[1]);
                        byte[] calculatedHash = new SHA1Managed().ComputeHash(Encoding.ASCII.GetBytes(parts[0]));
                        
                        // On a hash mismatch the cipher text is not decrypted and the input is
                        // returned as is.
                        if (receivedHash.SequenceEqual(calculatedHash))
                        {
                            decrypted = EncryptionManager.getInstance().Decrypt(Convert.FromBase64String(parts[0]));
                        }
                    }
                }
                catch
                { 
                    decrypted = null; 
                }

                if (decrypted != null)
                    return decrypted;
            }

            return pwdEncrypted;
        }
    }
}
