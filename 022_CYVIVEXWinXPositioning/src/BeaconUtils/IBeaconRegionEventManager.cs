/*
 * Contract for reporting proximity-region changes as a map from enter/leave indicators to beacon
 * definitions, and for reading the current region.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.WinX.Positioning.BeaconUtils
{
    public interface IBeaconRegionEventManager
    {
        event EventHandler<Dictionary<ProximityRegionEventIndicator, CYVIVEX.WinX.Positioning.Classes.Data.ProximityBeaconDefinition>> RegionChanged;
        
        CYVIVEX.WinX.Positioning.Classes.Data.ProximityBeaconDefinition getCurrentRegion();
    }
}
