/*
 * Defines the custom meta query view item meta class. It is a Custom class whose parent is the
 * environment's MetaQueryViewItem system meta class, and it names no meta properties.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMetaQueryViewItemMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("0509b2f7-aafb-44e1-92de-84003a57f6f1");
		#endregion
		private	const string NAME = "CUSTOMMETAQUERYVIEWITEM";
		private	const string NAMESPACE = "Custom.View.Items";
		private	const string DESCRIPTION = "Custom meta query view items";

		public CustomMetaQueryViewItemMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			// No field holds the parent, so each read asks the environment again.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.MetaQueryViewItem); }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Reports Custom regardless of any assignment.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }
	}
}
