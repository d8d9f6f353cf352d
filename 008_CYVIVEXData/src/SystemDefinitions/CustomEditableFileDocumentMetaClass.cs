using System;
using System.Collections.Generic;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;


namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom editable file document is a file document customized which has the
  /// classification marker EditableDocument. This classification marker enables
  /// the real time collaboration editing within CYVIVEX.
  /// </summary>
  public class CustomEditableFileDocumentMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("75AC0F25-CEFB-4D8D-9DBF-49BE1DF3EF26");

    /// <summary>
    /// The file document's name
    /// </summary>
    private const string NAME = "FILEDOCUMENT_EDITABLE";

    /// <summary>
    /// The file document's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Document";

    /// <summary>
    /// The file document's description.
    /// </summary>
    private const string DESCRIPTION = "Custom editable file documents";

    /// <summary>
    /// The file document's parent.
    /// </summary>
    private FileDocumentMetaClass _parent;

    #endregion

    #region Constructors

    /// <summary>
    /// Adds the edit-file-allowed property and the EditableDocument classification on top of the
    /// file document parent.
    /// </summary>
    public CustomEditableFileDocumentMetaClass(CYVIVEXEnvironment environment, FileDocumentMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(NAME, NAMESPACE, DESCRIPTION);
      _parent = parent;

      // The property UID comes from a virtual method that runs during construction, so an override
      // runs before the derived constructor body has set any fields.
      base.DefineMetaProperties(new List<Guid>() { this.GetEditFileAllowedPropertyUid() });
      // The EditableDocument classification marker is what enables collaborative editing; without
      // it the class is a plain file document.
      this.DefineClassifications(new List<Guid>() { EditableDocumentClassification.GUID });
    }

    #endregion

    #region Methods

    /// <summary>
    /// Return the MetaProperty UID, that determined if the file of this prototype
    /// can be edited.
    /// </summary>
    protected virtual Guid GetEditFileAllowedPropertyUid()
    {
      // Override to use a different property to control whether the file can be edited.
      return DocumentMetaProperties.PROPERTY_UID_EDIT_FILE_ALLOWED;
    }
    #endregion

    #region PROPERTY

    public override MetaClassTypes ClassType
    {
      get
      {
        // Writes are ignored so the class type stays instance completion.
        return MetaClassTypes.CLASSTYPE_META_INSTANCE_COMPLETION;
      }
      set
      {
        //do nothing
      }
    }

    public override MetaClass Inheritance
    {
      get
      {
        return _parent;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }
    #endregion
  }//end class CustomEditableFileDocumentMetaClass
}
