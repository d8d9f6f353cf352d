/*
 * Login for directory accounts. Search base, DN and identifier are string properties that read as
 * empty when unset, and the group is a linked LDAPGroup. The class recognises its own metaclass by
 * UID. It supplies an LDAP-specific validator, so these logins are checked by that validator
 * rather than the base one.
 */
using System;

namespace CYVIVEX.Kernel
{
	public class LDAPLogin : Login
	{
		public static Guid METACLASS_UID = Guid.Parse("3341250e-d899-49ba-aa67-85a712668c2f");
		private const string SEARCHBASE_KEY = "SEARCHBASE";
		private const string DN_KEY = "DN";

		private const string IDENTIFIER_KEY = "IDENTIFIER";
		private const string GROUP_KEY = "LDAPGROUP";

		public LDAPLogin() : base()
		{
		}

		public virtual string SEARCHBASE
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(SEARCHBASE_KEY, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(SEARCHBASE_KEY, value);
			}
		}

		public virtual string DN
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(DN_KEY, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(DN_KEY, value);
			}
		}

		public virtual string IDENTIFIER
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(IDENTIFIER_KEY, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(IDENTIFIER_KEY, value);
			}
		}

		public virtual LDAPGroup LDAPGroup
		{
			get
			{
				// A linked object that is not an LDAPGroup makes this cast throw; an unset link
				// gives null.
				return (LDAPGroup)GetLinkedObject(GROUP_KEY);
			}
			set
			{
				SetLinkedObject(GROUP_KEY, value);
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

		protected override CYVIVEX.Injection.LoginValidator GetLoginValidatorInstance()
		{
			// Unlike DomainLogin, there is no property switch here: every instance uses the LDAP
			// validator.
			return new Classes.DataObjects.Consumer.LoginValidator.LDAPLoginValidator(this);
		}
	}
}
