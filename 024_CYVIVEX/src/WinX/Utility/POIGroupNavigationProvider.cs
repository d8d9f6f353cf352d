/*
 * Keeps track of which POI group is open, as a path running from a root group down to the
 * innermost group, and moves that path when navigation is requested. Each switch first resolves a
 * target. It then rebuilds the whole parent chain by following parent ids through GetPOIGroup,
 * swaps the new path in under openedPoiGroupLock, and raises POIGroupSwitched with the innermost
 * group. A building is never opened itself: it is replaced by its initial level. Leaving a
 * building or level jumps to the building's parent group, or else to the last level opened that
 * had no parent. Every classification check and group lookup asks the provider's classification
 * manager again on each call.
 */
using System.Linq;

namespace CYVIVEX.WinX.Utility
{
    using System;
    using System.Collections.Generic;
    using Library.Interfaces;
    using Kernel.Classification;
    using Library;
    using Library.Classes;

    /// <summary>
    /// Navigation state is the list mPoiGroupHierarchy, kept in order from the root first to the
    /// innermost group last, and CurrentVisiblePOIGroup is its last entry.
    /// </summary>
    public class POIGroupNavigationProvider : IPOIGroupManager
    {
        #region CTor
        /// <summary>
        /// Every classification check and every group lookup in this class goes through the
        /// provider, so nothing here works without it.
        /// </summary>
        public POIGroupNavigationProvider(IDataProvider provider)
        {
            if (provider == null)
            {
                throw new NullReferenceException("Provider must not be null !");
            }
            mProvider = provider;
            mPoiGroupHierarchy = new List<IWinXContent>();
        }
        #endregion

        #region IPOIGroupManager implementaiton

        /// <summary>
        /// Becomes true on the first call to SwitchToPOIGroup, even one that returns false, and is
        /// never reset in this class.
        /// </summary>
        public virtual bool Initialized { get; protected set; }

        public IWinXContent CurrentBuilding
        {
            // Walks the open path from the innermost group outward and returns the first entry
            // that is a building, or null when no building is open.
            get { return GetPOIGroupFromHierarchy(mProvider.GetClassificationManager().GetBuildingClassification()); }
        }


        public IWinXContent CurrentLevel
        {
            // Same innermost-first search as CurrentBuilding, but for building levels.
            get { return GetPOIGroupFromHierarchy(mProvider.GetClassificationManager().GetBuildingLevelClassification()); }
        }

        /// <summary>
        /// Returns if the content is a poi group item
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected bool IsPoiGroupItem(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetPOIGroupItemClassification().FullfilledBy(content);
        }

        /// <summary>
        /// Returns if the content is a poi group
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected bool IsPoiGroup(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetPOIGroupClassification().FullfilledBy(content);
        }

        /// <summary>
        /// Returns whether the content is a buidling
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected bool IsBuilding(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetBuildingClassification().FullfilledBy(content);
        }

        /// <summary>
        /// Returns whether the content is a building level
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        protected bool IsBuildingLevel(IWinXContent content)
        {
            return mProvider.GetClassificationManager().GetBuildingLevelClassification().FullfilledBy(content);
        }

        /// <summary>
        /// Switch POI group if exit current buidgily was called
        /// </summary>
        /// <returns></returns>
        protected virtual bool ExitCurrentBuilding()
        {
            // The building's own parent group is preferred, and the last level opened without a
            // parent is only the fallback.
            IWinXContent parentPOI = null;
            //Wenn das aktuelle Gebäude einen Parent POI Group hat so wird zu diesem gesprungen
            if (CurrentBuilding != null)
            {
                var parentID = this.ParentID(CurrentBuilding);
                if (parentID.HasValue)
                {
                    parentPOI = GetPOIGroup(parentID.Value);
                }
            }

            // Wenn kein Parent-Element gefunden wurde was ausserhalb des Gebaeues befindet, so wird zum zuletzt verusechten level gesprungen
            if (parentPOI == null)
            {
                // mLastLevelOutSideOfBuilding is set only when a level without a parent id has
                // been opened, so until then this passes null on.
                SwitchToPOIGroup(mLastLevelOutSideOfBuilding);
            }
            else
            {
                SwitchToPOIGroup(parentPOI);
            }
            // Reports true whatever SwitchToPOIGroup returned.
            return true;
        }

