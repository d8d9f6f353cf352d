/*
 * Defines a custom login meta class that sits under the LoginMetaClass passed to its constructor
 * and declares no meta properties of its own.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomLoginMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("7B84A8EB-576D-41E3-B8DD-DECCEF055EA3");
		#endregion
		private	const string NAME = "LOGIN";
		private	const string NAMESPACE = "Custom.Main.User";
		private	const string DESCRIPTION = "Custom login objects";
		private LoginMetaClass _parent;	

		public CustomLoginMetaClass(CYVIVEXEnvironment environment, LoginMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			// The list stays empty, so DefineMetaProperties gets no property for this class to
			// add.
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// The getter always reports Custom, and the setter ignores the value.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
