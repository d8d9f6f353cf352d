using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom ID marker scan query is meant to charge the system considerably less than a
  /// normal retrieval query and therefore provides query mechanisms extracting minimal results.
  /// </summary>
  public class CustomIDMarkerScanQueryMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("2b3aedfd-122a-4a53-ad4f-168e03e6f11a");

    /// <summary>
    /// The custom ID marker scan query's name
    /// </summary>
    private const string NAME = "IDMARKERSCANQUERY";

    /// <summary>
    /// The custom ID marker scan query's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Query";

    /// <summary>
    /// The custom ID marker scan query's description.
    /// </summary>
    private const string DESCRIPTION = "Custom ID marker scan queries";

    /// <summary>
    /// The custom ID marker scan query's parent.
    /// </summary>
    private IDMarkerScanQueryMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The ID marker scan query parent is supplied by the caller and returned unchanged by
    /// Inheritance.
    /// </summary>
    public CustomIDMarkerScanQueryMetaClass(CYVIVEXEnvironment environment, IDMarkerScanQueryMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomIDMarkerScanQueryMetaClass.NAME, CustomIDMarkerScanQueryMetaClass.NAMESPACE, CustomIDMarkerScanQueryMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all query properties come from the parent.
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
  }//end class CustomIDMarkerScanQueryMetaClass
}
