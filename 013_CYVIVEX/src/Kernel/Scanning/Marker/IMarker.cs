/*
 * Marker with a name and a read-only type; LLA is an alias with the same value as Location.
 */
using System;

namespace CYVIVEX.Kernel.Scanning.Marker
{
    public enum MarkerTypes
    {
        Location,
        Identification,
        Authentication,

        LLA = Location
    }

    public interface IMarker
    {
        string Name { get; set; }
        MarkerTypes Type { get; }
    }
}
