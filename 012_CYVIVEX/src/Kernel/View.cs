/*
 * Builds a navigable tree over content objects from a list of view items. Each item decides
 * whether it yields children or parents for a given object and finds them. The item list starts
 * with the inherited view's items, then the view's own items, loaded lazily and cached until
 * ReloadTemporaryData, then system items added at runtime. Children, parents and root objects pass
 * through overridable Evaluate methods and Validate hooks, and the hooks accept every element by
 * default; children and parents reached through several items are merged. AddElement and
 * RemoveElement delegate to the item whose target type is closest to the child's class. Preload
 * fills each item's cache and records timing in the ViewCacheState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Injection;
using CYVIVEX.Utility.Inheritance;

namespace CYVIVEX.Kernel
{
    /// <inheritdoc />
    public class View : ContentClass, IView, IInherit<View>
    {
        /// <summary>
        /// Separate locks guard the lazily loaded own items and the runtime system items, so the
        /// two lists are filled and read independently.
        /// </summary>
        private object viewItemLock       = new object();
        private object systemViewItemLock = new object();

        /// <summary />
        protected object cacheLock = new object();

        /// <summary />
        protected Dictionary<MetaClass, CYVIVEXClassList<RelationalObject>> m_referenceCache = new Dictionary<MetaClass, CYVIVEXClassList<RelationalObject>>();

        #region class specialization

        /// <summary />
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.VIEW);
        }

        #endregion

        #region CYVIVEXClass voridation 

        /// <summary />
        protected override void ReloadTemporaryData()
        {
            base.ReloadTemporaryData();
            // Clearing and nulling the list makes the next ViewItems call reload the own items
            // from the view-item relation; system items are left in place.
            lock (viewItemLock)
            {
                if (viewItems != null)
                {
                    viewItems.Clear();
                }
                viewItems = null;
            }
        }

        #endregion

        #region IInherit<View>

        /// <inheritdoc />
        public virtual View Inheritance
        {
            get { return GetLinkedObject(SystemStrings.INHERIT) as View; }
            set
            {
                // A value the validator rejects is ignored without notice, so the previous
                // inheritance stays set and the caller cannot tell from the setter whether it was
                // accepted.
                InheritanceValidator<View, View> validator = new InheritanceValidator<View, View>();
                if (validator.IsInheritanceHierarchyValid(this, value))
                {
                    SetLinkedObject(SystemStrings.INHERIT, value);
                }
            }
        }

        #endregion

        #region IView Members

        private List<IViewItem> viewItems;
        private List<IViewItem> m_systemViewItems;

        /// <inheritdoc />
        public virtual List<IViewItem> ViewItems()
        {
            // A new list is built on every call, so callers may change it without touching the
            // cached lists. Order is inherited items (recursively through the base view's own
            // inheritance), then own items, then system items; ProcessAddRemoveElement relies on
            // this order to break ties.
            List<IViewItem> rvList = new List<IViewItem>();
            if (Inheritance != null)
            {
                rvList.AddRange(Inheritance.ViewItems());
            }

            //load view items and take a local copy
            lock (viewItemLock)
            {
                // Own items are loaded once from the view-item relation; related objects that do
                // not implement IViewItem are dropped.
                if (viewItems == null)
                {
                    viewItems = new List<IViewItem>();
                    foreach (RelationalObject ro in RelatesTo(SystemObjects.RELATION_VIEW_ITEM).ConvertToViewItems())
                    {
                        if (ro is IViewItem)
                        {
                            viewItems.Add((IViewItem) ro);
                        }
                    }
                }
                rvList.AddRange(viewItems);
            }

            //load system viewItems and take a local copy
            lock (systemViewItemLock)
            {
                if (m_systemViewItems != null)
                {
                    rvList.AddRange(m_systemViewItems);
                }
            }

            return rvList;
        }

        /// <summary />
        internal virtual List<IViewItem> SystemViewItems()
        {
            List<IViewItem> rvList = new List<IViewItem>();
            // Returns a copy taken under the lock, so callers can iterate while other threads add
            // system items.
            lock (systemViewItemLock)
            {
                if (m_systemViewItems != null)
                {
                    rvList.AddRange(m_systemViewItems);
                }
            }

            return rvList;
        }

        /// <summary />
        internal virtual void AddSystemViewItem(IViewItem item)
        {
            lock (systemViewItemLock)
            {
                // An item already present is not added again, so registering the same item twice
                // leaves one entry.
                if (m_systemViewItems == null)
                {
                    m_systemViewItems = new List<IViewItem> {item};
                }
                else
                {
                    if (!m_systemViewItems.Contains(item))
                    {
                        m_systemViewItems.Add(item);
                    }
                }
            }
        }

        /// <inheritdoc />
        public virtual CYVIVEXClassList<VirtualViewItem> ChildItems(IACMCyvivexContent contentObject,
                                                                 bool fullBranchSync)
        {
            // Each suitable item is paired with the object in a VirtualViewItem, which
            // EvaluateChildrenCollection then asks for the actual children.
            CYVIVEXClassList<VirtualViewItem> rvList = new CYVIVEXClassList<VirtualViewItem>();
            foreach (IViewItem item in SuitableViewItems(contentObject, fullBranchSync))
            {
                rvList.Add(new VirtualViewItem(Environment, item, contentObject));
            }
            return rvList;

        }

        /// <summary>
        /// Ermittelt die anwendbaren ViewItems für den übergebenen parent.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="fullBranchSync"></param>
        /// <returns></returns>
        protected virtual List<IViewItem> SuitableViewItems(IACMCyvivexContent  parent,
                                                            bool fullBranchSync = false)
        {
           return SuitableViewItems(parent, null, fullBranchSync);
        }

        /// <summary>
        /// Ermittelt die anwendbaren ViewItems für den übergebenen parent und den optionale übergebenen child.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <param name="fullBranchSync"></param>
        /// <returns></returns>
        protected virtual List<IViewItem> SuitableViewItems(IACMCyvivexContent  parent,
                                                            ContentClass     child, 
                                                            bool             fullBranchSync = false)
        {
            List<IViewItem> result = new List<IViewItem>();
            foreach (IViewItem item in ViewItems())
            {
                // An item must accept the parent for child evaluation. When a child is given it
                // must also accept that child for parent evaluation, which is how
                // ProcessAddRemoveElement keeps only items that can link this particular pair.
                bool isAccepted = item.IsDefinedForChildsEvaluation(parent);

                if (isAccepted && (child != null))
                {
                    isAccepted = item.IsDefinedForParentsEvaluation(child);
                }

                if (isAccepted)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        ///   Liefert die Kindelemente im Kontext des aktuellen <see cref="View" />, die von dem übergebenen
        ///   <paramref name="contentObject" /> ausgehend ausgewertet werden.
        /// </summary>
        protected virtual CYVIVEXClassList<ContentClass> EvaluateChildrenCollection(IACMCyvivexContent  contentObject, bool fullBranchSync, IExtendedViewInformation viewInfo)
        {
            // A null object raises an assertion and yields an empty list instead of throwing.
            if (contentObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 12022, this);
                return new CYVIVEXClassList<ContentClass>();
            }

            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();

            //wende alle ViewItem-Objekten auf das übergebene Objekt an und füge die Ergebisse des Traversierens der Collection hinzu
            foreach (VirtualViewItem virtualItem in ChildItems(contentObject, fullBranchSync))
            {
                foreach (ContentClass content in virtualItem.Children(fullBranchSync, viewInfo))
                {
                    // AddUnique keeps a child reached through several items only once.
                    rvList.AddUnique(content);
                }
            }
            return rvList;
        }

        /// <summary>
        ///   Liefert die Eltern
        /// </summary>
        protected virtual CYVIVEXClassList<ContentClass> EvaluateParentsCollection(IACMCyvivexContent  contentObject, IExtendedViewInformation viewInfo)
        {
            if (contentObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 12020, this);
                return new CYVIVEXClassList<ContentClass>();
            }

            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();

            //wende alle ViewItem-Objekten auf das übergebene Objekt an und füge die Ergebisse des Traversierens der Collection hinzu
            foreach (IViewItem item in ViewItems())
            {
                // Parents are asked for item by item, without the VirtualViewItem wrapper used for
                // children; AddRangeUnique merges parents found by several items.
                if (item.IsDefinedForParentsEvaluation(contentObject))
                {
                    CYVIVEXClassList<ContentClass> parents = item.Parents(contentObject, viewInfo);
                    rvList.AddRangeUnique(parents);
                }
            }
            return rvList;
        }

        /// <summary>
        ///   Wertet die RootObjekte im Kontext der View aus.
        /// </summary>
        [Attributes.MethodCustomizing(true)]
        protected virtual Dictionary<Guid, ContentClass> EvaluateRootObjectsCollection()
        {
            // Direct roots from the root relation are entered first. Query results then add only
            // UIDs not yet present, so a direct root wins over the same object returned by a
            // query.
            Dictionary<Guid, ContentClass> result = new Dictionary<Guid, ContentClass>();
            CYVIVEXClassList<RelationalObject> rootObjects = RelatesTo(SystemObjects.RELATION_VIEW_ROOT);
            if (rootObjects != null)
            {
                foreach (ContentClass cl in rootObjects.ConvertToContents())
                {
                    result.Add(cl.UID, cl);
                }
            }

            //Query ausführen
            foreach (RelationalObject ro in RelatesTo(SystemObjects.RELATION_VIEW_ROOTQUERIES))
            {
                // Related objects that are not queries are ignored here.
                if (ro is IQuery)
                {
                    CYVIVEXClassList<ContentClass> queryResult =((IQuery)ro).Evaluate().ConvertToContents();
                    if (queryResult != null)
                    {
                        foreach (ContentClass queryResultItem in queryResult)
                        {
                            //only add new and unvailable items - we are going to add a new instance dictionary on every start. If the rebuild process has started - we will get an exception if this dictionary already contains the value.
                            if (!result.ContainsKey(queryResultItem.UID))
                            {
                                result.Add(queryResultItem.UID, queryResultItem);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///   Überprüft, ob ein Element aus der Childlist einer View entfernt werden darf.
        /// </summary>
        [Attributes.MethodCustomizing(true)]
        protected virtual bool ValidateSingleChildResult(ContentClass singleChildItem)
        {
            // Default hooks accept every element; overrides filter the lists built by
            // GetInternalChildren, Parents and RootObjects one element at a time.
            return true;
        }

        /// <summary>
        ///   Überprüft, ob ein Elemend der Parentliste einer View entfernt werden darf.
        /// </summary>
        [Attributes.MethodCustomizing(true)]
        protected virtual bool ValidateSingleParentResult(ContentClass singleParentItem)
        {
            return true;
        }

        /// <summary>
        ///   Überprüft, ob ein Element der Rootliste einer View angefügt werden darf.
        /// </summary>
        [Attributes.MethodCustomizing(true)]
        protected virtual bool ValidateSingleRootObject(ContentClass singleRootItem)
        {
            return true;
        }

        /// <summary>
        ///   Ermittelt die Kindelemente des übergebenen <paramref name="contentObject" />.
        /// </summary>
        /// <param name="contentObject"></param>
        /// <returns>
        ///   <see cref="CYVIVEXClassList{T}" />, die die ermittelten Kindelement beinhaltet.
        /// </returns>
        public virtual CYVIVEXClassList<ContentClass> Children(IACMCyvivexContent contentObject)
        {
            // Chains to the overload without branch sync and with no extended view information.
            return Children(contentObject, null);
        }

        ///<inheritdoc />
        public virtual CYVIVEXClassList<ContentClass> Children(IACMCyvivexContent  contentObject, 
                                                            bool fullBranchSync, 
                                                            IExtendedViewInformation viewInformation)
        {
            CYVIVEXClassList<ContentClass> list = GetInternalChildren(contentObject, fullBranchSync, viewInformation);
            return list;
        }

        ///<inheritdoc />
        public virtual CYVIVEXClassList<ContentClass> Children(IACMCyvivexContent contentObject, 
                                                            IExtendedViewInformation viewInformation)
        {
            return Children(contentObject, false, viewInformation);
        }

        /// <summary>
        ///   The children of <paramref name="contentObject" /> in view order: sorted items by group and
        ///   order id first, then by display strings; each entry carries the item's group and order id
        ///   (0 for items that are not sorted items).
        /// </summary>
        public virtual List<ViewSortInformation> SortedChildren(IACMCyvivexContent contentObject)
        {
            // The comparer alone sets the order; the entries built afterwards only record each
            // child's group and order id.
            List<ContentClass> children = Children(contentObject).ToList();
            children.Sort(new CYVIVEX.Kernel.Comparer.SortedItemComparer());

            List<ViewSortInformation> result = new List<ViewSortInformation>();
            foreach (ContentClass child in children)
            {
                CYVIVEX.Kernel.Classification.ISortedItem sorted = child as CYVIVEX.Kernel.Classification.ISortedItem;
                result.Add(new ViewSortInformation(child, sorted != null ? sorted.GROUPID : 0, sorted != null ? sorted.ORDERID : 0));
            }
            return result;
        }

        /// <inheritdoc />
        public virtual CYVIVEXClassList<ContentClass> ChildrenForBranchSync(IACMCyvivexContent contentObject, IExtendedViewInformation viewInfo)
        {
            // Same as Children, except that the items are asked for a full branch sync.
            return Children(contentObject, true, viewInfo);
        }

        private CYVIVEXClassList<ContentClass> GetInternalChildren(IACMCyvivexContent  contentObject,
                                                                bool             fullBranchSync,
                                                                IExtendedViewInformation viewInformation)
        {
            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();
            // Evaluation and filtering are split: the overridable EvaluateChildrenCollection
            // gathers the raw children, and ValidateSingleChildResult then drops single ones.
            CYVIVEXClassList<ContentClass> unCheckedResults = EvaluateChildrenCollection(contentObject, fullBranchSync, viewInformation);
            if (unCheckedResults != null)
            {
                foreach (ContentClass singleChildItem in unCheckedResults)
                {
                    if (ValidateSingleChildResult(singleChildItem))
                    {
                        rvList.Add(singleChildItem);
                    }
                }
            }
            return rvList;
        }

        /// <summary>
        ///   Ermittelt die Parents des übergebene <paramref name="contentObject" /> im Kontext dieses <see cref="View" />
        ///   .
        /// </summary>
        /// <param name="contentObject"></param>
        /// <param name="viewInfo"></param>
        /// <returns>
        ///   <see cref="CYVIVEXClassList{T}" /> , die die ermittelten Parentelemente beinhaltet.
        /// </returns>
        public virtual CYVIVEXClassList<ContentClass> Parents(IACMCyvivexContent  contentObject, IExtendedViewInformation viewInfo)
        {
            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();
            CYVIVEXClassList<ContentClass> unCheckedResults = EvaluateParentsCollection(contentObject, viewInfo);
            if (unCheckedResults != null)
            {
                foreach (ContentClass singleParentItem in unCheckedResults)
                {
                    if (ValidateSingleParentResult(singleParentItem))
                    {
                        rvList.Add(singleParentItem);
                    }
                }
            }
            return rvList;
        }

        /// <summary>
        /// The root objects with their place in the view (one group, in the order found).
        /// </summary>
        public virtual List<ViewSortInformation> SortedRootObjects()
        {
            List<ViewSortInformation> result = new List<ViewSortInformation>();
            foreach (ContentClass root in RootObjects())
            {
                // result.Count before adding is the entry's position, so three roots get order ids
                // 0, 1 and 2, all in group 0.
                result.Add(new ViewSortInformation(root, 0, result.Count));
            }
            return result;
        }

        /// <summary>
        ///   Evaluates all <see cref="ContentClass" />-instances that qualify as root-item for the given view.
        /// </summary>
        public virtual CYVIVEXClassList<ContentClass> RootObjects()
        {
            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();
            // Inherited roots come before the view's own, mirroring ViewItems. This view's
            // validation hook is applied only to its own roots; inherited ones were already
            // filtered by the base view's RootObjects.
            if (Inheritance != null)
            {
                rvList.AddRange(Inheritance.RootObjects());
            }

            Dictionary<Guid, ContentClass> unCheckedResults = EvaluateRootObjectsCollection();
            if (unCheckedResults != null)
            {
                foreach (KeyValuePair<Guid, ContentClass> kvp in unCheckedResults)
                {
                    if (ValidateSingleRootObject(kvp.Value))
                    {
                        rvList.Add(kvp.Value);
                    }
                }
            }
            return rvList;
        }

        /// <summary>
        ///   Gibt im Kontext der View dieMetaClassen zurück, die an der aktuellen Node als Child-Node angelegt werden
        ///   können
        /// </summary>
        public virtual CYVIVEXClassList<MetaClass> PossibleChildMetaClasses(MetaClass parentMetaClass)
        {
            CYVIVEXClassList<MetaClass> rvList = new CYVIVEXClassList<MetaClass>();
            foreach (IViewItem item in ViewItems())
            {
                // Items of the two handled kinds contribute their target type when the parent
                // class derives from the type they are defined for; any other IViewItem kind
                // contributes nothing.
                if (item is RelatedViewItem)
                {
                    if (parentMetaClass.IsDerivateOf(((RelatedViewItem)item).DefinedMetaClass))
                    {
                        rvList.Add(((RelatedViewItem)item).TargetMetaClass());
                    }
                }
                if (item is ViewItem_oldTechnique)
                {
                    if (parentMetaClass.IsDerivateOf(((ViewItem_oldTechnique)item).DefinedMetaClass))
                    {
                        rvList.Add(((ViewItem_oldTechnique)item).TargetMetaClass());
                    }
                }
            }
            return rvList;
        }

        /// <inheritdoc />
        public virtual bool AddElement(ContentClass owner,
                                       ContentClass child)
        {
            return ProcessAddRemoveElement(owner, child, true);
        }

        /// <inheritdoc />
        public virtual bool RemoveElement(ContentClass owner,
                                          ContentClass child)
        {
            return ProcessAddRemoveElement(owner, child, false);
        }

        private bool ProcessAddRemoveElement(ContentClass owner,
                                             ContentClass child,
                                             bool         addItem)
        {
            // A null owner or child, or a missing meta class on either, raises an assertion and
            // returns false before any item is asked.
            if (owner == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 12024, this);
                return false;
            }

            if (child == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 12025, this);
                return false;
            }

            if (owner.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 12026, this);
                return false;
            }

            if (child.MetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 12027, this);
                return false;
            }

            // Candidate items are keyed by the inheritance depth from the child's class to each
            // item's target type. Items whose target is outside the child's hierarchy are skipped,
            // and at equal depth the first item in ViewItems order wins. Items are then tried from
            // the lowest depth up: with items at depths 0 and 2, the depth-0 item goes first, and
            // the depth-2 item only if that one returns false.
            Dictionary<int, IViewItem> items = new Dictionary<int, IViewItem>();
            foreach (IViewItem item in SuitableViewItems(owner, child))
            {
                if (child.MetaClass.CalculateInheritanceDepth(item.TargetMetaClass(), out var inheratanceDepth))
                {
                    if (!items.ContainsKey(inheratanceDepth))
                    {
                        items.Add(inheratanceDepth, item);
                    }
                }
            }

            foreach (var kvp in items.OrderBy(vi => vi.Key))
            {
                // The first item that reports success ends the search with true. If none succeeds,
                // including when no item qualified, the result is false.
                if (addItem)
                {
                    if (!kvp.Value.AddElement(owner, child))
                    {
                        continue;
                    }

                    return true;
                }
                else
                {
                    if (kvp.Value.RemoveElement(owner, child))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region IViewCache Members

        /// <summary></summary>
        public virtual void Preload(ViewCacheState state)
        {
            // Each item is preloaded in turn under this view's cacheLock, so through this view
            // only one item fills its cache at a time.
            foreach (IViewItem item in ViewItems())
            {
                Service.DTO.V360.PreloadViewItemInfo info = new Service.DTO.V360.PreloadViewItemInfo();
                // An info record is added for every item, so items that skip preloading still
                // appear in the state, without start and finish times being set.
                info.Item = item as IBaseClass;

                lock (cacheLock)
                {
                    if (item.ProvidesPreloading(state))
                    {
                        info.SupportsPreloading = true;

                        // ViewItem instances are logged by Name, any other item by ToString.
                        string strName = (item is ViewItem) ? ((ViewItem) item).Name : item.ToString();

                        CYVIVEXKernel.LogVerbose(System.Reflection.MethodBase.GetCurrentMethod(),
                                              30001, "Preload. Start -> " + strName, this);

                        info.Started = DateTime.Now;
                        item.Preload(state);

                        info.Finished = DateTime.Now;
                        // The item count is read from CacheSize after the item has finished its
                        // preload.
                        info.Items = item.CacheSize();

                        CYVIVEXKernel.LogVerbose(System.Reflection.MethodBase.GetCurrentMethod(),
                                              30002, "Preload. Finished -> " + strName, this);
                    }
                }

                // With a null state the items are still preloaded, but no info is recorded.
                state?.AddPreLoadInfo(info);
            }
        }
        #endregion
    }
}
