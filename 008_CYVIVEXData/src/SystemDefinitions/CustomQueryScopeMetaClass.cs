/*
 * Defines a custom query scope meta class that names no meta properties and takes the
 * environment's QueryScope system meta class as its parent.
 */
using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomQueryScopeMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("f8b7db29-d1ef-43a5-914f-8a51f6065de5");
		#endregion
		private	const string NAME = "QUERYSCOPE";
		private	const string NAMESPACE = "Custom.ACM.Scopes";
		private	const string DESCRIPTION = "Custom query scope objects";

		public CustomQueryScopeMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			// The empty list means no properties are declared by this class itself.
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			// Looked up through the environment on each read, not stored.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.QueryScope); }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Reports Custom whatever is assigned.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
