using CYVIVEX.Kernel;
using CYVIVEX.Content.ACM;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// An Abstract scope is a context in the ACM. It is an non aggregation node in the ACM tree and
  /// references the meta definition and provides settings for displaying and in- and export.
  /// </summary>
  public class CustomAbstractScopeMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("ec96d47e-ed73-4769-ab66-1eea969e5a06");

    /// <summary>
    /// The custom abstract scope's name
    /// </summary>
    private const string NAME = "CUSTOM_ABSTRACT_SCOPE";

    /// <summary>
    /// The custom abstract scope's namespace.
    /// </summary>
    private const string NAMESPACE = "Custom.ACM.Scopes";

    /// <summary>
    /// The custom abstract scope's description.
    /// </summary>
    private const string DESCRIPTION = "Custom abstract scope";

    /// <summary>
    /// The asbtract scope's parent.
    /// </summary>
    private AbstractScopeMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The abstract scope parent is supplied by the caller and kept as is; Inheritance returns it
    /// unchanged, including null.
    /// </summary>
    public CustomAbstractScopeMetaClass(CYVIVEXEnvironment environment, AbstractScopeMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(CustomAbstractScopeMetaClass.NAME, CustomAbstractScopeMetaClass.NAMESPACE, CustomAbstractScopeMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all properties come from the abstract scope parent.
      CYVIVEXClassList<MetaProperty> metaProperties = new CYVIVEXClassList<MetaProperty>();
      this.DefineMetaProperties(metaProperties);
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Returns the parent given to the constructor.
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
        // Marked as an instance completion of its parent, the type shared by all custom classes
        // here.
        return MetaClassTypes.CLASSTYPE_META_INSTANCE_COMPLETION;
      }
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class CustomAbstractScopeMetaClass
}
