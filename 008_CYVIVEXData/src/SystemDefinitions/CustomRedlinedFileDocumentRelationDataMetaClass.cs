/*
 * Defines a custom relation data meta class for redlined file documents. It names no meta
 * properties and inherits from the CustomRelationDataMetaClass given to the constructor.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRedlinedFileDocumentRelationDataMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("0C00AFEB-00B6-483B-8A1A-5838013056F6");
		#endregion
		private	const string NAME = "REL_FILEDOCUMENT_REDLINE";
		private	const string NAMESPACE = "Custom.Relation.Data";
		private	const string DESCRIPTION = "Custom redlined file document relation data objects";
		/// <summary>
		/// Its type is the custom relation data class, not a system one. Inheritance returns it
		/// unchanged.
		/// </summary>
		private CustomRelationDataMetaClass _parent;	

		public CustomRedlinedFileDocumentRelationDataMetaClass(CYVIVEXEnvironment environment, CustomRelationDataMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			// Empty list, so this class declares no properties itself.
			DefineMetaProperties(metaProperties);
		}		
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			// Assigning a parent throws NotSupportedException.
			set { throw new System.NotSupportedException (); }
		}
		
		/// <summary>
		/// Reports Custom whatever is assigned.
		/// </summary>
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }

	}
}
