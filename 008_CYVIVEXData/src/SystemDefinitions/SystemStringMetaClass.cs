/*
 * Declares the meta class for system strings, with a key property and a value property. It is not
 * tagged as a system object. Its parent is the class the environment returns for UBIKROOT, it
 * reports the base meta class type, and it maps both runtime types to SystemString.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SystemStringMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("e150afaa-1200-44ba-8169-8f299ba96364");
		private const string NAME = "SYSTEMPROPERTIES";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "System strings";

		public SystemStringMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);

			// PROPERTY_UID_KEY is also declared by SystemObjectMappingMetaClass. Only the string
			// value property is unique to this class.
			DefineMetaProperties(new List<Guid>
			{MainSystemMetaProperties.PROPERTY_UID_KEY,
				MainSystemMetaProperties.PROPERTY_UID_SYSSTRING_VALUE
			});

		}

	
		#endregion

		#region Overrides

		// Inherites from UBIKRootMetaClass
		public override MetaClass Inheritance
		{
			get { return Environment.GetSystemMetaClass(SystemObjects.UBIKROOT); }
			set { throw new NotImplementedException();}
		}

		public override  MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.BaseMetaClass;}
			set { }
		}
        public override Type GetSystemRuntimeType()
        {
            return typeof(SystemString);
        }

        public override Type GetRuntimeType()
        {
            return typeof(SystemString);
        }
        #endregion
    }
}
