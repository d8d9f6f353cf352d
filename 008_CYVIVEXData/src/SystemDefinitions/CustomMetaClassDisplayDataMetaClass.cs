/*
 * Defines a custom meta class for meta class display data. It inherits from the
 * MetaClassDisplayDataMetaClass given to the constructor and names no properties of its own.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomMetaClassDisplayDataMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("54588D33-31BC-4440-AD36-6A3200ACE88D");
		#endregion
		private	const string NAME = "DISPLAYDATACUSTOMCLASS";
		private	const string NAMESPACE = "Custom.Display";
		private	const string DESCRIPTION = "Custom display data for meta classes";
		private MetaClassDisplayDataMetaClass _parent;	

		public CustomMetaClassDisplayDataMetaClass(CYVIVEXEnvironment environment, MetaClassDisplayDataMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			// Stored after the identity and strings are set. Inheritance returns this reference as
			// is.
			this._parent = parent;
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			// Assignment always throws NotSupportedException, so the parent is fixed at
			// construction.
			set { throw new System.NotSupportedException (); }
		}
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
