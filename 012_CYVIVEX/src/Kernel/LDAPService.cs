/*
 * Directory-service connection settings held as a content object. Principal, provider URL and
 * search base are plain string properties that read as empty when unset. The credentials getter
 * instead unwraps an encrypted text property. The metaclass is recognised by a fixed UID.
 */
using System;

namespace CYVIVEX.Kernel
{
	public class LDAPService : CYVIVEX.Content.ContentClass
	{
		public static Guid METACLASS_UID = Guid.Parse("32382ef6-1930-4931-968f-89918f77db4d");
		private const string PRINCIPAL_KEY = "PRINCIPAL";
		private const string CREDENTIALS_KEY = "CREDENTIALS";
		private const string BASE_PROVIDER_URL = "BASEPROVIDERURL";
		private const string SEARCH_BASE = "SEARCHBASE";

		public LDAPService() : base()
		{
		}

		public string PRINCIPAL
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(PRINCIPAL_KEY, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(PRINCIPAL_KEY, value);
			}
		}

		public string CREDENTIALS
		{
			// Returns an empty string when the property is missing, is not encrypted text, or
			// decrypts to null.
			get
			{
				// Stored encrypted and masked in ordinary reads; the directory bind needs the plain text.
				return Properties?[CREDENTIALS_KEY] is CYVIVEX.Content.EncryptedTextProperty tp ? tp.GetDecryptedPassword() ?? "" : "";
			}
			set
			{
				// The setter goes through the same generic property setter as the plain fields,
				// unlike the getter, which reads the property object directly.
				TrySetPropertyValue(CREDENTIALS_KEY, value);
			}
		}

		internal static bool IsSystemMetaClass(MetaClass metaClass)
		{
			if (metaClass != null)
			{
				// Only this exact UID matches; metaclasses derived from it are not recognised
				// here.
				return metaClass.UID.Equals(METACLASS_UID);
			}
			return false;
		}

		public virtual string BASEPROVIDERURL
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(BASE_PROVIDER_URL, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(BASE_PROVIDER_URL, value);
			}
		}

		public virtual string SEARCHBASE
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(SEARCH_BASE, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(SEARCH_BASE, value);
			}
		}
	}
}
