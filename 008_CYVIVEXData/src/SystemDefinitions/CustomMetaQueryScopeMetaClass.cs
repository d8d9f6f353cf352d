/*
 * Defines a custom meta query scope meta class that names no meta properties and takes the
 * environment's MetaQueryScope system meta class as its parent.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMetaQueryScopeMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("4f55ed1a-a288-4687-a80d-6bafc8f0d22e");
		#endregion
		private	const string NAME = "METAQUERYSCOPE";
		private	const string NAMESPACE = "Custom.ACM.Scopes";
		private	const string DESCRIPTION = "Custom meta query scope objects";

		public CustomMetaQueryScopeMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// An empty list, so this class declares no properties of its own.
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this.Environment.GetSystemMetaClass(SystemObjects.MetaQueryScope); }
			// Assigning a parent is refused with NotSupportedException.
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
