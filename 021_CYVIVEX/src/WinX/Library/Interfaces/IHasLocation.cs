/*
 * Marks a type that offers one read-only IGeoInformation Location.
 */
using CYVIVEX.Kernel;

namespace CYVIVEX.WinX.Library.Interfaces
{
    public interface IHasLocation
    {
        IGeoInformation Location { get; }
    }
}
