using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    /// <summary>
    /// Denotes an initializer that can create meta metaobjects
    /// </summary>
    public interface IMetaMetaObjectInitializer : IUBIKSystemInitializer
    {
        /// <summary>
        /// res. the instance of the process; null if not create yet
        /// </summary>
        MetaMetaClass MetaMetaInstance { get; }

  
    }
}
