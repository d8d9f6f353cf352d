/*
 * Declares a system initializer that also carries two settable meta meta class references.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data.Initialize
{
    public interface IPoolInitializer : IUBIKSystemInitializer
    {
        CYVIVEX.Kernel.MetaMetaClass MetaMetaClass { get; set; }
        CYVIVEX.Kernel.MetaMetaClass MetaMetaProperty { get; set; }
    }
}
