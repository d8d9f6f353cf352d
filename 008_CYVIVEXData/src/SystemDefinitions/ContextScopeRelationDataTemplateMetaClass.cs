using CYVIVEX.Kernel;
using System.Collections.Generic;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// The template meta class of the relation data between a context and a scope.
  /// </summary>
  public class ContextScopeRelationDataTemplateMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("128dce5b-e5cd-4a55-bf92-f01feb6ac36d");

    /// <summary>
    /// The context to scope relation template's name
    /// </summary>
    private const string NAME = "ACMCONTEXTSCOPERELDATA";

    /// <summary>
    /// The context to scope relation template's namespace.
    /// </summary>
    private const string NAMESPACE = "System.Relation.Template.ACM";

    /// <summary>
    /// The context to scope relation template's description.
    /// </summary>
    private const string DESCRIPTION = "Context to scope relation data";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the context-to-scope relation template with only the creation-enabled property.
    /// </summary>
    public ContextScopeRelationDataTemplateMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(ContextScopeRelationDataTemplateMetaClass.NAME, ContextScopeRelationDataTemplateMetaClass.NAMESPACE, ContextScopeRelationDataTemplateMetaClass.DESCRIPTION);
      this.DefineMetaProperties(new List<System.Guid>
        {
          ACMMetaProperties.PROPERTY_UID_CREATIONENABLED
        });
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Relation templates derive from the virtual document system class rather than Structured.
        return this.Environment.GetSystemMetaClass(SystemObjects.Document_Virtual);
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
        // Writes are ignored so the class type stays fixed.
        return MetaClassTypes.CLASSTYPE_INTERFACE_META_RELATION;
      }
      set
      {
        //do nothing
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Instances are materialized as RelationData, which the derived context-to-scope relation data
    /// class does not override.
    /// </summary>
    public override System.Type GetRuntimeType()
    {
      return typeof(RelationData);
    }

    /// <summary>
    /// The system runtime type matches the runtime type, so both resolve to RelationData.
    /// </summary>
    public override System.Type GetSystemRuntimeType()
    {
      return typeof(RelationData);
    }

    #endregion
  }//end class ContextScopeRelationDataTemplateMetaClass
}
