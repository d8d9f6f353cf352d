using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CYVIVEX.Kernel.Attributes;
using CYVIVEX.Content;
using CYVIVEX.Content.ACM;

namespace CYVIVEX.Kernel
{
    /// <summary>
    /// Object that describes the structural representation of content objects or subtrees.
    /// A view site could for example be specified to represent a file explorer or an folder object explorer.
    /// </summary>
    public class ViewItem_oldTechnique : BaseViewItem, IViewItem
    {
        /// <summary>
        /// A null environment yields null instead of a lookup.
        /// </summary>
        public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
        {
            return environment != null ? environment.GetSystemMetaClass(SystemObjects.VIEWITEM_OLD_TECHNIQUE) : null;
        }
        /// <summary>
        /// The targeted meta class of the view relation.
        /// </summary>
        public virtual MetaClass DefinedMetaClass
        {
            get
            {
                // Null when nothing is linked or the link is not a meta class.
                BaseClass linked = GetLinkedObject(SystemStrings.DEFMETACLASS);
                if (linked != null && linked is MetaClass)
                {
                    return (MetaClass)linked;
                }
                return null;
            }
        }

        /// <summary>
        /// The relationship representing the structural association.
        /// </summary>
        public virtual Relationship RelationShip
        {
            get
            {
                // Null when nothing is linked or the link is not a relationship.
                // Relationship-based evaluation then yields no objects.
                BaseClass linked = GetLinkedObject(SystemStrings.RELATION);
                if (linked != null && linked is Relationship)
                {
                    return (Relationship)linked;
                }
                return null;
            }
        }

        /// <summary>
        /// Reference property name of <see cref="DefinedMetaClass"/> used as structural 1:1 or 1:n relation.
        /// </summary>
        /// <seealso cref="MetaReference"/>
        /// <seealso cref="P:EvaluateRelationReverse"/>
        public virtual string ReferenceName
        {
            get
            {
                BaseProperty p;
                // Returns an empty string, never null, when the property is missing or null.
                // Callers rely on this for Length checks and to choose reference mode over
                // relationship mode.
                if (TryGetSystemProperty(SystemStrings.REFERENCE, typeof(Property<string>), out p) && !p.IsNull())
                    return (string)p.GetValue();
                return "";
            }
        }

        /// <summary>
        /// Configures the reference or relationship evaluation in a reverse way
        /// for another semantic (structural) association.
        /// </summary>
        public virtual bool EvaluateRelationReverse
        {
            get
            {
                BaseProperty p;
                // A missing system property counts as false, that is, forward evaluation.
                return TryGetSystemProperty(SystemStrings.REVERSE, typeof(Property<bool>), out p) && (bool)p.GetValue();
            }
        }

