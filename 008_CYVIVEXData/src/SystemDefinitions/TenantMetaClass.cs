/*
 * Declares the tenant meta class. It is tagged as the Tenant system object and declares one tenant
 * key property. Its parent is the class the environment returns for SystemObjects.Class. Both
 * runtime type methods map it to Tenant.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class TenantMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("ad6a66ec-9339-4735-ad56-bda86460f98c");
		private const string NAME = "TENANT";
		private const string NAMESPACE = "System.Main.UBIKSession";
		private const string DESCRIPTION = "Tenant objects";

		public TenantMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// The tag Tenant is distinct from the tenant property that the session and root meta
			// classes declare.
			SetSystemObject(SystemObjects.Tenant);
			
			DefineMetaProperties(new List<Guid>
			{ MainSystemMetaProperties.PROPERTY_UID_TENANT_KEY,
			});
		}
		#endregion

		#region Overrides
		public override MetaClass Inheritance
		{
			// In this document, SystemObjectMetaClass is the class that tags itself with
			// SystemObjects.Class, and UI action configuration and unit items use the same lookup.
			get { return Environment.GetSystemMetaClass(SystemObjects.Class); }
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.Tenant;}
			set { }
		}
		public override Type GetRuntimeType()
		{
			return typeof(Tenant);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(Tenant);
		}
		#endregion
	}
}
