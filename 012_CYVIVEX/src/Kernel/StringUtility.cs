/*
 * Offers string helpers: a length-prefixed Deflate plus Base64 encoding with its reverse, Base64
 * wrapping around the encryption manager, and name checks against C# keywords and ContentClass
 * property names. CompressString writes the layout that DecompressString reads, and DeCryptString
 * expects Base64 text of the kind EnCryptString produces. The reserved-name array is filled lazily
 * on the first check and then shared by all callers.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public static class StringUtility
    {

        /// <summary>
        /// Stays null until IsSystemReservedString first needs it, then holds the distinct public
        /// property names of ContentClass.
        /// </summary>
        public static string[] reserveredPropertyNames = null;
        /// <summary>
        /// Upper-case C# keywords. They are compared against the upper-cased input, so the check
        /// ignores case.
        /// </summary>
        public static string[] SYSTEM_NAMES = new String[] { "ABSTRACT", "AS", "BASE", "BOOL", "BREAK", "BYTE", "CASE", "CATCH", "CHAR", "CHECKED", "CLASS", "CONST", "CONTINUE", "DECIMAL", "DEFAULT", "DELEGATE", "DO", "DOUBLE", "ELSE", "ENUM", "EVENT", "EXPLICIT", "EXTERN", "FALSE", "FINALLY", "FIXED", "FLOAT", "FOR", "FOREACH", "GOTO", "IF", "IMPLICIT", "IN", "INT", "INT16", "INT32", "INTERFACE", "INTERNAL", "IS", "LOCK", "LONG", "NAMESPACE", "NEW", "NULL", "OBJECT", "OPERATOR", "OUT", "OVERRIDE", "PARAMS", "PRIVATE", "PROTECTED", "PUBLIC", "READONLY", "REF", "RETURN", "SBYTE", "SEALED", "SHORT", "SIZEOF", "STACKALLOC", "STATIC", "STRING", "STRUCT", "SWITCH", "THIS", "THROW", "TRUE", "TRY", "TYPEOF", "UINT", "ULONG", "UNCHECKED", "UNSAFE", "USHORT", "USING", "VIRTUAL", "VOID", "VOLATILE", "WHILE", "ADD", "ALIAS", "ASCENDING", "ASYNC", "AWAIT", "DESCENDING", "DYNAMIC", "FROM", "GET", "GLOBAL", "GROUP", "INTO", "JOIN", "LET", "ORDERBY", "PARTIAL", "REMOVE", "SELECT", "SET", "VAR", "WHERE", "YIELD " };


        /// <summary>
        /// Returns "" for null or empty input. Any failure is logged and also returns "".
        /// </summary>
        public static String CompressString(String text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                try
                {
                    return Convert.ToBase64String(convertStringToBytes(text));
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(142, null, ex);
                }
            }
            return "";
        }

        /// <summary>
        /// Output layout: 4 bytes holding the UTF-8 byte count in BitConverter byte order, then the
        /// Deflate data. For example, "abc" yields a prefix of 3 followed by the compressed bytes.
        /// </summary>
        private static byte[] convertStringToBytes(String text)
        {
            var tdis = Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so that ms can still be read after the DeflateStream is closed.
            // Closing it is what flushes the last compressed block.
            using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Compress, true))
            {
                ds.Write(tdis, 0, tdis.Length);
            }
            ms.Position = 0;
            byte[] temp = new byte[ms.Length];
            ms.Read(temp, 0, temp.Length);

            byte[] buffer = new byte[temp.Length + 4];
            Buffer.BlockCopy(temp, 0, buffer, 4, temp.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(tdis.Length), 0, buffer, 0, 4);
            return buffer;
        }

        /// <summary>
        /// Checks only that the length is a multiple of 4 and that the characters fit the Base64
        /// set after trimming. The input must not be null, because Trim is called on it.
        /// </summary>
        public static bool IsBase64String(this string s)
        {
            s = s.Trim();
            return (s.Length % 4 == 0) && Regex.IsMatch(s, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
        }


        /// <summary>
        /// Reverses CompressString. The length prefix sizes the output buffer. Text that is not
        /// Base64 gives "". Failures are logged and give "".
        /// </summary>
        public static String DecompressString(String compressedText)
        {
            if (!String.IsNullOrEmpty(compressedText))
            {
                try
                {
                    if (IsBase64String(compressedText))
                    {
                        byte[] gZipBuffer = Convert.FromBase64String(compressedText);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                            ms.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                            byte[] buffer = new byte[dataLength];

                            ms.Position = 0;
                            using (DeflateStream ds = new DeflateStream(ms, CompressionMode.Decompress))
                            {
                                // Reads repeat until the buffer is full. The buffer size comes from
                                // the stored length prefix.
                                int offset = 0;
                                int read;
                                while (offset < buffer.Length && (read = ds.Read(buffer, offset, buffer.Length - offset)) > 0)
                                {
                                    offset += read;
                                }
                            }

                            return Encoding.UTF8.GetString(buffer);
                        }
                    }
                    return "";
                }
                catch (Exception ex)
                {
                    CYVIVEXKernel.LogException(141, null, ex);
                }
            }
            return "";
        }
        /// <summary>
        /// Input that is empty or not Base64 comes back unchanged instead of being decrypted.
        /// </summary>
        internal static string DeCryptString(string textToDecrypt)
        {
            if (!String.IsNullOrEmpty(textToDecrypt))
            {
                byte[] byteArray = convertStringsToByteArray(textToDecrypt);
                if (byteArray != null && byteArray.Length != 0)
                {
                    return EncryptionManager.getInstance().Decrypt(byteArray);
                }
            }
            return textToDecrypt;
        }
        /// <summary>
        /// Null or empty input is returned as is. Otherwise the encryption manager's byte result is
        /// returned as Base64.
        /// </summary>
        internal static string EnCryptString(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                return encryptedText;
            }
            return convertByteArrayToString(EncryptionManager.getInstance().Encrypt(encryptedText));
        }

        /// <summary>
        /// Returns null when ToBase64String throws, for example on a null array.
        /// </summary>
        private static string convertByteArrayToString(byte[] ByteArray)
        {
            try
            {
                return Convert.ToBase64String(ByteArray);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an empty array for empty or non-Base64 text, so callers can test the length
        /// instead of catching exceptions.
        /// </summary>
        private static byte[] convertStringsToByteArray(string text)
        {
            try
            {
                if (!String.IsNullOrEmpty(text))
                {
                    if (text.IsBase64String())
                    {
                        return Convert.FromBase64String(text);
                    }
                }
            }
            catch (Exception)
            {
                return new byte[0];
            }
            return new byte[0];
        }

        /// <summary>
        /// Removes every character that is not a word character, digit or space, then the listed
        /// umlauts and ß, and reports true if the text changed. For example, "a-b" becomes "ab",
        /// which differs, so the result is true. The text must not be null.
        /// </summary>
        public static bool StringContainsSpecialCharacter(String text)
        {
            String unSpecialString = Regex.Replace(text, "[^\\w\\d ]", string.Empty);
            unSpecialString = unSpecialString.Replace("ä", "").Replace("Ä", "").Replace("ö", "").Replace("Ö", "").Replace("ü", "").Replace("Ü", "").Replace("ß", "");
            return !unSpecialString.Equals(text);
        }

        public static bool StringStartsWithLetter(String text)
        {
            return (!String.IsNullOrEmpty(text) && Char.IsLetter(text, 0));
        }
        /// <summary>
        /// Keywords match in any case, but ContentClass property names must match exactly.
        /// </summary>
        public static bool IsSystemReservedString(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                if (SYSTEM_NAMES.Contains(text.ToUpper()))
                {
                    return true;
                }
                if (reserveredPropertyNames == null)
                {
                    StringUtility.FillReserveredPropertyNames();
                }
                if (StringUtility.reserveredPropertyNames.Contains(text))
                {
                    return true;
                }
            }
            return false;
        }

        private static void FillReserveredPropertyNames()
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            PropertyInfo[] properties = typeof(ContentClass).GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo propertyInfo = properties[i];
                if (list.Contains(propertyInfo.Name) == false)
                {
                    list.Add(propertyInfo.Name);
                }
            }
            StringUtility.reserveredPropertyNames = list.ToArray<string>();
        }

        /// <summary>
        /// Replaces only the first occurrence. For example, ("a.b.c", ".", "-") gives "a-b.c".
        /// IndexOf here is culture-sensitive, and an empty search string matches at 0, so the
        /// replacement is put in front of the text.
        /// </summary>
        public static String ReplaceFirst(String text, String search, String replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
