/*
 * Converts between plain strings and `SecureString`, and recognises an encrypted form written as
 * `payload_hash`. In that form the second part is the Base64 SHA-1 of the ASCII bytes of the first
 * part. `AutoDecrypt` uses `MakeSecure` for its fallback. It decrypts through the
 * `EncryptionManager` singleton only when that hash matches, and otherwise wraps the input
 * unchanged.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security;
using CYVIVEX.Kernel;
using System.Runtime.InteropServices;

namespace CYVIVEX.Data
{
    public class ConnectionStringSecurityHelper
    {
        public String MakeClear(SecureString secureInput)
        {
            var ptr = IntPtr.Zero;
            try
            {
                // The unmanaged copy is zeroed and freed in the finally block, so only the
                // returned managed string keeps the clear text.
                ptr = Marshal.SecureStringToGlobalAllocUnicode(secureInput);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        public SecureString MakeSecure(String input)
        {
            SecureString newPass = new SecureString();
            // Empty input yields an empty `SecureString`. `input` must not be null, since its
            // `Length` is read here.
            if (input.Length > 0)
                foreach (char c in input.ToCharArray())
                    newPass.AppendChar(c);
            return newPass;
        }
        /// <summary>
        /// Decrypts the input if a valid encrypted string else returns the input
        /// </summary>
        /// <param name="input">The input to chekc and decrypt if nessecary</param>
        /// <returns>The decrypted value of the input value</returns>
        public SecureString AutoDecrypt(String input)
        {
            // The plain wrapping comes first, so every path that does not decrypt still returns
            // the original text. `AutoDecrypt` therefore requires non-null input, because
            // `MakeSecure` runs before the try.
            SecureString newPass = MakeSecure(input);
            try
            {
                String[] inp = input.Split('_');
                // Only an input with exactly one underscore is treated as encrypted. For example,
                // "abc" or "a_b_c" are returned as given.
                if (inp.Length == 2)
                {
                    // Compute hash in old style to check === 
                    byte[] oldhash = Convert.FromBase64String(inp[1]);
                    byte[] hash = (new SHA1Managed().ComputeHash(System.Text.Encoding.ASCII.GetBytes(inp[0])));
                    if (oldhash.SequenceEqual(hash))
                    {
                        String dec_pass = EncryptionManager.getInstance().Decrypt(Convert.FromBase64String(inp[0]));
                        newPass = MakeSecure(dec_pass);
                    }
                }
            }
            catch { newPass = MakeSecure(input); }
            return newPass;
        }
    }
}
