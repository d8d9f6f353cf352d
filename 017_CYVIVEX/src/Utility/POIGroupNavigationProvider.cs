/*
 * Tracks which POI group is currently shown as a list running from the outermost group down to the
 * visible one, rebuilt by following parent IDs through the POI group objects of the data provider.
 * Navigation calls (NavigateToItem, SwitchToPOIGroup, ExitPOIGroup) either replace that list in
 * InternalSwitchToPOIGroup or pop its last entry, and both paths raise POIGroupSwitched with the
 * innermost group. Buildings are never shown directly: they are swapped for an initial level, and
 * leaving a building or level jumps to the building's parent group or to the last level that had
 * no parent. The list is shared state guarded by openedPoiGroupLock, while classifications are
 * fetched from the provider's classification manager on every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CYVIVEX.Kernel.Classification;
using CYVIVEX.Library;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Utility;

namespace CYVIVEX.Utility
{
    public class POIGroupNavigationProvider : IPOIGroupManager
    {
        /// <summary>
        /// Source of classifications and content objects; the constructor guarantees it is
        /// non-null.
        /// </summary>
        private IDataProvider mProvider;
        /// <summary>
        /// Ordered outermost first, so the last entry is the visible group; it is replaced
        /// wholesale under the lock, except for the single pop in ExitPOIGroup.
        /// </summary>
        private List<IWinXContent> mPoiGroupHierarchy;
        /// <summary>
        /// Last building level without a parent that was switched to; ExitCurrentBuilding falls
        /// back to it when the current building has no parent group to return to.
        /// </summary>
        private IWinXContent mLastLevelOutSideOfBuilding;
        public event POIGroupNavigationEventHandler POIGroupSwitched;
        /// <summary>
        /// Guards every read and replacement of mPoiGroupHierarchy, because the visible-group
        /// properties may be read while a switch is in progress.
        /// </summary>
        private object openedPoiGroupLock = new object();
        public POIGroupNavigationProvider(IDataProvider provider)
        {
            // A null provider throws NullReferenceException here instead of failing later on first
            // use.
            if (provider == null)
            {
                throw new System.NullReferenceException("Provider must not be null !");
            }
            this.mProvider = provider;
            mPoiGroupHierarchy = new List<IWinXContent>();
        }

        /// <summary>
        /// Becomes true on the first SwitchToPOIGroup call, even when that switch returns false.
        /// </summary>
        public virtual bool Initialized { get; protected set; }

        /// <summary>
        /// Innermost hierarchy entry classified as a building, or null when no entry is one.
        /// </summary>
        public IWinXContent CurrentBuilding
        {
            get
            {
                return GetPOIGroupFromHierarchy(mProvider.GetClassificationManager().GetBuildingClassification());
            }
        }

        public IWinXContent CurrentLevel
        {
            get
            {
                return GetPOIGroupFromHierarchy(mProvider.GetClassificationManager().GetBuildingLevelClassification());
            }
        }

        protected bool IsPoiGroupItem(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetPOIGroupItemClassification().FullfilledBy(content);
        }

        protected bool IsPoiGroup(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetPOIGroupClassification().FullfilledBy(content);
        }

        protected bool IsBuilding(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetBuildingClassification().FullfilledBy(content);
        }

        protected bool IsBuildingLevel(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetBuildingLevelClassification().FullfilledBy(content);
        }
        
        /// <summary>
        /// Switches to the POI group named as the current building's parent, or to the remembered
        /// outside level when there is no building, no parent ID or no such group; returns true
        /// whatever the switch result.
        /// </summary>
        protected virtual bool ExitCurrentBuilding()
        {
            IWinXContent exitingBuilding = null;
            if (CurrentBuilding != null)
            {
                var parentId = ParentID(CurrentBuilding);
                if (parentId.HasValue)
                {
                    exitingBuilding = GetPOIGroup(parentId.Value);
                }
            }

            if (exitingBuilding == null)
            {
                SwitchToPOIGroup(mLastLevelOutSideOfBuilding);
            }
            else
            {
                SwitchToPOIGroup(exitingBuilding);
            }
            return true;
        }

        /// <summary>
        /// Picks the level to show on entering a building among the levels whose parent ID is the
        /// building's ID and that expose a level index. Index 0 wins at once; otherwise the lowest
        /// positive index, and only when there is none, the negative index closest to zero.
        /// Example: indices -2, -1, 3, 1 give 1, while -2, -1 give -1. Returns null when the
        /// building has no ID, there is no level classification or no level matches.
        /// </summary>
        private IWinXContent GetInitialLevelForBuilding(IWinXContent building)
        {
            var buildingId = POIGroupID(building);
            if (buildingId.HasValue)
            {
                var levelClass = mProvider.GetClassificationManager().GetBuildingLevelClassification();
                if (levelClass != null)
                {
                    IWinXContent initialLevel = null;
                    IWinXContent lowestLevel = null;
                    // Sentinels, so any real positive or negative index beats them on the first
                    // comparison.
                    int lowestPositiveLevel = int.MaxValue;
                    int highestNegativeLevel = int.MinValue;
                    var objs = mProvider.GetContentObjects(levelClass);
                    if (objs != null)
                    {
                        foreach (var obj in objs)
                        {
                            var parentId = ParentID(obj);
                            int levelIndex;
                            if (parentId.HasValue && parentId.Equals(buildingId.Value) && levelClass.TryGetLevelIndex(obj, out levelIndex))
                            {
                                if (levelIndex == 0)
                                {
                                    return obj;
                                }
                                else if ((levelIndex > 0)&&(levelIndex < lowestPositiveLevel))
                                {
                                    initialLevel = obj;
                                    lowestPositiveLevel = levelIndex;
                                }
                                else if ((levelIndex < 0)&&(levelIndex > highestNegativeLevel))
                                {
                                    lowestLevel = obj;
                                    highestNegativeLevel = levelIndex;
                                }
                            }
                        }
                    }
                    if (initialLevel != null)
                    {
                        return initialLevel;
                    }
                    else
                    {
                        return lowestLevel;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false for null, for the group that is already visible (same UID) and for
        /// anything that is neither a POI group nor an item with a resolvable parent group; an item
        /// navigates to its parent group.
        /// </summary>
        public virtual bool NavigateToItem(IWinXContent item)
        {
            if (item != null)
            {
                if(CurrentVisiblePOIGroup != null)
                {
                    if (CurrentVisiblePOIGroup.UID.Equals(item.UID))
                    {
                        return false;
                    }
                }

                if (IsPoiGroup(item))
                {
                    return SwitchToPOIGroup(item);
                }
                else if(IsPoiGroupItem(item))
                {
                    var parentId = ParentID(item);
                    if(parentId.HasValue)
                    {
                        var poiGroup = this.GetPOIGroup(parentId.Value);
                        if(poiGroup != null)
                        {
                            return SwitchToPOIGroup(poiGroup);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves the innermost group: a building or level is not popped but handed to
        /// ExitCurrentBuilding, so levels are left by switching out of the building as a whole. Any
        /// other group is popped and the event reports the new innermost group. On an empty list
        /// nothing is popped, yet the event still fires with null and true is returned.
        /// </summary>
        public virtual bool ExitPOIGroup()
        {
            bool exitPoiGroup = false;
            lock (openedPoiGroupLock)
            {
                if (mPoiGroupHierarchy != null && mPoiGroupHierarchy.Count() > 0)
                {
                    var current = mPoiGroupHierarchy.Last();
                    exitPoiGroup = (IsBuilding(current) || IsBuildingLevel(current));
                    if (!exitPoiGroup)
                    {
                        mPoiGroupHierarchy.RemoveAt(mPoiGroupHierarchy.Count - 1);
                    }
                }
            }
            if (exitPoiGroup)
            {
                return ExitCurrentBuilding();
            }
            
            OnPOIGroupSwitched(CurrentVisiblePOIGroup);
            return true;
        }

        /// <summary>
        /// Redirects a building to its initial level and fails with false, without any event, when
        /// it has none; a level is used as is, and any other group passes through unchanged.
        /// </summary>
        public virtual bool SwitchToPOIGroup(IWinXContent poiGroup)
        {
            this.Initialized = true;
            IWinXContent initialLevel = null;
            if (IsBuilding(poiGroup))
            {
                initialLevel = GetInitialLevelForBuilding(poiGroup);
                if (initialLevel == null)
                {
                    return false;
                }
            }
            else if (IsBuildingLevel(poiGroup))
            {
                initialLevel = poiGroup;
            }
            if (initialLevel != null)
            {
                return InternalSwitchToPOIGroup(initialLevel);
            }
            else
            {
                return InternalSwitchToPOIGroup(poiGroup);
            }
        }

        /// <summary>
        /// Builds the chain from the target upward through ParentID and GetPOIGroup, stopping at an
        /// entry without a parent ID or whose parent cannot be found. Example: level L in building
        /// B in site S collects [L, B, S], which is reversed to [S, B, L] so the target ends last.
        /// The lookups run outside the lock; only the swap is locked.
        /// </summary>
        private bool InternalSwitchToPOIGroup(IWinXContent poiGroup)
        {
            if (poiGroup != null)
            {
                var newHierarchy = new List<IWinXContent>();
                newHierarchy.Add(poiGroup);
                IWinXContent parent = poiGroup;
                var parentId = ParentID(parent);
                while (parent != null && parentId.HasValue)
                {
                    parent = GetPOIGroup(parentId.Value);
                    if (parent != null)
                    {
                        newHierarchy.Add(parent);
                        parentId = ParentID(parent);
                    }
                }
                lock (openedPoiGroupLock)
                {
                    mPoiGroupHierarchy = new List<IWinXContent>();
                    newHierarchy.Reverse();
                    mPoiGroupHierarchy.AddRange(newHierarchy);
                }
                // Remembers only levels that sit outside any parent group, so ExitCurrentBuilding
                // has a target when a building has no parent.
                if (IsBuildingLevel(poiGroup))
                {
                    if (!ParentID(poiGroup).HasValue)
                    {
                        mLastLevelOutSideOfBuilding = poiGroup;
                    }
                }
            }
            else
            {
                // A null target clears the hierarchy, and the event then reports null.
                lock (openedPoiGroupLock)
                {
                    mPoiGroupHierarchy = new List<IWinXContent>();
                }
            }

            // Raised after the lock is released, so handlers read the new hierarchy through the
            // locked properties.
            OnPOIGroupSwitched(CurrentVisiblePOIGroup);
            return true;
        }

        public virtual IWinXContent CurrentVisiblePOIGroup
        {
            get
            {
                lock (openedPoiGroupLock)
                {
                    if(mPoiGroupHierarchy != null && mPoiGroupHierarchy.Count > 0)
                    {
                        return mPoiGroupHierarchy.Last();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can change it without affecting the
        /// navigation state.
        /// </summary>
        public virtual List<IWinXContent> CurrentVisiblePOIGroups
        {
            get
            {
                List<IWinXContent> POIs = new List<IWinXContent>();
                lock (openedPoiGroupLock)
                {
                    if (mPoiGroupHierarchy != null && mPoiGroupHierarchy.Count > 0)
                    {
                        POIs.AddRange(mPoiGroupHierarchy);
                    }
                }
                return POIs;
            }
        }

        /// <summary>
        /// Searches from the innermost entry outward, so the nearest match wins when several
        /// entries share a classification.
        /// </summary>
        protected IWinXContent GetPOIGroupFromHierarchy(IClassification classification)
        {
            if (classification != null)
            {
                lock (openedPoiGroupLock)
                {
                    for (int i = mPoiGroupHierarchy.Count - 1; i >= 0; i--)
                    {
                        if (classification.FullfilledBy(mPoiGroupHierarchy[i]))
                        {
                            return mPoiGroupHierarchy[i];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every POI group object on each call; returns null when none matches, and objects
        /// whose ID is missing or Guid.Empty never match.
        /// </summary>
        public IWinXContent GetPOIGroup(Guid id)
        {
            var poiGroupClass = mProvider.GetClassificationManager().GetPOIGroupClassification();
            var objs = mProvider.GetContentObjects(poiGroupClass);
            if (objs != null)
            {
                foreach (var obj in objs)
                {
                    var objId = POIGroupID(obj);
                    if (objId.HasValue)
                    {
                        if (objId.Value.Equals(id))
                        {
                            return obj;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Null for null content, a missing item classification, a failed read or Guid.Empty, so an
        /// empty Guid is treated as "no parent".
        /// </summary>
        private Guid? ParentID(IWinXContent content)
        {
            if (content != null)
            {
                var poiGroupItemClass = mProvider.GetClassificationManager().GetPOIGroupItemClassification();
                if (poiGroupItemClass != null)
                {
                    Guid? parentId;
                    if (poiGroupItemClass.TryGetParentID(content, out parentId))
                    {
                        if (parentId != null && (parentId.HasValue && parentId.Value != Guid.Empty))
                        {
                            return parentId;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same rules as ParentID, but reads the group's own ID through the POI group
        /// classification.
        /// </summary>
        private Guid? POIGroupID(IWinXContent content)
        {
            if (content != null)
            {
                var poiGroupClass = mProvider.GetClassificationManager().GetPOIGroupClassification();
                if (poiGroupClass != null)
                {
                    Guid? id;
                    if (poiGroupClass.TryGetID(content, out id))
                    {
                        if (id != null && (id.HasValue && id.Value != Guid.Empty))
                        {
                            return id;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps the group in a POIGroupEventItem; nothing happens when there are no subscribers.
        /// </summary>
        private void OnPOIGroupSwitched(IWinXContent poiGroup)
        {
            if(POIGroupSwitched != null)
            {
                var args = new POIGroupEventItem()
                {
                    POIGroup = poiGroup
                };
                POIGroupSwitched(args);
            }
        }
    }
}
