/*
 * Defines a custom reference view item meta class that names no meta properties and takes the
 * environment's ReferenceViewItem system meta class as its parent.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomReferenceViewItemMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("356907ea-17b1-4c91-9ca0-eac781adb19a");
		#endregion
		private	const string NAME = "REFERENCEVIEWITEM";
		private	const string NAMESPACE = "Custom.View.Items";
		private	const string DESCRIPTION = "Reference-based view items";

		public CustomReferenceViewItemMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			// Empty list, so no properties are declared here.
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			// Asked of the environment on every read rather than stored.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.ReferenceViewItem); }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Fixed at Custom, and the setter discards values.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }
	}
}
