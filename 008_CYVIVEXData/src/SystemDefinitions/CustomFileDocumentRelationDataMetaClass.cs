using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom relation data defines the customized template for a specific relation between a file document and another object.
  /// </summary>
  public class CustomFileDocumentRelationDataMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("E0C4A577-D615-41E2-A1FF-B4B6330D373D");

    /// <summary>
    /// The custom file document relation data's name
    /// </summary>
    private const string NAME = "REL_FILEDOCUMENT";

    /// <summary>
    /// The custom file document relation data's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Relation.Data";

    /// <summary>
    /// The custom file document relation data's description.
    /// </summary>
    private const string DESCRIPTION = "Custom file document relation data objects";

    /// <summary>
    /// The custom file document relation data's parent.
    /// </summary>
    private CustomRelationDataMetaClass _parent;

    #endregion

    #region Constructors

    /// <summary>
    /// The parent is the custom relation data class, not the system one, so this is a customization
    /// stacked on another custom class.
    /// </summary>
    public CustomFileDocumentRelationDataMetaClass(CYVIVEXEnvironment environment, CustomRelationDataMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomFileDocumentRelationDataMetaClass.NAME, CustomFileDocumentRelationDataMetaClass.NAMESPACE, CustomFileDocumentRelationDataMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all properties come through the custom relation data parent.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
      this.DefineMetaProperties(metaProperties);
    }

    #endregion

    #region PROPERTY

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
    #endregion
  }//end class CustomFileDocumentRelationDataMetaClass
}
