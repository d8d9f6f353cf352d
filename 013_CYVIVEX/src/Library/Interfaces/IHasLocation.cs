/*
 * Marks a type that exposes one read-only IGeoInformation location.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.Library.Interfaces
{
    public interface IHasLocation
    {
        IGeoInformation Location { get; }
    }
}
