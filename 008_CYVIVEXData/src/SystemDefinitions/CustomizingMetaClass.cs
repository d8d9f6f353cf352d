/*
 * Defines the abstract system meta class for customizing objects. It binds itself to the
 * Customizing system object, declares eleven meta properties by id, takes the environment's Task
 * system meta class as its parent, and reports CustomizingClass as the runtime type.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomizingMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("9d403248-c266-49d6-8442-07442b95098f");
		#endregion
		private	const string NAME = "CUSTOMIZING";
		private	const string NAMESPACE = "System.Main.Base";
		private	const string DESCRIPTION = "Customizing objects";

		public CustomizingMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// Ties this definition to the Customizing system object, as CustomMetaClassMetaClass
			// does with CUSTOMMETACLASS.
			SetSystemObject (SystemObjects.Customizing);
			// Ten ids come from CustomizingMetaProperties: source code, kernel version, two
			// assembly files, comment, origin, released flag and three version parts. The last id,
			// the binaries property, comes from MainSystemMetaProperties.
			DefineMetaProperties(new List<System.Guid>() {	CustomizingMetaProperties.PROPERTY_UID_SOURCECODE,
															CustomizingMetaProperties.PROPERTY_UID_KERNEL_VERSION,
															CustomizingMetaProperties.PROPERTY_UID_ASSEMBLYFILE,
															CustomizingMetaProperties.PROPERTY_UID_ASSEMBLYUIFILE,
															CustomizingMetaProperties.PROPERTY_UID_COMMENT,
															CustomizingMetaProperties.PROPERTY_UID_ORIGIN,
															CustomizingMetaProperties.PROPERTY_UID_RELEASED,
															CustomizingMetaProperties.PROPERTY_UID_VERSIONMINOR,
															CustomizingMetaProperties.PROPERTY_UID_VERSIONMAJOR,
															CustomizingMetaProperties.PROPERTY_UID_VERSIONREVISION,
															MainSystemMetaProperties.PROPERTY_UID_BINARIES});
		}		
		
		public override MetaClass Inheritance {
			// The parent is the Task system meta class, looked up on each read.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.Task); }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return (MetaClassTypes.Abstract | MetaClassTypes.System); } set { } }

		public override Type GetRuntimeType ()
		{
			return typeof(CustomizingClass);
		}
		
		public override Type GetSystemRuntimeType ()
		{
			// Matches GetRuntimeType, so both report CustomizingClass.
			return typeof(CustomizingClass);
		}
	}
}
