/*
 * Turns one stored Relationship into a level of a view hierarchy. Children and parents of a
 * content object are read from the relationship's links, in a direction set by
 * EvaluateRelationReverse, and AddElement and RemoveElement create or delete those links. The same
 * flag decides which side of the relationship is the target type, which object holds a new link,
 * and which GUID column is the parent key when Preload fills the cache. Preload first gathers all
 * instances of the target type by UID, then walks every relation data record and caches each
 * matching child under its parent UID. Once Preloaded is set, AddElement and RemoveElement keep
 * that cache in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Service.DTO.V360;

namespace CYVIVEX.Kernel
{
    /// <inheritdoc />
    public class RelationViewItem : RelatedViewItem, IViewItem
    {
        /// <summary>
        /// Column keys read from each RelationData record during Preload; which of the two is the
        /// parent key depends on EvaluateRelationReverse.
        /// </summary>
        private const string LEFT  = "LEFTUID";
        private const string RIGHT = "RIGHTUID";

        #region class specialization

        /// <summary />
        public new static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment?.GetSystemMetaClass(SystemObjects.VIEWITEM_RELATION);
        }

        #endregion

        /// <summary>
        /// Property to access the encapsulated relationship that represent the basis for a hierarchic child collection.
        /// </summary>
        [Category("ViewItem")]
        public virtual Relationship Relationship
        {
            // A linked object of another type reads as null, and every method here treats null as
            // having no relationship: empty child and parent lists, false from AddElement and
            // RemoveElement, and no preloading.
            get { return GetLinkedObject(SystemStrings.RELATION) as Relationship; }
            set { SetLinkedObject(SystemStrings.RELATION, value); }
        }

        #region helper

        /// <summary>
        /// Picks the link direction from two flags: when they are equal, RelatesFrom of the object
        /// is used, otherwise RelatesTo. Traced: children of a forward item (reverse false,
        /// children true) come from RelatesTo, children of a reverse item from RelatesFrom, and
        /// parents flip each case. Only ContentClass entries are kept, and a null relation gives an
        /// empty list.
        /// </summary>
        private CYVIVEXClassList<ContentClass> GetRelatedObjects(ContentClass    contentObject,
                                                              Relationship    relation,
                                                              bool            evaluateRelationReverse,
                                                              bool            calculatChildren)
        {
            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();
            if (relation != null)
            {
                if (!(evaluateRelationReverse ^ calculatChildren))
                {
                    rvList.AddRange(contentObject.RelatesFrom(relation).OfType<ContentClass>());
                }
                else
                {
                    rvList.AddRange(contentObject.RelatesTo(relation).OfType<ContentClass>());
                }
            }

            return rvList;
        }

        #endregion

        #region IViewItem

        /// <summary>
        ///   Evaluate the type of elements that are referenced by this <see cref="RelationViewItem" />.
        /// </summary>
        /// <returns>MetaClass that represent the chil type of this <see cref="RelationViewItem" />.</returns>
        public override MetaClass TargetMetaClass()
        {
            Relationship rel = Relationship;
            if (rel != null)
            {
                // The child type follows the same direction rule as the links: a reverse item
                // hands out the left side of the relationship, a forward item the right side.
                // GetTargetIntances makes the same choice, so preloaded children are of this type.
                if (EvaluateRelationReverse)
                {
                    return rel.TargetTypeLeft;
                }
                else
                {
                    return rel.TargetTypeRight;
                }
            }

            return null;
        }

        #endregion

        #region IHierarchicViewItem Members method overwrite

        /// <summary></summary>
        [MethodCustomizing(true)]
        protected override CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollection(IACMCyvivexContent ownerObject)
        {
            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();
            ContentClass contentObject = ConvertToContentClass(ownerObject);
            // An owner that cannot be converted to ContentClass yields an empty list rather than
            // an error.
            if (contentObject != null)
            {
                rvList.AddRange(GetRelatedObjects(contentObject, Relationship, EvaluateRelationReverse, true));
            }
            return rvList;
        }

        /// <summary></summary>
        [MethodCustomizing(true)]
        protected override CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollection(IACMCyvivexContent childObject)
        {
            CYVIVEXClassList<ContentClass> rvList = new CYVIVEXClassList<ContentClass>();
            ContentClass contentObject = ConvertToContentClass(childObject);
            if (contentObject != null)
            {
                // Passing false selects the opposite link direction to the children case, so a
                // parent found here lists the given object among its children.
                rvList.AddRange(GetRelatedObjects(contentObject, Relationship, EvaluateRelationReverse, false));
            }
            return rvList;
        }

        /// <summary></summary>
        public virtual bool AddElement(ContentClass owner,
                                       ContentClass child)
        {
            // A null owner or child raises an assertion and returns false before any link is
            // touched. A false result also comes back when no relationship is set, which lets
            // View.ProcessAddRemoveElement try its next candidate item.
            if (owner == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10194, this);
                return false;
            }

            if (child == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10195, this);
                return false;
            }

            Relationship rel = Relationship;
            if (rel != null)
            {
                // Forward items store the link on the owner and reverse items on the child,
                // matching the side GetRelatedObjects reads children from.
                if (EvaluateRelationReverse)
                {
                    child.AddRelation(rel, owner);
                }
                else
                {
                    owner.AddRelation(rel, child);
                }

                // The cache only changes while preloaded, and it is keyed by the owner UID, the same
                // parent key Preload uses. RemoveElement takes the child out again.
                if (Preloaded)
                {
                    AddToCache(owner.UID, child);
                }
                return true;
            }
            return false;
        }

        /// <summary></summary>
        public virtual bool RemoveElement(ContentClass owner,
                                          ContentClass child)
        {
            if (owner == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10196, this);
                return false;
            }

            if (child == null)
            {
                CYVIVEXKernel.ThrowAssertion(System.Reflection.MethodBase.GetCurrentMethod(), 10197, this);
                return false;
            }

            Relationship rel = Relationship;
            if (rel != null)
            {
                // Mirrors AddElement: the link is removed from whichever side AddElement stored it
                // on, and the child from the cache under the owner UID.
                bool removed;
                if (EvaluateRelationReverse)
                {
                    removed = child.RemoveRelation(rel, owner);
                }
                else
                {
                    removed = owner.RemoveRelation(rel, child);
                }

                // The cache changes only when the link was actually removed, so a failed removal
                // leaves the cached children as they were.
                if (removed && Preloaded)
                {
                    RemoveFromCache(owner.UID, child);
                }
                return removed;
            }
            return false;
        }

        #endregion

        #region IViewCache Members

        /// <summary />
        public override bool ProvidesPreloading(ViewCacheState state)
        {
            // Preloading depends only on a relationship being set; the state is not consulted.
            return (Relationship != null);
        }

        /// <summary />
        [MethodCustomizing(true)]
        protected virtual CYVIVEXClassList<RelationData> PreloadBaseRelationDataCollection(ViewCacheState state)
        {
            // Null when there is no relationship or it has no data class; Preload then caches
            // nothing but still marks the item as preloaded.
            if ((Relationship != null) && (Relationship.DataMetaClass != null))
            {
                return Relationship.DataMetaClass.AllInstances().ConvertToRelationData();
            }
            return null;
        }

        /// <summary />
        [MethodCustomizing(true)]
        protected virtual CYVIVEXClassList<ContentClass> PreloadBaseChildrenCollection(ViewCacheState state, MetaClass metaClass)
        {
            // metaClass is null when no relationship is set, which makes GetTargetIntances return
            // an empty dictionary.
            if (metaClass != null)
            {
                return metaClass.AllInstances().ConvertToContents();
            }
            return null;
        }

        /// <summary />
        public override void Preload(ViewCacheState state)
        {
            base.Preload(state);

            if (ProvidesPreloading(state))
            {
                // Target instances are gathered before cacheLock is taken, so only the walk over
                // relation data and the cache writes run under the lock.
                var targetInstances = GetTargetIntances(state);

                lock (cacheLock)
                {
                    CYVIVEXClassList<RelationData> relationData = PreloadBaseRelationDataCollection(state);
                    if (relationData != null)
                    {
                        foreach (RelationData data in relationData)
                        {
                            Guid parentUid = Guid.Empty;
                            Guid childUid = Guid.Empty;

                            bool resultUid;

                            // Forward records map LEFTUID to the parent and RIGHTUID to the child,
                            // and reverse records swap them, matching the side AddElement writes.
                            // A record missing either GUID is skipped; when the first lookup fails
                            // the second is not read. A record whose child is not an instance of
                            // the target type is also skipped, so links to other types never reach
                            // the cache.
                            if (!EvaluateRelationReverse)
                            {
                                resultUid = BaseViewItem.TryGetGuidValue(data, LEFT, out parentUid)
                                            && BaseViewItem.TryGetGuidValue(data, RIGHT, out childUid);
                            }
                            else
                            {
                                resultUid = BaseViewItem.TryGetGuidValue(data, RIGHT, out parentUid)
                                            && BaseViewItem.TryGetGuidValue(data, LEFT, out childUid);
                            }

                            if (resultUid && targetInstances.TryGetValue(childUid, out var child))
                            {
                                AddToCache(parentUid, child);
                            }
                        }
                    }
                }

                // Set after the loop even when no relation data was found, so from here on
                // AddElement and RemoveElement update the cache.
                Preloaded = true;
            }
        }

        /// <summary>
        /// Builds a UID lookup of all instances of the target type. When two entries share a UID
        /// the first is kept, and entries that are not ContentClass are dropped.
        /// </summary>
        private Dictionary<Guid, ContentClass> GetTargetIntances(ViewCacheState state)
        {
            var targetInstances = new Dictionary<Guid, ContentClass>();

            MetaClass metaClass = null;

            if (Relationship != null)
            {
                if (EvaluateRelationReverse)
                {
                    metaClass = Relationship.TargetTypeLeft;
                }
                else
                {
                    metaClass = Relationship.TargetTypeRight;
                }
            }

            var result = PreloadBaseChildrenCollection(state, metaClass);
            if (result != null)
            {
                foreach (RelationalObject relationalObject in result)
                {
                    if ((relationalObject is ContentClass) &&
                        !targetInstances.ContainsKey(relationalObject.UID))
                    {
                        targetInstances.Add(relationalObject.UID, (ContentClass) relationalObject);
                    }
                }
            }

            return targetInstances;
        }

        #endregion
    }
}
