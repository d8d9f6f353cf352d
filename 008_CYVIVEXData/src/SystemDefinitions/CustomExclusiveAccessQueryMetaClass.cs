using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A custom exclusive access query is meant to is the query which should be
  /// used to acces the actually documents by the clients
  /// </summary>
  public class CustomExclusiveAccessQueryMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("D6D3C23B-67FE-40BA-94FA-C95C22955E9C");

    /// <summary>
    /// The custom exclusive access query's name
    /// </summary>
    private const string NAME = "CUSTOM_EXCLUSIVE_ACCESS_QUERY";

    /// <summary>
    /// The custom exclusive access query's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.Query";

    /// <summary>
    /// The custom exclusive access query's description.
    /// </summary>
    private const string DESCRIPTION = "Custom Exclusive Access Query";

    /// <summary>
    /// The custom exclusive access query's parent.
    /// </summary>
    private ExclusiveAccessQueryMetaClass _parent;

    #endregion

    /// <summary>
    /// Unlike the other custom classes, this constructor never calls DefineMetaProperties, so it
    /// defines no property list of its own.
    /// </summary>
    public CustomExclusiveAccessQueryMetaClass(CYVIVEXEnvironment environment, ExclusiveAccessQueryMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomExclusiveAccessQueryMetaClass.NAME, CustomExclusiveAccessQueryMetaClass.NAMESPACE, CustomExclusiveAccessQueryMetaClass.DESCRIPTION);
      this._parent = parent;
    }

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
  }//end class CustomExclusiveAccessQueryMetaClass
}
