using System;
using CYVIVEX.Content;

namespace CYVIVEX.Kernel.ExclusiveAccess
{
	/// <summary>
	/// Advanced query for checkout informations.
	/// </summary>
    public class ExclusiveAccessQuery : Query
    {
		public static Guid METACLASS_UID = new Guid("DD778765-43F9-41D1-82FA-A83ECABEF8D0");
		/// <summary>
		/// Both this identifier and METACLASS_UID are accepted by IsSystemMetaClass.
		/// </summary>
		public static Guid CUSTOM_METACLASS_UID = new Guid("D6D3C23B-67FE-40BA-94FA-C95C22955E9C");

		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment) { return environment?.CYVIVEXDataFactory().MetaClass(METACLASS_UID); }

		internal static bool IsSystemMetaClass(MetaClass metaClass)
		{
			if (metaClass != null)
				return metaClass.UID.Equals(METACLASS_UID) || metaClass.UID.Equals(CUSTOM_METACLASS_UID);
			return false;
		}

		/// <summary>
		/// Creates a temporary instance for the engine
		/// </summary>
		/// <remarks>If the last parameter is set to true a shortcut to the property is NOT available.
		/// You must use TryGetProperty to change the Login intention state!</remarks>
		/// <param name="environment">Environment</param>
		/// <param name="filterClass">Filter class, set to null to do not filter for meta class</param>
		/// <param name="loginRestrictiv">If set to true the query is restricted to the current login</param>
		/// <returns>Query if instantiable else null</returns>
		public static ExclusiveAccessQuery CreateTemporaryInstance(CYVIVEXEnvironment environment, MetaClass filterClass, bool loginRestrictiv)
		{
			MetaClass metaClass = SystemMetaClass(environment);
			if (metaClass != null)
			{
				BaseClass retVal = metaClass.CreateTemporaryInstance();
				if (retVal is ExclusiveAccessQuery)
				{
					if (filterClass != null)
						((ExclusiveAccessQuery)retVal).FilterClass = filterClass;
					// The restriction is set only on the instance field, which is not serialized,
					// so it is lost when the query is stored and loaded again.
					if (loginRestrictiv)
						((ExclusiveAccessQuery)retVal).SetLoginRestrictive(loginRestrictiv);
					return (ExclusiveAccessQuery)retVal;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates a temporary instance for the engine
		/// </summary>
		/// <param name="environment">Environment</param>
		/// <param name="filterClass">Filter class, set to null to do not filter for meta class</param>
		/// <returns>Query if instantiable else null</returns>
		public static ExclusiveAccessQuery CreateTemporaryInstance(CYVIVEXEnvironment environment, MetaClass filterClass)
		{
			return CreateTemporaryInstance(environment, filterClass, false);
		}

		bool m_loginRestrictive;
		/// <summary>
		/// True, if the login is filtered (restricted to current login), false
		/// if all items matching the query are returned.!
		/// 
		/// This property is not serialized.
		/// </summary>
		public void SetLoginRestrictive(bool value)
		{
			m_loginRestrictive = value;
		}

		/// <summary>
		/// True, if the login is filtered (restricted to current login), false
		/// if all items matching the query are returned.!
		/// </summary>
		public virtual bool LoginRestrictive
		{
            get
            {
                // Either the instance field or the stored property turns on the restriction.
                if (m_loginRestrictive)
                    return true;
                BaseProperty property;
                return TryGetProperty("LOGIN_RESTRICTIVE", typeof(bool), out property) && ((Property<bool>)property).Value;
			}
			set
			{
				BaseProperty property;
				if (TryGetProperty("LOGIN_RESTRICTIVE", typeof(bool), out property))
					((Property<bool>)property).Value = value;
			}
		}

		Login m_login;

		public bool FilterForLogin(out Login login)
		{
			login = null;
			// A restricted query whose session has no login returns false, so no login filter is
			// applied.
			if (LoginRestrictive || m_loginRestrictive)
				if (m_login != null)
					login = m_login;
			return login != null;
		}


		public override CYVIVEXClassList<BaseClass> Evaluate(IExtendedViewInformation viewInformation)
		{
			// The login is captured on each evaluation, so FilterForLogin only has a login after
			// Evaluate has run.
			m_login = viewInformation?.Session?.Login;
			return base.Evaluate(viewInformation);
		}
		protected override Query DeliverNewWorkingInstance()
		{
			ExclusiveAccessQuery retVal = CreateTemporaryInstance(Environment, FilterClass);
			// Carries over the effective restriction, including the unserialized flag, to the
			// working copy.
			retVal.SetLoginRestrictive(LoginRestrictive);
			return retVal;
		}

		public virtual MetaClass ExclusiveAccessItemMetaClass
		{ 
			get { return ExclusiveAccessItem.SystemMetaClass(Environment); }
		}
    }
}
