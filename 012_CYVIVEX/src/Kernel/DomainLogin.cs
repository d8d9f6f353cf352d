/*
 * Login that keeps Name, DOMAINNAME and LOGINNAME consistent, with LOGINNAME shaped as
 * domain\name. Setting Name or DOMAINNAME rebuilds LOGINNAME while m_updateLoginName is on.
 * Setting LOGINNAME splits a two-part value back into domain and name. It then decides whether
 * automatic rebuilding stays on by comparing LOGINNAME with the form Name and DOMAINNAME would
 * produce. When USE_DOMAIN_CREDENTIALS is set, validation goes to a principal-based validator.
 */
using System;
using CYVIVEX.Injection;

namespace CYVIVEX.Kernel
{
	public class DomainLogin : Login, CYVIVEX.Injection.IDomainLogin, CYVIVEX.Injection.ILogin
	{
		/// <summary>
		/// Turned off while LOGINNAME differs from the assembled Name and DOMAINNAME, so that a
		/// hand-set LOGINNAME is not overwritten.
		/// </summary>
		private bool m_updateLoginName = true;
		public const string DOMAIN_SEPERATOR = "\\";

		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			return environment?.GetSystemMetaClass(SystemObjects.UBIKLOGIN);
		}

		public virtual bool USE_DOMAIN_CREDENTIALS
		{
			get
			{
				bool ret;
				if (TryGetPropertyValue(SystemStrings.USE_DOMAIN_CREDENTIALS, out ret))
				{
					return ret;
				}
				return false;
			}
			set
			{
				TrySetPropertyValue(SystemStrings.USE_DOMAIN_CREDENTIALS, value);
			}
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
				UpdateLoginName();
			}
		}

		public override string LOGINNAME
		{
			get
			{
				return base.LOGINNAME;
			}
			set
			{
				base.LOGINNAME = value;
				UpdateLoginAndDomainName();
			}
		}


		public virtual string DOMAINNAME
		{
			get
			{
				string ret;
				if (TryGetPropertyValue(SystemStrings.DOMAINNAME, out ret))
				{
					return ret;
				}
				return "";
			}
			set
			{
				TrySetPropertyValue(SystemStrings.DOMAINNAME, value);
				UpdateLoginName();
			}
		}

		public string DomainName
		{
			get { return DOMAINNAME; }
		}

		private void UpdateLoginName()
		{
			if (m_updateLoginName && RuleItem.EvalDoesNotIncludeMoreThan(Name, DOMAIN_SEPERATOR, 0))
			{
				if (!string.IsNullOrEmpty(DOMAINNAME) && !string.IsNullOrEmpty(Name))
				{
					if (RuleItem.EvalDoesNotIncludeMoreThan(DOMAINNAME, DOMAIN_SEPERATOR, 0))
					{
						LOGINNAME = AssembleLoginName(Name, DOMAINNAME);
					}
				}
				else
				{
					LOGINNAME = Name;
				}
			}
		}


		private void UpdateLoginAndDomainName()
		{
			if (!string.IsNullOrEmpty(LOGINNAME) && RuleItem.EvalDoesNotIncludeMoreThan(LOGINNAME, DOMAIN_SEPERATOR, 1) && DeAssembleLoginNames(LOGINNAME, out string name, out string domain))
			{
				// Clearing the flag first stops the DOMAINNAME and Name setters below from
				// rebuilding LOGINNAME, which would re-enter this method.
				m_updateLoginName = false;
				DOMAINNAME = domain;
				Name = name;
			}
			CheckForAutoUpdateOfLoginName();
		}


		public static string AssembleLoginName(string name, string domain)
		{
			if (string.IsNullOrEmpty(name))
			{
				// Both parts are required; a null or empty value throws instead of producing a
				// stray separator.
				throw new ArgumentNullException("Name must not be empty !");
			}
			if (string.IsNullOrEmpty(domain))
			{
				throw new ArgumentNullException("Domain must not be empty !");
			}

			return domain + DOMAIN_SEPERATOR + name;
		}

		public static bool DeAssembleLoginNames(string loginName, out string name, out string domain)
		{
			name = null;
			domain = null;
			if (!string.IsNullOrEmpty(loginName))
			{
				// Split keeps empty parts, so "CORP\" yields domain "CORP" with an empty name,
				// while "A\B\C" gives three parts and is rejected.
				string[] parts = loginName.Split(new string[] { DOMAIN_SEPERATOR }, StringSplitOptions.None);
				if (parts.Length == 2)
				{
					domain = parts[0];
					name = parts[1];
					return true;
				}
			}
			return false;
		}

		protected override LoginValidator GetLoginValidatorInstance()
		{
			if (USE_DOMAIN_CREDENTIALS)
			{
				return new PrincipalLoginValidator(this);
			}
			return base.GetLoginValidatorInstance();
		}

		protected override void InternalOnInitializeCompleted()
		{
			base.InternalOnInitializeCompleted();
			// The flag is recomputed from the loaded values, so a stored LOGINNAME that differs
			// from Name and DOMAINNAME stays untouched.
			CheckForAutoUpdateOfLoginName();
		}

		private void CheckForAutoUpdateOfLoginName()
		{

			if (string.IsNullOrEmpty(LOGINNAME))
			{
				m_updateLoginName = true;
				return;
			}

			string testName = Name;

			if (!string.IsNullOrEmpty(DOMAINNAME))
			{
				testName = DOMAINNAME + DOMAIN_SEPERATOR + Name;
			}

			// For example, Name "user1" with no domain and LOGINNAME "other" turns rebuilding off;
			// LOGINNAME "user1" keeps it on.
			m_updateLoginName = LOGINNAME.Equals(testName);
		}

	}

}
