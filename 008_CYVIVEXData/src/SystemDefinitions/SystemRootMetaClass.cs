/*
 * Declares the root system meta class and tags it with SystemObjects.UBIKROOT. That is the key the
 * system object, mapping and string meta classes in this document use to look up their parent. The
 * constructor declares seven shared system properties and gives six of them values. The class
 * overrides nothing, so Inheritance, ClassType and the runtime types come from
 * SystemDesignMetaClass.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SystemRootMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("25358e74-d8c0-454d-a15b-8acfb8abf970");
		private const string NAME = "SYSROOT";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "Root system objects";

		public SystemRootMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME,NAMESPACE,DESCRIPTION);
			SetSystemObject(SystemObjects.UBIKROOT);

			DefineMetaProperties(new List<Guid>
			{MainSystemMetaProperties.PROPERTY_UID_CTS,
				MainSystemMetaProperties.PROPERTY_UID_UTS,
				MainSystemMetaProperties.PROPERTY_UID_VERSION,
				MainSystemMetaProperties.PROPERTY_UID_DELSTATUS,
				MainSystemMetaProperties.PROPERTY_UID_CREATESESSION,
				MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION,
				MainSystemMetaProperties.PROPERTY_UID_TENANT
			});

			// Values run 1000 to 1005 in steps of one: create session, update session, CTS, UTS,
			// version, then deletion status. The tenant property, although declared above,
			// receives no call.
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CREATESESSION, SystemStrings.CLASSNAME_INTEGER, 1000, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UPDATESESSION, SystemStrings.CLASSNAME_INTEGER, 1001, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_CTS, SystemStrings.CLASSNAME_INTEGER, 1002, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_UTS, SystemStrings.CLASSNAME_INTEGER, 1003, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_VERSION, SystemStrings.CLASSNAME_INTEGER, 1004, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DELSTATUS, SystemStrings.CLASSNAME_INTEGER, 1005, -1);
		}
		#endregion
	}
}
