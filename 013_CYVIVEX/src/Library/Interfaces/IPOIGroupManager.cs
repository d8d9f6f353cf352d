/*
 * Tracks which POI group or groups, building and level are currently visible, and moves between
 * groups and their items. It also declares an event, POIGroupSwitched, whose handler receives a
 * POIGroupEventItem.
 */
using System;
using System.Collections.Generic;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void POIGroupNavigationEventHandler(POIGroupEventItem e);

    public interface IPOIGroupManager
    {
        IWinXContent GetPOIGroup(Guid id);
        bool SwitchToPOIGroup(IWinXContent poiGroup);
        bool NavigateToItem(IWinXContent item);
        bool ExitPOIGroup();
        IWinXContent CurrentVisiblePOIGroup { get; }
        List<IWinXContent> CurrentVisiblePOIGroups { get; }
        IWinXContent CurrentBuilding { get; }
        IWinXContent CurrentLevel { get; }        
        bool Initialized { get; }
        event POIGroupNavigationEventHandler POIGroupSwitched;
    }
}