        /// <summary>
        /// Returns for a given building the initial buidling level
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        private IWinXContent GetInitialLevelForBuilding(IWinXContent building)
        {
            // A level belongs to the building whose POI group id equals the level's parent id, so
            // without a readable building id no level can be found.
            var buildingID = POIGroupID(building);
            if (buildingID.HasValue)
            {
                IBuildingLevelClassification blClass = mProvider.GetClassificationManager().GetBuildingLevelClassification();
                if (blClass != null)
                {
                    IWinXContent pos_result = null;
                    IWinXContent neg_result = null;
                    // The positive level closest to zero and the negative level closest to zero
                    // are tracked as two separate candidates.
                    int minPos = Int32.MaxValue;
                    int maxNeg = Int32.MinValue;
                    var result = mProvider.GetContentObjects(blClass) as DataProviderContentResult;
                    if (result != null)
                    {
                        IBuildingLevelClassification buildingLevelClassification = blClass;
                        foreach (IWinXContent buildingLevel in result.ResultList)
                        {
                            var parentId = ParentID(buildingLevel);
                            if (parentId.HasValue && parentId.Equals(buildingID.Value))
                            {
                                int buildingLevelIndex;
                                // Levels whose index cannot be read are skipped.
                                if (buildingLevelClassification.TryGetLevelIndex(buildingLevel, out buildingLevelIndex))
                                {
                                    // Index 0 ends the search at once. For example, indices -2,
                                    // -1, 1 and 3 give level 1, while only -2 and -1 give level
                                    // -1.
                                    if (buildingLevelIndex == 0)
                                    {
                                        return buildingLevel;
                                    }
                                    else if (buildingLevelIndex > 0)
                                    {
                                        if (buildingLevelIndex < minPos)
                                        {
                                            pos_result = buildingLevel;
                                            minPos = buildingLevelIndex;
                                        }
                                    }
                                    // < 0
                                    else
                                    {
                                        if (buildingLevelIndex > maxNeg)
                                        {
                                            neg_result = buildingLevel;
                                            maxNeg = buildingLevelIndex;
                                        }
                                    }

                                }
                            }
                        }
                        // if there is a positive value for building levels, prefer them
                        if (pos_result != null)
                        {
                            // neg_result is used only when no positive level exists, and it stays
                            // null when the building has no level with a readable index, which
                            // makes SwitchToPOIGroup return false.
                            return pos_result;
                        }
                        // else return negative
                        return neg_result;
                    }
                }
            }
            return null;
        }

        public virtual bool NavigateToItem(IWinXContent item)
        {
            if (item != null)
            {
                // in case of toggeling ( opening/closing current POI group)
                if (CurrentVisiblePOIGroup != null && CurrentVisiblePOIGroup.UID.Equals(item.UID))
                {
                    // Choosing the group that is already innermost changes nothing and reports
                    // false.
                    return false;
                }

                if (IsPoiGroup(item))
                {
                    return SwitchToPOIGroup(item);
                }
                else if (IsPoiGroupItem(item))
                {
                    // A plain item opens its parent group, and the item itself is never put on the
                    // path. An item whose parent group cannot be found gives false.
                    var parentId = this.ParentID(item);
                    if (parentId.HasValue)
                    {
                        IWinXContent parent = GetPOIGroup(parentId.Value);
                        if (parent != null)
                        {
                            return SwitchToPOIGroup(parent);
                        }
                    }
                }
            }
            return false;
        }

        public virtual bool ExitPOIGroup()
        {
            bool navigateToNextHigherLevel = false;

            // The decision and any pop happen under the lock, while the building exit and the
            // event run after it is released, so POIGroupSwitched handlers are not called with the
            // lock held.
            lock (openedPoiGroupLock)
            {
                if (mPoiGroupHierarchy != null && mPoiGroupHierarchy.Count() > 0)
                {
                    IWinXContent current = mPoiGroupHierarchy.Last();
                    // If the grid content is a building, switch to next higher level ( if there is one )
                    navigateToNextHigherLevel = IsBuilding(current) || IsBuildingLevel(current);

                    // in case we want to navigate below, is stacked in the poi group hierarchy
                    if (!navigateToNextHigherLevel)
                    {
                        // Only ordinary groups are popped. A building or level stays on the path
                        // and is left through ExitCurrentBuilding instead.
                        mPoiGroupHierarchy.Remove(current);
                    }
                }
            }

            if (navigateToNextHigherLevel)
            {
                return ExitCurrentBuilding();
            }

            // Fires with the new innermost group, or with null when the path is now empty. An
            // already empty path also lands here and returns true.
            OnPOIGroupSwitched(CurrentVisiblePOIGroup);
            return true;
        }

