/*
 * An update record item that also carries the meta class the object had before.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Data
{
    public interface IUpdateTypeRecordItem : IUpdateRecordItem
    {
        MetaClass PriorType { get; }
    }
}
