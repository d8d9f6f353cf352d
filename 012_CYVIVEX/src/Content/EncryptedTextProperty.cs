/*
 * Keeps text in encrypted form and hides it from ordinary reads: every GetValue and GetOriginValue
 * overload returns HIDDEN_TEXT. Values written through InternalSetDataValue are encrypted. The
 * main value can also carry a password, stored as one encrypted entry of the form Guid + SEP +
 * password + SEP2 + value. The protected value is read back through GetProtectedValue, and
 * ValueEquals compares against it. GetDatabaseValue returns the stored data, not the mask.
 */
using System;

namespace CYVIVEX.Content
{
    using Db = CYVIVEX.Kernel.SystemStrings;
    
    class EncryptedTextProperty : Property<string>
    {
        protected const string SEP = "~|";
        protected const string SEP2 = "#'";
        public const string HIDDEN_TEXT = "*****";

        /// <summary>
        /// A null value is stored as an empty string. A non-string value is rejected and returns
        /// false.
        /// </summary>
        protected override bool InternalSetDataValue(object value, int index)
        {
            string password = null;
            string val = null;
            if (value == null)
            {
                val = "";
            }
            else if (value is string)
            {
                val = (string)value;
            }

            if (val != null)
            {
                string storedValue;
                // Only the main value at index -1 is wrapped. If a password is already set, the
                // new text is wrapped again with the same password and a fresh Guid, so protection
                // survives a change of value.
                if (index == -1 && this.TryGetPasswordAndValue(out password, out storedValue))
                {
                    val = this.AssemblyPasswordProtectedValue(password, val);
                }

                return base.InternalSetDataValue(CYVIVEX.Kernel.StringUtility.EnCryptString(val), index);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decrypts the stored text while loading; null becomes an empty string, and a non-string
        /// value is rejected.
        /// </summary>
        internal override bool InternalInitSetIndexValue(object value, int index)
        {
            if (value == null)
            {
                return base.InternalInitSetIndexValue("", index);
            }
            else if (value is string)
            {
                string outVal = CYVIVEX.Kernel.StringUtility.DeCryptString((string)value);

                return base.InternalInitSetIndexValue(outVal, index);
            }
            else
            {
                return false;
            }
        }

        internal override object GetValue()
        {
            return HIDDEN_TEXT;
        }

        internal override object GetValue(int index)
        {
            return HIDDEN_TEXT;
        }

        internal override object GetOriginValue()
        {
            return HIDDEN_TEXT;
        }

        internal override object GetValue(string key)
        {
            return HIDDEN_TEXT;
        }

        internal override object GetOriginValue(int index)
        {
            return HIDDEN_TEXT;
        }
        
        internal override object GetDatabaseValue()
        {
            if (this.IsNull() == false)
            {
                return this.InternalGetDataValue(-1);
            }
            else
            {
                return null;
            }
        }

        internal override object GetDatabaseValue(int index)
        {
            if (this.IsNull(index) == false)
            {
                return this.InternalGetDataValue(index);
            }
            else
            {
                return null;
            }
        }

        #region Password protection
        /// <summary>
        /// Decrypts the main entry and splits it at the first SEP and the first SEP2. For example,
        /// "&lt;guid&gt;~|pw#'secret" gives password "pw" and value "secret". The text before SEP
        /// must parse as a Guid, otherwise the entry does not count as protected.
        /// </summary>
        private bool TryGetPasswordAndValue(out string password, out string value)
        {
            password = null;
            value = null;
            
            string entry = this.InternalGetDataValue(-1);
            entry = CYVIVEX.Kernel.StringUtility.DeCryptString(entry);

            if (!string.IsNullOrEmpty(entry) && entry.Contains(SEP) && entry.Contains(SEP2))
            {
                int sepIndex = entry.IndexOf(SEP);
                int sep2Index = entry.IndexOf(SEP2);

                Guid guid;
                if (Guid.TryParse(entry.Substring(0, sepIndex), out guid))
                {
                    int pwStart = sepIndex + SEP.Length;
                    password = entry.Substring(pwStart, sep2Index - (pwStart));
                    value = entry.Substring(sep2Index + SEP2.Length);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An empty password never validates. The comparison is ordinal and case-sensitive.
        /// </summary>
        protected virtual bool ValidatePassword(string password, out string value)
        {
            string pw, resultValue;

            if (!string.IsNullOrEmpty(password) && this.TryGetPasswordAndValue(out pw, out resultValue) && password.Equals(pw))
            {
                value = resultValue;
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Hashes the decrypted Value and returns -1 when Value or its decrypted text is empty.
        /// </summary>
        internal virtual int PasswordHash()
        {
            if (!string.IsNullOrEmpty(this.Value))
            {
                string plainText = CYVIVEX.Kernel.StringUtility.DeCryptString(this.Value);
                if (!string.IsNullOrEmpty(plainText))
                {
                    return this.CalculateHashCode(plainText);
                }
            }

            return -1;
        }

        /// <summary>
        /// Adds each character's code and then multiplies, with ulong arithmetic wrapping on
        /// overflow. The result is truncated to int, and an empty string gives 0.
        /// </summary>
        private int CalculateHashCode(string passowrd)
        {
            if (!string.IsNullOrEmpty(passowrd))
            {
                ulong hash = 3074457345618258791;
                for (int i = 0; i < passowrd.Length; i++)
                {
                    hash += passowrd[i];
                    hash *= 3074457345618258799;
                }
                return (int)hash;
            }

            return 0;
        }

        protected virtual bool PasswordSet
        {
            get
            {
                string value, pw;
                return this.TryGetPasswordAndValue(out pw, out value);
            }
        }

        private string AssemblyPasswordProtectedValue(string password, string value)
        {
            return Guid.NewGuid().ToString() + SEP + password + SEP2 + value;
        }

        /// <summary>
        /// Does nothing when a password is already set. base.InternalSetDataValue is called
        /// directly because this class's override would encrypt the already encrypted buffer a
        /// second time.
        /// </summary>
        public virtual void AddPasswordProtection(string password)
        {
            if (!this.PasswordSet)
            {
                string buffer = this.InternalGetDataValue(-1);
                buffer = this.AssemblyPasswordProtectedValue(password, CYVIVEX.Kernel.StringUtility.DeCryptString(buffer));
                buffer = CYVIVEX.Kernel.StringUtility.EnCryptString(buffer);
                base.InternalSetDataValue(buffer, -1);
            }
        }

        public virtual string GetProtectedValue(string password)
        {
            string value;
            if (this.ValidatePassword(password, out value))
            {
                return value;
            }
            else
            {
                throw new InvalidOperationException("invalid password");
            }
        }

        /// <summary>
        /// The password is checked against the main value at index -1. The entry at the given index
        /// is then decrypted and returned as a whole, with no password wrapping. A negative index
        /// throws IndexOutOfRangeException.
        /// </summary>
        public virtual string GetProtectedValue(string password, int index)
        {
            if (index >= 0)
            {
                string value;
                if (this.ValidatePassword(password, out value))
                {
                    return CYVIVEX.Kernel.StringUtility.DeCryptString(this.InternalGetDataValue(index));
                }

                throw new InvalidOperationException("invalid password");
            }

            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// full password check even if current object value is an encrypted one
        /// slow because of encryption operations
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual bool ValueEquals(string value)
        {
            string comp = null;
            // With a password set, the comparison uses only the inner value after SEP2, not the
            // whole assembled entry.
            if (this.PasswordSet)
            {
                string pw;
                if (!this.TryGetPasswordAndValue(out pw, out comp))
                {
                    return false;
                }
            }
            else
            {
                // no password compare value with encrypted version
                comp = this.InternalGetDataValue(-1);
                comp = CYVIVEX.Kernel.StringUtility.DeCryptString(comp);
            }

            // A missing stored value equals only null.
            if (comp == null)
            {
                return value == null;
            }
            
            return comp.Equals(value);
        }

        public virtual bool ValueEquals(int index, string value)
        {
            string encrypted = this.InternalGetDataValue(index);
            if (encrypted == null)
            {
                return value == null;
            }

            return CYVIVEX.Kernel.StringUtility.DeCryptString(encrypted).Equals(value);
        }
        #endregion

        /// <summary>
        /// For a password-protected main value, the decrypted text is the whole assembled Guid,
        /// password and value entry.
        /// </summary>
        internal string GetDecryptedPassword(int index = -1)
        {
            string encrypted = this.InternalGetDataValue(index);
            return CYVIVEX.Kernel.StringUtility.DeCryptString(encrypted);
        }
    }
}
