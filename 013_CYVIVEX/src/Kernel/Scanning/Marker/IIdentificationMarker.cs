/*
 * Marker carrying a settable identifier of generic type T.
 */
using CYVIVEX.Kernel.Scanning.Marker;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    public interface IIdentificationMarker<T> : IMarker
    {
        T ID { get; set; }
    }
}
