/*
 * Raises region changes keyed by the entered/left indicator, so each event carries at most one
 * beacon per direction, and reports the current region.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Positioning.Classes.Data;

namespace CYVIVEX.Positioning.BeaconUtils
{
    public interface IBeaconRegionEventManager
    {
        event System.EventHandler<Dictionary<ProximityRegionEventIndicator, ProximityBeaconDefinition>> RegionChanged;

        ProximityBeaconDefinition getCurrentRegion();
    }
}
