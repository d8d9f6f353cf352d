/*
 * Defines the system meta class that describes custom meta classes. It binds itself to the
 * CUSTOMMETACLASS system object and reports MetaClass as the runtime type for its instances.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMetaClassMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("74c80ad0-b330-42fc-a9d3-6ccaeb4e890d");
		#endregion
		private	const string NAME = "CUSTOMMETACLASS";
		private	const string NAMESPACE = "System.Main.Base";
		private	const string DESCRIPTION = "Custom MetaClasses";

		public CustomMetaClassMetaClass(CYVIVEXEnvironment environment)
		{

			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// Ties this definition to the CUSTOMMETACLASS system object. The plain custom classes
			// in this folder only set their UID and strings.
			SetSystemObject (SystemObjects.CUSTOMMETACLASS);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this.Environment.GetSystemMetaClass(SystemObjects.UBIKOBJECT); }
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return (MetaClassTypes.SystemStandardRoot | MetaClassTypes.System); } set { } }

		/// <summary>
		/// Both runtime type methods return MetaClass, so they always agree.
		/// </summary>
		public override Type GetRuntimeType () {
			return typeof(MetaClass);
		}

		public override Type GetSystemRuntimeType ()
		{
			return typeof(MetaClass);
		}
	}
}
