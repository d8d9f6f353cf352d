/*
 * Defines a custom query view item meta class that names no meta properties and takes the
 * environment's QueryViewItem system meta class as its parent.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomQueryViewItemMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("22fc5327-6cfd-4763-a979-7715478f2b72");
		#endregion
		private	const string NAME = "QUERYVIEWITEM";
		private	const string NAMESPACE = "Custom.View.Items";
		private	const string DESCRIPTION = "Custom query view items";

		public CustomQueryViewItemMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			// An empty list, so this class adds no properties of its own.
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			// Fetched from the environment on every read, so no parent field is kept.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.QueryViewItem); }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Always Custom, and assignments are ignored.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
