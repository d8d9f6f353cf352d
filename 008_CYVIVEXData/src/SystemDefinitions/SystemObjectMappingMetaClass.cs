/*
 * Declares the meta class for system object assignments, with key, identifier and meta identifier
 * properties. It is not tagged as a system object. Its parent is whatever the environment returns
 * for UBIKROOT. It reports the base meta class type and maps both runtime types to
 * SystemObjectMapping.
 */
using System;
using System.Collections.Generic;

using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class SystemObjectMappingMetaClass : SystemDesignMetaClass
	{
		#region Constructor, Destructor
		public static Guid UID = Guid.Parse("1a6d7cd5-2d8f-4317-b78f-2ec3b7952907");
		private const string NAME = "SYSTEMOBJECTS";
		private const string NAMESPACE = "System.Main.Base";
		private const string DESCRIPTION = "System object assignments";

		public SystemObjectMappingMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);

			DefineMetaProperties(new List<Guid>
			{MainSystemMetaProperties.PROPERTY_UID_KEY,
				MainSystemMetaProperties.PROPERTY_UID_IDENTIFIER,
				MainSystemMetaProperties.PROPERTY_UID_META_IDENTIFIER
			});
		}

	
		#endregion

		#region Overrides

		// Inherites from UBIKRootMetaClass
		public override MetaClass Inheritance
		{
			// Looked up on each read. In this document, SystemRootMetaClass is the class that tags
			// itself with SystemObjects.UBIKROOT.
			get { return Environment.GetSystemMetaClass(SystemObjects.UBIKROOT); }
			set { throw new NotImplementedException();}
		}

		public override  MetaClassTypes ClassType
		{
			get	{   return MetaClassTypes.BaseMetaClass;}
			set { }
		}
        /// <summary>
        /// This method and GetRuntimeType return the same type, so the system and normal runtime
        /// types of this class are identical.
        /// </summary>
        public override Type GetSystemRuntimeType()
        {
            return typeof(SystemObjectMapping);
        }

        public override Type GetRuntimeType()
        {
            return typeof(SystemObjectMapping);
        }
        #endregion
    }
}
