/*
 * Declares the session meta class, which has no parent. The constructor sets the identifier,
 * environment and strings, tags the class as the session system object, and declares four session
 * properties plus six shared main system properties. Both runtime type methods map the class to
 * CYVIVEXSession.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SessionMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("a35894a3-9a3f-48d7-9c6a-75fde675eef5");
		private const string NAME = "UBIKSESSION";
		private const string NAMESPACE = "System.Main.Session";
		private const string DESCRIPTION = "UBIK sessions";

		public SessionMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// Unlike the service log classes, this class is tagged with a SystemObjects value,
			// here UbikSession.
			SetSystemObject(SystemObjects.UbikSession);
			
			DefineMetaProperties(new List<Guid>
			{ SessionMetaProperties.PROPERTY_UID_LOGIN,
			  SessionMetaProperties.PROPERTY_UID_LOGINTS,
			  SessionMetaProperties.PROPERTY_UID_LOGOUTTS,
			  SessionMetaProperties.PROPERTY_UID_SATELLITE,
			  MainSystemMetaProperties.PROPERTY_UID_CTS,
			  MainSystemMetaProperties.PROPERTY_UID_UTS,
			  MainSystemMetaProperties.PROPERTY_UID_VERSION,
			  MainSystemMetaProperties.PROPERTY_UID_DELSTATUS,
			  MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
			  MainSystemMetaProperties.PROPERTY_UID_TENANT
			});
		}
		#endregion

		#region Overrides
		public override MetaClass Inheritance
		{
			// Returns null, so this class has no parent. The other classes in this document either
			// hold a parent passed in or look one up in the environment.
			get	{ return null;}
			set { throw new NotImplementedException();}
		}
		public override MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.Session;}
			set { }
		}
		/// <summary>
		/// This method and GetSystemRuntimeType return the same type, so instances resolve to
		/// CYVIVEXSession either way.
		/// </summary>
		public override Type GetRuntimeType()
		{
			return typeof(CYVIVEXSession);
		}
		public override Type GetSystemRuntimeType()
		{
			return typeof(CYVIVEXSession);
		}
		#endregion
	}
}
