using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom document replication configuration represents an instructional config
  /// for replicating documents created on this system to a different CYVIVEX installation.
  /// </summary>
  public class CustomDocumentReplicationConfigurationMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("e915b4c7-1435-42ba-a902-69a72c98c4bc");

    /// <summary>
    /// The custom document replication's name
    /// </summary>
    private const string NAME = "CUSTOM_DOCUMENT_REPLICATION";

    /// <summary>
    /// The custom document replication's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Replication";

    /// <summary>
    /// The custom document replication's description.
    /// </summary>
    private const string DESCRIPTION = "Custom document replication configuration objects";

    /// <summary>
    /// The custom document replication's parent.
    /// </summary>
    private DocumentReplicationConfigurationMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The replication configuration parent is supplied by the caller and returned unchanged by
    /// Inheritance.
    /// </summary>
    public CustomDocumentReplicationConfigurationMetaClass(CYVIVEXEnvironment environment, DocumentReplicationConfigurationMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomDocumentReplicationConfigurationMetaClass.NAME, CustomDocumentReplicationConfigurationMetaClass.NAMESPACE, CustomDocumentReplicationConfigurationMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all replication settings come from the parent configuration class.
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
  }//end class CustomDocumentReplicationConfigurationMetaClass
}
