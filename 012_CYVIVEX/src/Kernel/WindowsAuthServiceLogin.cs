/*
 * Service login for Windows authentication, holding a domain, a user name and a password in named
 * content properties. The uppercase members forward to the PascalCase accessors. Domain and
 * UserName give null when unreadable. The password is read and written through the property object
 * and has a decrypted view that is null unless the property is an EncryptedTextProperty. Static
 * helpers match this class's meta class, or fetch it, by this class's own UID.
 */
using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class WindowsAuthServiceLogin : ServiceLogin
    {
        public static Guid METACLASS_UID = new Guid("b253b682-1774-4df1-89f6-9c010d5028d8");

        /// <summary>
        /// Uses the same USERNAME and PASSWORD property names as BasicAuthServiceLogin, plus
        /// DOMAIN.
        /// </summary>
        public const string DOMAIN_PROPERTY_NAME = "DOMAIN";

        public const string USERNAME_PROPERTY_NAME = "USERNAME";

        public const string PASSWORD_PROPERTY_NAME = "PASSWORD";

        /// <summary>
        /// Uppercase aliases that forward to the PascalCase accessors, so overriding those members
        /// changes both.
        /// </summary>
        public virtual string DOMAIN
        {
            get
            {
                return Domain;
            }
            set
            {
                Domain = value;
            }
        }

        public virtual string USERNAME
        {
            get
            {
                return UserName;
            }
            set
            {
                UserName = value;
            }
        }

        public virtual string PASSWORD
        {
            get
            {
                return Password;
            }
            set
            {
                Password = value;
            }
        }

        /// <summary>
        /// Read-only; the password is set through PASSWORD or Password.
        /// </summary>
        public virtual string PASSWORD_DECRYPTED
        {
            get
            {
                return PasswordDecrypted;
            }
        }

        /// <summary>
        /// Null when the DOMAIN property is missing or can't be read as a string; the setter
        /// doesn't report a failed write.
        /// </summary>
        public virtual string Domain
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(DOMAIN_PROPERTY_NAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(DOMAIN_PROPERTY_NAME, value);
            }
        }

        public virtual string UserName
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(USERNAME_PROPERTY_NAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(USERNAME_PROPERTY_NAME, value);
            }
        }

        /// <summary>
        /// Works on the property object directly; a stored value that isn't a string reads as null.
        /// </summary>
        public virtual string Password
        {
            get
            {
                return (Properties?[PASSWORD_PROPERTY_NAME]).GetValue() as string;
            }
            set
            {
                (Properties?[PASSWORD_PROPERTY_NAME]).SetValue(value);
            }
        }

        /// <summary>
        /// Null when the PASSWORD property is missing or isn't an EncryptedTextProperty.
        /// </summary>
        public virtual string PasswordDecrypted
        {
            get
            {
                return Properties?[PASSWORD_PROPERTY_NAME] is EncryptedTextProperty tp ? tp.GetDecryptedPassword() : null;
            }
        }

        public WindowsAuthServiceLogin() : base() { }

        /// <summary>
        /// A null meta class gives false; only this class's UID matches.
        /// </summary>
        internal static bool IsSystemMetaClass(MetaClass metaClass)
        {
            if (metaClass != null)
            {
                return (metaClass.UID.Equals(METACLASS_UID));
            }
            return false;
        }

        /// <summary>
        /// Returns null when environment is null; otherwise returns whatever the data factory
        /// yields for this UID.
        /// </summary>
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
