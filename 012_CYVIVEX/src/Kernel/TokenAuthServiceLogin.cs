/*
 * Service login that keeps a single token in the TOKEN content property. TOKEN and TOKEN_DECRYPTED
 * forward to Token and TokenDecrypted. Token reads and writes the property object's value
 * directly. TokenDecrypted returns the value decrypted only when the property is an
 * EncryptedTextProperty, and null otherwise. Static helpers match this class's meta class, or
 * fetch it, by this class's own UID.
 */
using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class TokenAuthServiceLogin : ServiceLogin
    {
        public static Guid METACLASS_UID = new Guid("82e2c528-616d-4627-87b5-a60b8e7b4d8c");

        public const string TOKEN_PROPERTY_NAME = "TOKEN";

        public virtual string TOKEN
        {
            get
            {
                return Token;
            }
            set
            {
                Token = value;
            }
        }

        public virtual string TOKEN_DECRYPTED
        {
            get
            {
                return TokenDecrypted;
            }
        }

        public virtual string Token
        {
            get
            {
                return (Properties?[TOKEN_PROPERTY_NAME]).GetValue() as string;
            }
            set
            {
                (Properties?[TOKEN_PROPERTY_NAME]).SetValue(value);
            }
        }

        public virtual string TokenDecrypted
        {
            get
            {
                return Properties?[TOKEN_PROPERTY_NAME] is EncryptedTextProperty tp ? tp.GetDecryptedPassword() : null;
            }
        }

        public TokenAuthServiceLogin() : base() { }

        /// <summary>
        /// Compares against this class's METACLASS_UID, not the one on ServiceLogin; a null meta
        /// class gives false.
        /// </summary>
        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
            {
                return (metaClass.UID.Equals(METACLASS_UID));
            }
            return false;
        }

        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            }
            return null;
        }
    }
}
