/*
 * Exposes a basic-auth service login whose user name and password live in named content
 * properties. The uppercase members forward to the PascalCase accessors, which do the actual
 * property reads and writes. Static helpers identify this class's meta class, or fetch it, by a
 * fixed UID.
 */
using System;
using System.ComponentModel;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class BasicAuthServiceLogin : ServiceLogin
    {
        /// <summary>
        /// This class has its own UID, separate from ServiceLogin.METACLASS_UID, so the static
        /// helpers here match only this class's meta class.
        /// </summary>
        public static Guid METACLASS_UID = new Guid("9e67ba02-552f-4123-a129-f8bfae47bcff");

        public const string USERNAME_PROPERTY_NAME = "USERNAME";


        public const string PASSWORD_PROPERTY_NAME = "PASSWORD";


        public BasicAuthServiceLogin() : base() { }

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

        /// <summary>
        /// These uppercase aliases match the property names; every get and set goes through
        /// UserName and Password, so overriding those members changes both.
        /// </summary>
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
        
        /// <summary>
        /// PasswordPropertyText tells property-grid style editors to mask the value.
        /// </summary>
        [PasswordPropertyText(true)]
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
        /// Returns null when the USERNAME property can't be read as a string; the setter discards
        /// whether the write succeeded.
        /// </summary>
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
        /// Reads and writes the property object directly rather than through TryGetPropertyValue; a
        /// stored value that isn't a string reads as null.
        /// </summary>
        [PasswordPropertyText(true)]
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
        /// Yields decrypted text only when the PASSWORD property is an EncryptedTextProperty; a
        /// missing or differently typed property gives null, whereas Password returns whatever
        /// GetValue yields.
        /// </summary>
        public virtual string GetDecryptedPassword()
        {
            return Properties?[PASSWORD_PROPERTY_NAME] is EncryptedTextProperty tp ? tp.GetDecryptedPassword() : null;
        }
    }
}