        public virtual bool SwitchToPOIGroup(IWinXContent poiGroup)
        {
            Initialized = true;

            // Wenn das Gebäude ausgewählt wurde muss das erste Stockwerk gefunden werden
            // und dieses entsprechend gewechselt werden
            IWinXContent levelToSwitch = null;
            // A building is never made the innermost group; its initial level is opened instead.
            if (IsBuilding(poiGroup))
            {
                levelToSwitch = GetInitialLevelForBuilding(poiGroup);
                // currently unknowns
                if (levelToSwitch == null)
                {
                    // A building without a usable level leaves the path and the event untouched.
                    return false;
                }
            }
            else if (IsBuildingLevel(poiGroup))
            {
                levelToSwitch = poiGroup;
            }

            if (levelToSwitch != null)
            {
                return InternalSwitchToPOIGroup(levelToSwitch);
            }

            // Any other group is opened as it stands.
            return InternalSwitchToPOIGroup(poiGroup);
        }


        /// <summary>
        /// Interne POI Group richtig switchen (alle Parents holen und danach in die Hierarchie einfügen)
        /// </summary>
        /// <param name="poiGroup"></param>
        /// <returns></returns>
        private bool InternalSwitchToPOIGroup(IWinXContent poiGroup)
        {
            if (poiGroup != null)
            {
                // The chain is collected innermost first: the group itself, then each parent found
                // by its id.
                List<IWinXContent> newPoiGroupHierachy = new List<IWinXContent>();
                newPoiGroupHierachy.Add(poiGroup);
                IWinXContent current = poiGroup;
                var parentID = this.ParentID(current);

                // The loop ends when ParentID yields no id or GetPOIGroup returns null, so a
                // parent id that matches no group cuts the path at that point.
                while (current != null && parentID.HasValue)
                {
                    current = GetPOIGroup(parentID.Value);
                    if (current != null)
                    {
                        newPoiGroupHierachy.Add(current);
                        parentID = ParentID(current);
                    }
                }
                //Lisete umdrehen Root Group ganz oben
                // lock multithreading
                lock (openedPoiGroupLock)
                {
                    // The path is built completely before the lock is taken and then replaced in
                    // one step. For example, level L under building B under root group G is
                    // collected as L, B, G and stored as G, B, L.
                    mPoiGroupHierarchy = new List<IWinXContent>();
                    newPoiGroupHierachy.Reverse();
                    mPoiGroupHierarchy.AddRange(newPoiGroupHierachy);
                }

                if (IsBuildingLevel(poiGroup))
                {
                    // Only a level with no parent group is remembered as the place to go when
                    // leaving a building.
                    if (!ParentID(poiGroup).HasValue)
                    {
                        mLastLevelOutSideOfBuilding = poiGroup;
                    }
                }

            }
            else
            {
                lock (openedPoiGroupLock)
                {
                    // A null group empties the path, so CurrentVisiblePOIGroup becomes null.
                    mPoiGroupHierarchy = new List<IWinXContent>();
                }
            }
            // The event runs on the calling thread after the lock has been released.
            OnPOIGroupSwitched(CurrentVisiblePOIGroup);
            return true;
        }

        public virtual IWinXContent CurrentVisiblePOIGroup
        {
            get
            {
                lock (openedPoiGroupLock)
                {
                    if (mPoiGroupHierarchy != null && mPoiGroupHierarchy.Count > 0)
                    {
                        return mPoiGroupHierarchy.Last<IWinXContent>();
                    }
                }
                return default(IWinXContent);
            }
        }

