/*
 * Defines a custom query item meta class that declares no own meta properties and inherits from
 * the QueryItemMetaClass given to the constructor.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomQueryItemMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("B90EF62F-237C-4856-99CA-EEC644382E17");
		#endregion
		private	const string NAME = "QUERYITEM";
		private	const string NAMESPACE = "Custom.Query";
		private	const string DESCRIPTION = "Custom query item objects";
		/// <summary>
		/// Set once in the constructor and returned by Inheritance, so a null parent leaves
		/// Inheritance null.
		/// </summary>
		private QueryItemMetaClass _parent;	

		public CustomQueryItemMetaClass(CYVIVEXEnvironment environment, QueryItemMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			// Throws on any assignment, so the parent stays as constructed.
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Always Custom, and the setter has no effect.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
