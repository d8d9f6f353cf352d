/*
 * Declares the system object meta class. It is tagged with SystemObjects.Class, declares name,
 * namespace and description properties, and takes its parent from the environment under UBIKROOT.
 * It does not override ClassType or the runtime type methods, so those come from
 * SystemDesignMetaClass.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SystemObjectMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("b2fb4791-ae8d-4420-b982-791c25ed8bb1");
		private const string NAME = "SYSTEMOBJECT";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "System objects";

		public SystemObjectMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			SetSystemObject(SystemObjects.Class);

			DefineMetaProperties(new List<Guid>
			{MainSystemMetaProperties.PROPERTY_UID_NAME,
				MainSystemMetaProperties.PROPERTY_UID_NAMESPACE,
				MainSystemMetaProperties.PROPERTY_UID_DESCR
			});

			// The three calls pass -100, -90 and -80, so in ascending order of that number name
			// comes first, then description, then namespace. That order differs from the order in
			// the declaration list above.
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_NAME, SystemStrings.CLASSNAME_INTEGER, -100, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_DESCR, SystemStrings.CLASSNAME_INTEGER, -90, -1);
			SetRelationPropertyValue(MainSystemMetaProperties.PROPERTY_UID_NAMESPACE, SystemStrings.CLASSNAME_INTEGER, -80, -1);
		}
	
		#endregion

		#region Overrides

		public override MetaClass Inheritance
		{
			get { return Environment.GetSystemMetaClass(SystemObjects.UBIKROOT); }
			set { throw new NotImplementedException();}
		}
		#endregion
	}
}
