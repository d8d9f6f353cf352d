using CYVIVEX.Kernel;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
namespace CYVIVEX.Data.SystemDefinitions
{
  /// <summary>
  /// A scope is a context in the ACM. It is an end node in the ACM tree and
  /// references the meta definition and provides settings for displaying and in- and export.
  /// </summary>
  public class ContextScopeMetaClass : SystemDesignMetaClass
  {
    #region Constants

    /// <summary>
    /// The unique system name of the class.
    /// </summary>
    public static System.Guid UID = System.Guid.Parse("10048432-1094-4571-91a8-448bd6212101");

    /// <summary>
    /// The scope's name
    /// </summary>
    private const string NAME = "CONTEXTSCOPE";

    /// <summary>
    /// The scope's namespace.
    /// </summary>
    private const string NAMESPACE = "System.ACM.Scopes";

    /// <summary>
    /// The scope's description.
    /// </summary>
    private const string DESCRIPTION = "Scope objects";

    #endregion


    #region Constructors

    /// <summary>
    /// Registers the scope class under the fixed UID with an inheritance property and a delete
    /// configuration property.
    /// </summary>
    public ContextScopeMetaClass(CYVIVEXEnvironment environment)
    {
      this.InitUidAndEnvironment(UID, environment);
      this.InitStrings(ContextScopeMetaClass.NAME, ContextScopeMetaClass.NAMESPACE, ContextScopeMetaClass.DESCRIPTION);
      // Binding the predefined scope system object lets other code resolve this class through
      // GetSystemMetaClass.
      this.SetSystemObject(SystemObjects.Predefined_ACM_CONTEXT_SCOPE);

      this.DefineMetaProperties(new List<System.Guid>
      {
        MetaClassMetaProperties.PROPERTY_UID_INHERITANCE,
        ACMMetaProperties.PROPERTY_UID_DELETE_CONFIG
      });
    }

    #endregion

    #region PROPERTY

    public override MetaClass Inheritance
    {
      get
      {
        // Scopes always derive from the Structured system class.
        return this.Environment.GetSystemMetaClass(SystemObjects.Structured);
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
        // The class type reports an include-specific scope rather than a predefined context.
        return MetaClassTypes.CLASSTYPE_ACM_INCLUDE_SPECIFIC_SCOPE;
      }
      set
      {
        //do nothing
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Instances of this class are materialized as ContextScope objects.
    /// </summary>
    public override System.Type GetRuntimeType()
    {
      return typeof(ContextScope);
    }

    /// <summary>
    /// The system runtime type matches the runtime type, so both resolve to ContextScope.
    /// </summary>
    public override System.Type GetSystemRuntimeType()
    {
      return typeof(ContextScope);
    }

    #endregion
  }//end class ContextScopeMetaClass
}
