/*
 * Manages POI groups: looking one up by id, switching into or exiting a group, and navigating to
 * an item. It also exposes the current visible group or groups, building and level, and raises
 * POIGroupSwitched.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.WinX.Library.Classes;

namespace CYVIVEX.WinX.Library.Interfaces
{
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
        /// <summary>
        /// Initialized is read-only, so callers can check it but not set it.
        /// </summary>
        bool Initialized { get;  }

        //events
        event POIGroupNavigationEventHandler POIGroupSwitched;
    }
}
