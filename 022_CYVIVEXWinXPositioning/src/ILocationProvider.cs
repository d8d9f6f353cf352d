/*
 * Names the kinds of location source, the contract for systems that raise source-tagged location
 * updates, and the proximity enter/leave indicator.
 */
using System;

namespace CYVIVEX.WinX.Positioning
{
    public enum LocationSource { OrientationSensor, GPS, LLA, BeaconProximity, NotValid };

    public interface ILocationProvider
    {
        LocationSource Source { get; }
        event EventHandler<BaseLocation> LocationChanged;
    }

    public enum ProximityRegionEventIndicator
    {
        region_entered, region_left
    };
}
