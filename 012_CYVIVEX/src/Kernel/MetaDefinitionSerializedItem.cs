using System;
using CYVIVEX.Service;

namespace CYVIVEX.Kernel
{
  /// <summary>
  /// This class is only the container for releasing the serialized information. This DTO is only party used on the
  /// client side of the CYVIVEX environment. Thus don't expect any files or internal structures.
  /// </summary>
  public class MetaDefinitionSerializedItem : CYVIVEX.Service.MetaDefinitionSerializedItem
  {
    private CYVIVEXEnvironment m_environment = null;

    public MetaDefinitionSerializedItem()
      : base()
    {
    }

    public MetaDefinitionSerializedItem(CYVIVEXEnvironment environment, CYVIVEX.Service.MetaDefinition[] metaDefinitions, CYVIVEX.Service.SelectiveList[] selLists)
     : base(metaDefinitions, selLists)
    {
      // The base constructor already receives both arrays; assigning them again here makes this
      // type set these properties itself, whatever the base constructor does with them.
      this.MetaDefinitions = metaDefinitions;
      this.SelectiveLists = selLists;

      this.m_environment = environment;
    }

    public MetaDefinitionSerializedItem(CYVIVEXEnvironment environment, CYVIVEX.Service.MetaDefinition[] metaDefinitions, CYVIVEX.Service.SelectiveList[] selLists, CYVIVEX.Service.AdministrativeInfoTag adminInfoTag)
      : base(metaDefinitions, selLists)
    {
      this.MetaDefinitions = metaDefinitions;
      this.SelectiveLists = selLists;
      // AdminInfoTag is optional; the shorter constructor leaves it unset.
      this.AdminInfoTag = adminInfoTag;

      this.m_environment = environment;
    }


    /// <summary>
    /// Internal, so only code inside this library can read or replace the environment; it is null
    /// after the parameterless constructor until set.
    /// </summary>
    internal CYVIVEXEnvironment Environment
    {
      get => m_environment;
      set => m_environment = value;
    }
  }
}
