using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom file document is a customization of the file document meta class.
  /// </summary>
  public class CustomFileDocumentMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("952274e9-5e9e-4ffa-81ff-4384ccd5f490");

    /// <summary>
    /// The file document's name
    /// </summary>
    private const string NAME = "FILEDOCUMENT";

    /// <summary>
    /// The file document's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Document";

    /// <summary>
    /// The file document's description.
    /// </summary>
    private const string DESCRIPTION = "Custom file documents";

    /// <summary>
    /// The file document's parent.
    /// </summary>
    private FileDocumentMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The file document parent is supplied by the caller and returned unchanged by Inheritance.
    /// </summary>
    public CustomFileDocumentMetaClass(CYVIVEXEnvironment environment, FileDocumentMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomFileDocumentMetaClass.NAME, CustomFileDocumentMetaClass.NAMESPACE, CustomFileDocumentMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all properties come from the file document parent.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
      this.DefineMetaProperties(metaProperties);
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
        // Returns the parent given to the constructor, including null.
        return _parent;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }
    #endregion
  }//end class CustomFileDocumentMetaClass
}