        /// <summary>
        /// Gets the reference objects in regard to the current configuration (relation among two cyvivex content instances).
        /// </summary>
        /// <param name="contentObject">Gets this cyvivex content instance according to <see cref="P:EvaluateRelationReverse"/>.</param>
        /// <param name="referenceName">Name of the reference.</param>
        /// <param name="evaluateRelationReverse">if set to <c>true</c> [evaluate relation reverse].</param>
        /// <param name="evaluateChildren">if set to <c>true</c> [evaluate children].</param>
        /// <returns>
        /// Content class instance according to <see cref="P:EvaluateRelationReverse"/> with specific reference name.
        /// </returns>
        private CYVIVEXClassList<ContentClass> GetReferenceObjects(ContentClass contentObject, string referenceName, bool evaluateRelationReverse, bool evaluateChildren)
        {
            // An empty reference name gives an empty list. The result is never null.
            CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();
            if (!string.IsNullOrEmpty(referenceName))
            {
                // When exactly one flag is set (forward children or reverse parents), the
                // reference sits on contentObject and points at the wanted object. When both flags
                // are set or both are clear, the wanted objects hold the reference themselves and
                // are searched among the objects referencing contentObject.
                if (evaluateRelationReverse ^ evaluateChildren)
                {
                    BaseClass linked = contentObject.GetLinkedObject(referenceName);
                    if (linked != null && linked is ContentClass)
                        ret.Add((ContentClass)linked);
                }
                else
                {
                    MetaClass theMetaClass;
                    // Reverse children must be of the target type. Forward parents must be of the
                    // defined meta class.
                    if (evaluateChildren)
                        theMetaClass = this.TargetMetaClass();
                    else
                        theMetaClass = this.DefinedMetaClass;

                    // Only content objects are kept from the referencing objects.
                    CYVIVEXClassList<BaseClass> references = contentObject.ReferencedByObjects(theMetaClass);
                    if (references != null)
                        ret.AddRange(references.OfType<ContentClass>());
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the related objects in regard to the current configuration (relation among two cyvivex content instances).
        /// </summary>
        /// <param name="contentObject">Gets this cyvivex content instance according to <see cref="P:EvaluateRelationReverse"/>.</param>
        /// <param name="relation">The relation / relationship which defines the semantic association among two cyvivex content instances.</param>
        /// <param name="evaluateRelationReverse">if set to <c>true</c> [evaluate relation reverse].</param>
        /// <param name="calculatChildren">if set to <c>true</c> [calculat children].</param>
        /// <returns>
        /// Content class instance according to <see cref="P:EvaluateRelationReverse"/> with specific relation.
        /// </returns>
        private CYVIVEXClassList<ContentClass> GetRelatedObjects(ContentClass contentObject, Relationship relation, bool evaluateRelationReverse, bool calculatChildren)
        {
            CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();
            // A null relationship gives an empty list. Equal flags (reverse children, forward
            // parents) read RelatesFrom. Mixed flags (forward children, reverse parents) read
            // RelatesTo.
            if (relation != null)
            {
                // children  and EvaluateRelationReverse |  top-down-reverse
                // parent   and EvaluateRelationReverse  |  bottom-up-normal
                if (!(evaluateRelationReverse ^ calculatChildren))
                    ret.AddRange(contentObject.RelatesFrom(relation).OfType<ContentClass>());
                else
                    ret.AddRange(contentObject.RelatesTo(relation).OfType<ContentClass>());
            }
            return ret;
        }

        /// <summary>
        /// Method that evaluates the children collection of a content object according to the current view definition (DefinedMetaClass, MetaReference and Relation).
        /// </summary>
        /// <param name="ownerObject">The owning object in this case represented as cyvivex content instance which is used as evaluation base.</param>
        /// <returns>The children according to defined view.</returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual CYVIVEXClassList<ContentClass> EvaluateChildrenCollection(ContentClass ownerObject)
        {
            CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();
            // A non-empty reference name takes precedence. The relationship is used only when no
            // reference is configured.
            string refName = ReferenceName;

            // meta reference
            if (!string.IsNullOrEmpty(refName))
            {
                // All candidates are gathered first and narrowed below.
                ret.AddRange(GetReferenceObjects(ownerObject, refName, this.EvaluateRelationReverse, true));

                // apply filter for bi-directional references
                CYVIVEXClassList<ContentClass> retFiltered = new CYVIVEXClassList<ContentClass>();
                foreach (ContentClass subItem in ret)
                {
                    // Despite its name, true here keeps the entry. In forward mode every entry is
                    // kept. In reverse mode an entry survives only if its own reference property
                    // is a Guid equal to the owner UID, so objects that reference the owner
                    // through another property are left out.
                    bool ignoreEntry = true;
                    if (this.EvaluateRelationReverse)
                    {
                        BaseProperty referenceProp;
                        ignoreEntry = (subItem.TryGetProperty(refName, out referenceProp) && referenceProp is GuidProperty
                                                && (referenceProp as GuidProperty).Value == ownerObject.UID);
                    }

                    if (ignoreEntry)
                    {
                        retFiltered.Add(subItem);
                    }
                }
                return retFiltered;
            }
            // relation 
            ret.AddRange(GetRelatedObjects(ownerObject, RelationShip, this.EvaluateRelationReverse, true));
            return ret;
        }

        /// <summary>
        /// Method that evaluates the parent collection of a content object according to the current view definition (DefinedMetaClass, MetaReference and Relation).
        /// </summary>
        /// <param name="childObject">The representative instance of a cyvivex content which is instantiated as evaluation base for <see cref="M:Parents()"/> evaluation.</param>
        /// <returns>The parents according to defined view.</returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual CYVIVEXClassList<ContentClass> EvaluateParentsCollection(ContentClass childObject)
        {
            CYVIVEXClassList<ContentClass> ret = new CYVIVEXClassList<ContentClass>();
            // Same precedence as for children: the reference wins over the relationship. Parents
            // get no extra property filter.
            string refName = ReferenceName;

            // meta reference
            if (!string.IsNullOrEmpty(refName))
            {
                ret.AddRange(GetReferenceObjects(childObject, refName, this.EvaluateRelationReverse, false));
            }
            else
            {
                // relation 
                ret.AddRange(GetRelatedObjects(childObject, RelationShip, this.EvaluateRelationReverse, false));
            }
            return ret;
        }

        /// <summary>
        /// Method to override in specialized classes if specific validation is required.
        /// </summary>
        /// <param name="singleChildItem">The single child content object from <see cref="M:EvaluateChildrenCollection(ContentClass ownerObject)"/> result.</param>
        /// <returns>true, if validation succeeded</returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual bool ValidateSingleChildResult(ContentClass singleChildItem)
        {
            // The default accepts every child, including null entries.
            return true;
        }

        /// <summary>
        /// Method to override in specialized classes if specific validation is required.
        /// </summary>
        /// <param name="singleParentItem">The single parent content object from <see cref="EvaluateParentsCollection(ContentClass)"/> result.</param>
        /// <returns>true, if validation succeeded</returns>
        [MethodCustomizing(allowOverride: true)]
        protected virtual bool ValidateSingleParentResult(ContentClass singleParentItem)
        {
            return true;
        }

        /// <summary>
        /// Method that evaluates the children according to current view configuration.
        /// </summary>
        /// <param name="contentObject">The representative instance of a cyvivex content which is instantiated as evaluation base for <see cref="M:Children()"/> evaluation.</param>
        /// <param name="fullBranchSync">If this method executed with the purpose of a full branchsync.</param>
        /// <param name="viewInfo">The additional view specific information.</param>
        /// <returns>Children of cyvivex content according to defined view.</returns>
        public virtual CYVIVEXClassList<ContentClass> Children(IACMCyvivexContent contentObject, bool fullBranchSync, IExtendedViewInformation viewInfo)
        {
            // Always returns a list. It is empty when the content cannot be resolved to a content
            // object or evaluation returns null.
            CYVIVEXClassList<ContentClass> result = new CYVIVEXClassList<ContentClass>();
            // The input is resolved to a content object first, because evaluation works on
            // ContentClass.
            ContentClass convertedContentObject = ViewItem.ConvertToContentClass(contentObject, Environment);
            if (convertedContentObject != null)
            {
                CYVIVEXClassList<ContentClass> value = EvaluateChildrenCollection(convertedContentObject);
                if (value != null)
                {
                    foreach (ContentClass resultClass in value)
                    {
                        if (this.ValidateSingleChildResult(resultClass))
                        {
                            result.Add(resultClass);
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Method that evaluates the parent elements of an cyvivex content instance.
        /// </summary>
        /// <param name="contentObject">The cyvivex content instance to get the parent instances.</param>
        /// <param name="viewInfo">The additional view specific information.</param>
        /// <returns>
        /// Parents objects of cyvivex content according to (current) defined view.
        /// </returns>
        public virtual CYVIVEXClassList<ContentClass> Parents(IACMCyvivexContent contentObject, IExtendedViewInformation viewInfo)
        {
            // Mirrors Children: resolve, evaluate, then keep what passes validation.
            CYVIVEXClassList<ContentClass> result = new CYVIVEXClassList<ContentClass>();
            ContentClass convertedContentObject = ViewItem.ConvertToContentClass(contentObject, Environment);
            if (convertedContentObject != null)
            {
                CYVIVEXClassList<ContentClass> value = EvaluateParentsCollection(convertedContentObject);
                if (value != null)
                {
                    foreach (ContentClass resultClass in value)
                    {
                        if (this.ValidateSingleParentResult(resultClass))
                        {
                            result.Add(resultClass);
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Adds an element directly without usage of the defining meta class, meta reference or relation.
        /// </summary>
        /// <param name="contentObject">The parent object which element should be added.</param>
        /// <param name="element">The element which will be added as child of parent object.</param>
        /// <returns>
        ///   <c>true</c> if the specified element is added successfully; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool AddElement(ContentClass contentObject, ContentClass element)
        {
            // A null owner is reported and rejected before any link is attempted.
            if (contentObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), CYVIVEXError.ViewItemSpecializationAddElementContentObjectNull, this);
                return false;
            }

            try
            {
                // Same precedence as in evaluation: with a reference name set, the relationship is
                // not used.
                string refName = this.ReferenceName;
                // meta reference
                if (refName.Length > 0)
                {
                    if (!this.EvaluateRelationReverse)
                    { // content object to child
                        // Forward mode stores the child in the owner's reference and reports
                        // success without reading the link back.
                        contentObject.SetLinkedObject(refName, element);
                        return true;
                    }
                    else
                    { // child to parent
                        // Reverse mode stores the owner in the child's reference. Success is
                        // confirmed by reading the link back.
                        element.SetLinkedObject(refName, contentObject);
                        return element.GetLinkedObject(refName).Equals(contentObject);
                    }
                }
                else if (element == null)
                {
                    // This null check on element applies only to the relationship path.
                    CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), CYVIVEXError.ViewItemSpecializationAddElementElementObjectNull, this);
                    return false;
                }
                else
                {
                    // relation
                    Relationship relation = RelationShip;
                    // Without a configured relationship nothing is linked and false is returned.
                    if (relation != null)
                    {
                        // The side that carries the relation mirrors the direction used when
                        // reading children back.
                        if (this.EvaluateRelationReverse)
                        {
                            element.AddRelation(relation, contentObject);
                        }
                        else
                        {
                            contentObject.AddRelation(relation, element);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while linking is logged and reported as false instead of
                // propagating.
                CYVIVEXKernel.LogException(CYVIVEXError.ViewItemSpecializationAddElementBadSetting, this, ex);
            }
            return false;
        }

        /// <summary>
        /// Removes an element added by AddElement: the reference is cleared on the side AddElement set it
        /// (only while it still points to the other object), or the relation is removed from the side that carries it.
        /// </summary>
        public virtual bool RemoveElement(ContentClass contentObject, ContentClass element)
        {
            if (contentObject == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), CYVIVEXError.ViewItemSpecializationAddElementContentObjectNull, this);
                return false;
            }
            if (element == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), CYVIVEXError.ViewItemSpecializationAddElementElementObjectNull, this);
                return false;
            }

            try
            {
                string refName = this.ReferenceName;
                if (refName.Length > 0)
                {
                    if (!this.EvaluateRelationReverse)
                    {
                        if (element.Equals(contentObject.GetLinkedObject(refName)))
                        {
                            contentObject.SetLinkedObject(refName, null);
                            return true;
                        }
                    }
                    else
                    {
                        if (contentObject.Equals(element.GetLinkedObject(refName)))
                        {
                            element.SetLinkedObject(refName, null);
                            return true;
                        }
                    }
                    return false;
                }

                Relationship relation = RelationShip;
                if (relation != null)
                {
                    return this.EvaluateRelationReverse ? element.RemoveRelation(relation, contentObject) : contentObject.RemoveRelation(relation, element);
                }
            }
            catch (Exception ex)
            {
                CYVIVEXKernel.LogException(CYVIVEXError.ViewItemSpecializationAddElementBadSetting, this, ex);
            }
            return false;
        }

        /// <summary>
        /// Gets the targeted meta class of the (various) structural content relation.
        /// </summary>
        /// <returns>
        /// The content type of gathering structural contents.
        /// </returns>
        public virtual MetaClass TargetMetaClass()
        {
            // A defined meta class is required in every mode, including relationship mode, which
            // does not otherwise read it.
            MetaClass theDefinedMetaClass = DefinedMetaClass;
            if (theDefinedMetaClass == null)
            {
                CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), CYVIVEXError.ViewItemSpecializationTargetMetaClassDefinedMetaClassNull, this);
                return null;
            }

            try
            {
                string refName = this.ReferenceName;
                // meta reference
                if (refName.Length > 0)
                {
                    if (!this.EvaluateRelationReverse)
                    {
                        // Forward reference: the target is what the reference property on the
                        // defined meta class points to. It is null if that property is missing or
                        // has no meta reference.
                        MetaProperty metaProp = theDefinedMetaClass.GetMetaProperty(refName);
                        if (metaProp != null && metaProp.MetaReference != null)
                        {
                            return metaProp.MetaReference.TargetMetaClass;
                        }
                    }
                    else
                    {
                        // reverse
                        BaseClass linkedContentClass = GetLinkedObject(SystemStrings.REVERSEREFTYPE);
                        // Reverse reference: the target type is taken from a separate link on this
                        // view item.
                        if (linkedContentClass is MetaClass)
                        {
                            return (MetaClass)linkedContentClass;
                        }
                    }
                }
                else
                {
                    // relation 
                    Relationship relation = RelationShip;
                    if (relation != null)
                    {
                        // Reverse relationship targets the left side and forward targets the right
                        // side.
                        if (this.EvaluateRelationReverse)
                        {
                            return relation.TargetTypeLeft;
                        }
                        return relation.TargetTypeRight;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the method then returns null.
                CYVIVEXKernel.LogException(CYVIVEXError.ViewItemSpecializationTargetMetaClass, this, ex);
            }
            return null;
        }


        /// <summary>
        /// Determines whether a content object is a valid child evaluation start point as defined in the respective view site.
        /// </summary>
        /// <param name="acmOwner">The ACM owner object.</param>
        /// <returns></returns>
        public virtual bool IsDefinedForChildsEvaluation(IACMCyvivexContent acmOwner)
        {
            // The owner qualifies when its runtime type equals or derives from the runtime type of
            // the defined meta class.
            if (DefinedMetaClass != null && acmOwner != null)
            {
                ContentClass origin = ViewItem.ConvertToContentClass(acmOwner, Environment);
                if (origin != null)
                {
                    Type definedType = DefinedMetaClass.GetRuntimeType();
                    Type typeOfCon = origin.MetaClass.GetRuntimeType();
                    if (definedType != null && typeOfCon != null && definedType.IsAssignableFrom(typeOfCon))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether a content object is a valid parent evaluation start point as defined in the respective view site.
        /// </summary>
        /// <param name="owner">The ACM owner object.</param>
        /// <returns></returns>
        public virtual bool IsDefinedForParentsEvaluation(IACMCyvivexContent owner)
        {
            // Parents are evaluated starting from a child, so the owner must be of the target meta
            // class or derived from it.
            if (owner != null && this.TargetMetaClass() != null)
            {
                MetaClass ownerMetaClass = ViewItem.GetMetaClassForCyvivexContent(owner, this.Environment);
                if (ownerMetaClass != null)
                {
                    return ownerMetaClass.IsDerivateOf(this.TargetMetaClass());
                }
            }
            return false;
        }
    }
}