        public virtual List<IWinXContent> CurrentVisiblePOIGroups
        {
            get
            {
                // Returns a copy in root-first order, so callers can change it without touching
                // the internal path.
                List<IWinXContent> poiGroups = new List<IWinXContent>();
                lock (openedPoiGroupLock)
                {

                    if (mPoiGroupHierarchy != null && mPoiGroupHierarchy.Count > 0)
                    {
                        poiGroups.AddRange(mPoiGroupHierarchy);
                    }
                }
                return poiGroups;
            }
        }

        protected IWinXContent GetPOIGroupFromHierarchy(IClassification classification)
        {
            if (classification != null)
            {
                // Searches from the innermost group outward, under the lock like the properties
                // below.
                lock (openedPoiGroupLock)
                {
                    // Searching from the end finds the innermost match first, for example a level
                    // before the building that contains it.
                    for (int i = mPoiGroupHierarchy.Count - 1; i >= 0; i--)
                    {
                        if (classification.FullfilledBy(mPoiGroupHierarchy[i]))
                        {
                            return mPoiGroupHierarchy[i];
                        }
                    }
                }
            }
            return default(IWinXContent);
        }

        /// <summary>
        /// Each call fetches every POI group from the provider and scans them in order. The first
        /// group whose id equals id is returned, and null means no match.
        /// </summary>
        public IWinXContent GetPOIGroup(Guid id)
        {
            IPOIGroupClassification classification = mProvider.GetClassificationManager().GetPOIGroupClassification();
            DataProviderContentResult result = mProvider.GetContentObjects(classification) as DataProviderContentResult;
            if (result != null)
            {
                foreach (IWinXContent poiGroup in result.ResultList)
                {
                    var pgId = POIGroupID(poiGroup);
                    if (pgId.HasValue && pgId.Value.Equals(id))
                    {
                        return poiGroup;
                    }
                }
            }
            return default(IWinXContent);
        }

        private Guid? ParentID(IWinXContent content)
        {
            if (content != null)
            {
                IPOIGroupItemClassification poiGroupItemClassification = mProvider.GetClassificationManager().GetPOIGroupItemClassification();
                if (poiGroupItemClassification != null)
                {
                    Guid? parentId;
                    // Guid.Empty counts as having no parent, so content carrying an empty parent
                    // id is treated as a root.
                    if (poiGroupItemClassification.TryGetParentID(content, out parentId) && parentId.HasValue && parentId != Guid.Empty)
                    {
                        return parentId;
                    }
                }
            }
            return default(Guid?);
        }

        private Guid? POIGroupID(IWinXContent content)
        {
            if (content != null)
            {
                IPOIGroupClassification Classification = mProvider.GetClassificationManager().GetPOIGroupClassification();
                if (Classification != null)
                {
                    Guid? id;
                    // Guid.Empty counts as no id, so a group with an empty id is skipped by
                    // GetPOIGroup and can never be found there.
                    if (Classification.TryGetID(content, out id) && id.HasValue && id != Guid.Empty)
                    {
                        return id;
                    }
                }
            }
            return default(Guid?);
        }

        #endregion

        #region Event firing

        /// <summary>
        ///     Event that is called if a poi group is switched
        /// </summary>
        public event POIGroupNavigationEventHandler POIGroupSwitched;
        /// <summary>
        /// Fire switched event
        /// </summary>
        /// <param name="poiGroup"></param>
        private void OnPOIGroupSwitched(IWinXContent poiGroup)
        {
            // Handlers run synchronously and receive the group wrapped in a POIGroupEventItem;
            // with no subscribers, no item is created.
            if (this.POIGroupSwitched != null)
            {
                POIGroupEventItem item = new POIGroupEventItem() { POIGroup = poiGroup };
                this.POIGroupSwitched(item);
            }
        }
        #endregion

        private IDataProvider mProvider = null;

        // these highly complex member may be affected by concurreny and because of that, need to have a lock
        private List<IWinXContent> mPoiGroupHierarchy = null;
        private readonly object openedPoiGroupLock = new object();

        /// <summary>
        /// Holds the most recently opened level that has no parent id; ExitCurrentBuilding falls
        /// back to it when the building has no parent group.
        /// </summary>
        private IWinXContent mLastLevelOutSideOfBuilding = null;
    }
}
