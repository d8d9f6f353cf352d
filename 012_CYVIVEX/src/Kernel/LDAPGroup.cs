/*
 * Directory-group content object tied to a fixed metaclass UID. Its group identifier and base DN
 * are string properties that read as empty when unset. Its LDAPService is stored as a linked
 * object. IsSystemMetaClass and SystemMetaClass recognise or look up that metaclass.
 */
using System;

namespace CYVIVEX.Kernel
{
	public class LDAPGroup : CYVIVEX.Content.ContentClass
	{
		public static Guid METACLASS_UID = Guid.Parse("89a53073-abc5-4c39-885d-d8562933fc8e");
		private const string GID_KEY = "GROUPIDENTIFIER";
		private const string BASE_KEY = "BASEDN";
		private const string SERVICE_KEY = "LDAPSERVICE";

		public LDAPGroup() : base()
		{
		}

		public LDAPService LDAPService
		{
			get
			{
				// An explicit cast: a linked object of another type throws InvalidCastException,
				// while null passes through as null.
				return (LDAPService)GetLinkedObject(SERVICE_KEY);
			}
			set
			{
				SetLinkedObject(SERVICE_KEY, value);
			}
		}

		internal static bool IsSystemMetaClass(MetaClass metaClass)
		{
			if (metaClass != null)
			{
				return metaClass.UID.Equals(METACLASS_UID);
			}
			return false;
		}

		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			// Null when no environment is given; otherwise whatever the data factory returns for
			// the fixed UID.
			return environment?.CYVIVEXDataFactory().MetaClass(METACLASS_UID);
		}

		public virtual string GROUPIDENTIFIER
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(GID_KEY, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(GID_KEY, value);
			}
		}

		public virtual string BASEDN
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(BASE_KEY, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(BASE_KEY, value);
			}
		}
	}
}
