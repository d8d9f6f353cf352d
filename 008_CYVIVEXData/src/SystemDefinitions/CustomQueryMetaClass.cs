/*
 * Defines a custom query meta class that declares no own meta properties and inherits from the
 * QueryMetaClass passed to the constructor.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomQueryMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("CF019D15-5718-4C97-B76A-D49AAEE64CC3");
		#endregion
		private	const string NAME = "QUERY";
		private	const string NAMESPACE = "Custom.Query";
		private	const string DESCRIPTION = "Custom query objects";
		/// <summary>
		/// Returned unchanged by Inheritance, so a null parent passed in yields a null Inheritance.
		/// </summary>
		private QueryMetaClass _parent;	

		public CustomQueryMetaClass(CYVIVEXEnvironment environment, QueryMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			// Any assignment throws NotSupportedException.
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Getter is fixed at Custom, and the setter drops the value.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
