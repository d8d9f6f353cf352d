/*
 * Defines a custom meta class for redlined file documents. It inherits from the
 * FileDocumentMetaClass passed in and is tagged with the redlined file classification.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Data.SystemDefinitions
{
	public class CustomRedlinedFileDocumentMetaClass : SystemDesignMetaClass
	{
		#region statics
		public  static System.Guid UID = System.Guid.Parse("C408EFD7-E05E-462B-AB8F-4616CA891710");
		#endregion

		private	const string NAME = "FILEDOCUMENT_REDLINE";
		private	const string NAMESPACE = "Custom.Document";
		private	const string DESCRIPTION = "Custom redline file documents";

		/// <summary>
		/// Set in the constructor and returned by Inheritance unchanged, so a null parent gives a
		/// null Inheritance.
		/// </summary>
		private FileDocumentMetaClass _parent;	

		public CustomRedlinedFileDocumentMetaClass(CYVIVEXEnvironment environment, FileDocumentMetaClass parent)
		{
			InitUidAndEnvironment(UID, environment);
			InitStrings(NAME, NAMESPACE, DESCRIPTION);
			this._parent = parent;
			CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
			// An empty list, so only the classification below is added beyond what the parent
			// carries.
			DefineMetaProperties(metaProperties);
			// A one-item list holding RedlinedFileClassification.GUID, given after the meta
			// properties.
			DefineClassifications (new System.Collections.Generic.List<System.Guid>(){RedlinedFileClassification.GUID});
		}		
		
		public override MetaClassTypes ClassType 
		{ get { return MetaClassTypes.Custom; } set { } }
		
		public override MetaClass Inheritance {
			get { return this._parent; }
			// Any assignment throws, so the parent is fixed at construction.
			set { throw new System.NotSupportedException (); }
		}

	}
}
