/*
 * Exposes the system's selective lists as one class list.
 */
using CYVIVEX.Kernel;
using CYVIVEX.Data.Initialize;

namespace CYVIVEX.Data.Initialize
{
    public interface ISelectiveListInitializer
    {
        CYVIVEXClassList<SelectiveList> SystemSelectiveLists { get; }
    }
}
