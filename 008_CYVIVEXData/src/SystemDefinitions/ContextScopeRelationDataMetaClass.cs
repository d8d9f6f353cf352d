using CYVIVEX.Kernel;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// The meta class of the relation data between a context and a scope.
  /// </summary>
  public class ContextScopeRelationDataMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("b82ca24a-58ef-4bc3-9355-1079136e24d2");

    /// <summary>
    /// The context to scope relation's name
    /// </summary>
    private const string NAME = "SYSREL_CONTEXTSCOPE";

    /// <summary>
    /// The context to scope relation's namespace.
    /// </summary>
    private const string NAMESPACE = "System.Relation.Data";

    /// <summary>
    /// The context to scope relation's description.
    /// </summary>
    private const string DESCRIPTION = "Context to scope relation data";

    /// <summary>
    /// The context to scope relation's parent.
    /// </summary>
    private ContextScopeRelationDataTemplateMetaClass _parent;

    #endregion


    #region Constructors

    /// <summary>
    /// The parent template is supplied by the caller rather than looked up, so Inheritance returns
    /// exactly the instance passed here, even if it is null.
    /// </summary>
    public ContextScopeRelationDataMetaClass(CYVIVEXEnvironment environment, ContextScopeRelationDataTemplateMetaClass parent)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(ContextScopeRelationDataMetaClass.NAME, ContextScopeRelationDataMetaClass.NAMESPACE, ContextScopeRelationDataMetaClass.DESCRIPTION);
      this._parent = parent;

      // The list is empty, so all properties come from the template parent.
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
        // Takes the relation class type of its template, as a data class derived from a template does.
        return MetaClassTypes.CLASSTYPE_META_INSTANCE_COMPLETION;
      }
      set
      {
        //do nothing
      }
    }
    #endregion
  }//end class ContextScopeRelationDataMetaClass
}
