using CYVIVEX.Content;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Object that describes the structural representation of content objects or subtrees.
    /// A view site could for example be specified to represent a file explorer or an folder object explorer.
    /// </summary>
    public abstract class ViewItem : BaseViewItem
    {
        /// <summary>
        /// Whether the children are taken from the cache during a full branch sync.
        /// </summary>
        protected bool Preloaded { get; set; }

        /// <summary>
        /// Converts an cyvivex content of a generic type into a content object.
        /// </summary>
        /// <param name="cyvivexContent">The content to convert.</param>
        /// <param name="environment">The environment to use for the original evaluation if the content is not loaded.</param>
        /// <returns>The content class.</returns>
        public static ContentClass ConvertToContentClass(IACMCyvivexContent cyvivexContent, CYVIVEXEnvironment environment)
        {
            // Resolution order: the linked origin if it is a content class, then the object
            // itself, then a lookup by meta class and UID, then a plain lookup by UID. Null input,
            // or no environment or data factory at the lookup stage, yields null.
            ContentClass origin = null;
            // is already linked to content class?
            if (cyvivexContent != null)
            {
                // An origin that is a content class takes priority, even when the object itself is
                // also a content class.
                if (cyvivexContent.OriginContent != null && cyvivexContent.OriginContent is ContentClass)
                {
                    origin = (ContentClass)cyvivexContent.OriginContent;
                }
                else if (cyvivexContent is ContentClass)
                {
                    origin = (ContentClass)cyvivexContent;
                }
                else if (environment != null && environment.CYVIVEXDataFactory() != null)
                { // no linkage to content object
                    // The meta class is looked up first so the factory can return the object under
                    // its specific meta class. A null meta class goes straight to the UID lookup.
                    MetaClass metaClass = environment.CYVIVEXDataFactory().MetaClass(cyvivexContent.MetaClassID);
                    if (metaClass != null)
                    {
                        var originObject = environment.CYVIVEXDataFactory().GetBaseObject(metaClass, cyvivexContent.UID);
                        if (originObject != null && originObject is ContentClass)
                        {
                            origin = (ContentClass)originObject;
                        }
                    }
                    // Also reached when the meta class is known but the typed lookup found
                    // nothing, or found something that is not a content object.
                    if (origin == null)
                    { // default behaviour
                        origin = environment.CYVIVEXDataFactory().ContentObject(cyvivexContent.UID);
                    }
                }
            }
            return origin;
        }

        /// <summary>
        /// Get meta class of a cyvivex content object.
        /// </summary>
        /// <param name="cyvivexContent">The content.</param>
        /// <param name="environment">The requesting environment.</param>
        /// <returns></returns>
        public static MetaClass GetMetaClassForCyvivexContent(IACMCyvivexContent cyvivexContent, CYVIVEXEnvironment environment)
        {
            // Null content yields null. Otherwise the meta class of the resolved content object is
            // preferred over the raw MetaClassID.
            MetaClass result = null;
            if (cyvivexContent != null)
            {
                if (cyvivexContent is ContentClass)
                {
                    result = ((ContentClass)cyvivexContent).MetaClass;
                }
                else
                {
                    ContentClass origin = ConvertToContentClass(cyvivexContent, environment);
                    if (origin != null)
                    {
                        result = origin.MetaClass;
                    }
                    else if (cyvivexContent.MetaClassID != Guid.Empty && environment != null && environment.CYVIVEXDataFactory() != null)
                    {
                        // Used only when no content object could be resolved. An empty MetaClassID
                        // is never looked up.
                        result = environment.CYVIVEXDataFactory().MetaClass(cyvivexContent.MetaClassID);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the targeted meta class of the structural content relation.
        /// </summary>
        /// <returns>
        /// The content type of gathering structural contents.
        /// </returns>
        public abstract MetaClass TargetMetaClass();

        /// <summary>
        /// Method that iterates over the view specification and evaluates the structural content direct content children.
        /// </summary>
        /// <param name="ownerObject">The object which is the representative owner object of the structural content children.</param>
        /// <returns>
        /// The collection of structural content children.
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected abstract CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollection(IACMCyvivexContent ownerObject);

        /// <summary>
        /// Method that iterates over the view specification and evaluates the direct content parents.
        /// </summary>
        /// <param name="childObject">The representative instance of a content object which is current child and parents are evaluated.</param>
        /// <returns>
        /// Returns parent objects of child.
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected abstract CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollection(IACMCyvivexContent childObject);

        /// <summary>
        /// Method that iterates over the view specification and evaluates the direct content children.
        /// </summary>
        /// <param name="ownerObject">The representative instance of a content object which is the current owner of view children.</param>
        /// <param name="viewInformation">The additional view information.</param>
        /// <returns>
        /// Returns children objects of owner.
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual CYVIVEXClassList<ContentClass> EvaluateBaseChildrenCollectionExt(IACMCyvivexContent ownerObject, IExtendedViewInformation viewInformation)
        {
            // The default ignores the view information, so a subclass that overrides only the
            // plain variant still takes effect through Children.
            return EvaluateBaseChildrenCollection(ownerObject);
        }

        /// <summary>
        /// Method that iterates over the view specification and evaluates the direct content parents.
        /// </summary>
        /// <param name="childObject">The representative instance of a content object which is current child and parents are evaluated.</param>
        /// <param name="viewInformation">The additional view information.</param>
        /// <returns>
        /// Returns parent objects of child.
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual CYVIVEXClassList<ContentClass> EvaluateBaseParentsCollectionExt(IACMCyvivexContent childObject, IExtendedViewInformation viewInformation)
        {
            // Same delegation as for children: the view information is dropped unless this method
            // is overridden.
            return EvaluateBaseParentsCollection(childObject);
        }

        /// <summary>
        /// Function that is applied to evaluation results of <see cref="P:EvaluateChildrenCollection()"/> in order to verify that a single entry
        /// may be used or not as part of evaluation result of <see cref="M:Children()"/>.
        /// </summary>
        /// <param name="child">The current child from evaluation results of <see cref="P:EvaluateChildrenCollection()"/>.</param>
        /// <returns>
        /// true, if child is filter out, otherwise false
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual bool FilterSingleChild(ContentClass child)
        {
            // Returning true removes the entry. By default only null entries are dropped.
            return child == null;
        }

        /// <summary>
        /// Function that is applied to evaluation results of <see cref="P:EvaluateChildrenCollection()"/> in order to verify that a single entry
        /// may be used or not as part of evaluation result of <see cref="M:Children()"/>.
        /// </summary>
        /// <param name="child">The current child from evaluation results of <see cref="P:EvaluateChildrenCollection()"/>.</param>
        /// <param name="viewInformation">The additional view information.</param>
        /// <returns>
        /// true, if child is filter out, otherwise false
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual bool FilterSingleChildExt(ContentClass child, IExtendedViewInformation viewInformation)
        {
            // Delegates so that an override of the plain filter still applies when Children passes
            // view information.
            return FilterSingleChild(child);
        }

        /// <summary>
        /// Function that is applied to evaluation results of <see cref="P:EvaluateParentsCollection()"/> in order to verify that a single entry
        /// may be used or not as part of evaluation result of <see cref="M:Parents()"/>.
        /// </summary>
        /// <param name="parent">The current parent from evaluation results of <see cref="P:EvaluateChildrenCollection()"/>.</param>
        /// <returns>
        /// true, if child is filter out, otherwise false
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual bool FilterSingleParent(ContentClass parent)
        {
            // true means the parent is left out. By default only nulls are dropped.
            return parent == null;
        }

        /// <summary>
        /// Function that is applied to evaluation results of <see cref="P:EvaluateParentsCollection()"/> in order to verify that a single entry
        /// may be used or not as part of evaluation result of <see cref="M:Parents()"/>.
        /// </summary>
        /// <param name="parent">The current parent from evaluation results of <see cref="P:EvaluateChildrenCollection()"/>.</param>
        /// <param name="viewInformation">The additional view information.</param>
        /// <returns>
        /// true, if child is filter out, otherwise false
        /// </returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual bool FilterSingleParentExt(ContentClass parent, IExtendedViewInformation viewInformation)
        {
            return FilterSingleParent(parent);
        }

        /// <summary>
        /// Method that evaluates the direct content children of an content object.
        /// </summary>
        /// <param name="contentObject">
        /// The parent object which children are of interest
        /// </param>
        /// <param name="fullBranchSync">If this method executed with the purpose of a full branchsync.</param>
        /// <param name="viewInfo">The additional view specific information.</param>
        /// <returns>
        /// The collection of children of content object.
        /// </returns>
        public virtual CYVIVEXClassList<ContentClass> Children(IACMCyvivexContent contentObject, bool fullBranchSync, IExtendedViewInformation viewInfo)
        {
            // Always returns a list, which is empty when evaluation yields null or every child is
            // filtered out.
            CYVIVEXClassList<ContentClass> enlist = new CYVIVEXClassList<ContentClass>();
           

            CYVIVEXClassList<ContentClass> evaluedChildren = null;
            // Cached children are used only when preloading is enabled and the call is part of a
            // full branch sync. Any other call evaluates the view afresh.
            if (Preloaded && fullBranchSync)
            {
                evaluedChildren = new CYVIVEXClassList<ContentClass>();
                // Items come from the cache keyed by the owner UID. They still pass through the
                // child filter below.
                evaluedChildren.AddRange(GetItemsFromCache(contentObject.UID));
            }
            else
            {
                evaluedChildren = EvaluateBaseChildrenCollectionExt(contentObject, viewInfo);
            }
          
            if (evaluedChildren != null)
            {
                foreach (ContentClass child in evaluedChildren)
                {
                    // The filter returns true for entries to drop, hence the negation.
                    if (!FilterSingleChildExt(child, viewInfo))
                    {
                        enlist.Add(child);
                    }
                }
            }
            return enlist;
        }

        /// <summary>
        /// Method that evaluates direct content parents of an content object.
        /// </summary>
        /// <param name="childObject">The child object of parent objects.</param>
        /// <param name="viewInfo">The additional view specific information.</param>
        /// <returns>
        /// The collection of content parents of content object.
        /// </returns>
        public virtual CYVIVEXClassList<ContentClass> Parents(IACMCyvivexContent childObject, IExtendedViewInformation viewInfo)
        {
            // Parents are never read from the cache. They are always evaluated and then filtered
            // like children.
            CYVIVEXClassList<ContentClass> enlist = new CYVIVEXClassList<ContentClass>();
            CYVIVEXClassList<ContentClass> evaluedParents = EvaluateBaseParentsCollectionExt(childObject, viewInfo);
            if (evaluedParents != null)
            {
                foreach (ContentClass parent in evaluedParents)
                {
                    if (!FilterSingleParentExt(parent, viewInfo))
                    {
                        enlist.Add(parent);
                    }
                }
            }
            return enlist;
        }
    }
}
