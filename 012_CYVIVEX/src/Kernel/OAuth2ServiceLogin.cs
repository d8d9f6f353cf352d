/*
 * Holds the OAuth2 client settings of a service login: tenant ID, client ID, client secret, client
 * certificate, identity provider URL, grant type and scope, each in a named content property. The
 * uppercase members forward to PascalCase accessors. Plain strings are read with
 * TryGetPropertyValue and give null when unreadable. The secret and certificate go through the
 * property objects directly and have decrypted views that are null unless the property is an
 * EncryptedTextProperty. Static helpers match this class's meta class, or fetch it, by this
 * class's own UID.
 */
using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel
{
    public class OAuth2ServiceLogin : ServiceLogin
    {
        /// <summary>
        /// This UID is separate from ServiceLogin.METACLASS_UID; static members aren't virtual, so
        /// ServiceLogin.IsSystemMetaClass does not match it, and only the helpers declared here do.
        /// </summary>
        public static Guid METACLASS_UID = new Guid("ac62fa67-a308-4bba-be75-8ba9c3689dc9");
        /// <summary>
        /// Names of the content properties read and written by the accessors below.
        /// </summary>
        public const string TENANT_ID_PROPERTY_NAME = "TENANT_ID";
        public const string CLIENT_ID_PROPERTY_NAME = "CLIENT_ID";
        public const string CLIENT_SECRET_PROPERTY_NAME = "CLIENT_SECRET";
        public const string CLIENT_CERTIFICATE_PROPERTY_NAME = "CLIENT_CERTIFICATE";
        public const string IDP_URL_PROPERTYPNAME = "IDP_URL";
        public const string GRANT_TYPE_PROPERTY_NAME = "GRANT_TYPE";
        public const string SCOPE_PROPERTY_NAME = "SCOPE";

        /// <summary>
        /// Uppercase aliases: each get and set forwards to the PascalCase property for the same
        /// setting, so overriding the PascalCase member changes both.
        /// </summary>
        public virtual string TENANT_ID
        {
            get
            {
                return TenantId;
            }
            set
            {
                TenantId = value;
            }
        }
        
        public virtual string CLIENT_ID
        {
            get
            {
                return ClientId;
            }
            set
            {
                ClientId = value;
            }
        }

        public virtual string CLIENT_SECRET
        {
            get
            {
                return ClientSecret;
            }
            set
            {
                ClientSecret = value;
            }
        }

        /// <summary>
        /// Read-only; only the stored secret can be set, through CLIENT_SECRET.
        /// </summary>
        public virtual string CLIENT_SECRET_DECRYPTED
        {
            get
            {
                return ClientSecretDecrypted;
            }
        }

        public virtual string CLIENT_CERTIFICATE
        {
            get
            {
                return ClientCertificate;
            }
            set
            {
                ClientCertificate = value;
            }
        }

        public virtual string CLIENT_CERTIFICATE_DECRYPTED
        {
            get
            {
                return ClientCertificateDecrypted;
            }
        }

        public virtual string IDP_URL
        {
            get
            {
                return IdpUrl;
            }
            set
            {
                IdpUrl = value;
            }
        }

        public virtual string GRANT_TYPE
        {
            get
            {
                return GrantType;
            }
            set
            {
                GrantType = value;
            }
        }

        public virtual string SCOPE
        {
            get
            {
                return Scope;
            }
            set
            {
                Scope = value;
            }
        }

        /// <summary>
        /// Like ClientId, IdpUrl, GrantType and Scope, this returns null when the property is
        /// missing or can't be read as a string, and the setter doesn't report whether the write
        /// succeeded.
        /// </summary>
        public virtual string TenantId
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(TENANT_ID_PROPERTY_NAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(TENANT_ID_PROPERTY_NAME, value);
            }
        }

        public virtual string ClientId
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(CLIENT_ID_PROPERTY_NAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(CLIENT_ID_PROPERTY_NAME, value);
            }
        }

        /// <summary>
        /// Reads and writes the property object itself instead of using TryGetPropertyValue; a
        /// stored value that isn't a string reads as null.
        /// </summary>
        public virtual string ClientSecret
        {
            get
            {
                return (Properties?[CLIENT_SECRET_PROPERTY_NAME]).GetValue() as string;
            }
            set
            {
                (Properties?[CLIENT_SECRET_PROPERTY_NAME]).SetValue(value);
            }
        }

        /// <summary>
        /// Uses GetDecryptedPassword for the secret as well; a missing property, or one of another
        /// type, gives null.
        /// </summary>
        public virtual string ClientSecretDecrypted
        {
            get
            {
                return Properties?[CLIENT_SECRET_PROPERTY_NAME] is EncryptedTextProperty tp ? tp.GetDecryptedPassword() : null;
            }
        }

        /// <summary>
        /// Handled the same way as ClientSecret.
        /// </summary>
        public virtual string ClientCertificate
        {
            get
            {
                return (Properties?[CLIENT_CERTIFICATE_PROPERTY_NAME]).GetValue() as string;
            }
            set
            {
                (Properties?[CLIENT_CERTIFICATE_PROPERTY_NAME]).SetValue(value);
            }
        }

        /// <summary>
        /// Null unless the CLIENT_CERTIFICATE property is an EncryptedTextProperty.
        /// </summary>
        public virtual string ClientCertificateDecrypted
        {
            get
            {
                return Properties?[CLIENT_CERTIFICATE_PROPERTY_NAME] is EncryptedTextProperty tp ? tp.GetDecryptedPassword() : null;
            }
        }

        public virtual string IdpUrl
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(IDP_URL_PROPERTYPNAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(IDP_URL_PROPERTYPNAME, value);
            }
        }

        public virtual string GrantType
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(GRANT_TYPE_PROPERTY_NAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(GRANT_TYPE_PROPERTY_NAME, value);
            }
        }

        public virtual string Scope
        {
            get
            {
                string value;
                if (TryGetPropertyValue<string>(SCOPE_PROPERTY_NAME, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                TrySetPropertyValue<string>(SCOPE_PROPERTY_NAME, value);
            }
        }

        /// <summary>
        /// True only for the meta class whose UID equals this class's METACLASS_UID; a null meta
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

        /// <summary>
        /// Looks the meta class up by UID through the environment's data factory; a null
        /// environment gives null.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            if (environment != null)
            {
                return environment.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
            }
            return null;
        }

        public OAuth2ServiceLogin() : base() { }
    }
}
