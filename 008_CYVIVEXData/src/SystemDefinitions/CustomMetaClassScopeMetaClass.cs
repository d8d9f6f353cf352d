/*
 * Defines a custom meta class scope meta class whose parent is looked up in the environment as the
 * MetaClassScope system meta class.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMetaClassScopeMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("babbb8de-3e7c-4c38-b28a-a184100f8549");
		#endregion
		private	const string NAME = "METACLASSSCOPE";
		private	const string NAMESPACE = "Custom.ACM.Scopes";
		private	const string DESCRIPTION = "Custom MetaClass scope objects";

		public CustomMetaClassScopeMetaClass(CYVIVEXEnvironment environment)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			// Resolved through the environment this instance holds, on each read, rather than
			// through a stored field.
			get { return this.Environment.GetSystemMetaClass(SystemObjects.MetaClassScope); }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Always Custom, and assigned values are dropped.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
