/*
 * Handles a drag of a meta class onto a meta class scope. A scope with no METACLASS value takes
 * the dragged meta class, and the meta class's properties are added to the scope through the
 * SYSREL_METAPROPERTIES relation. The static AddMissingPropertiesToScope is also called by the
 * context action, and the tenant and namespace UIDs are read by the proxy action, so all three
 * actions skip the same properties. IsFullfilled checks that the relation holds every counted
 * property. Apply saves the scope, because the helper does not.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;

namespace CYVIVEX.Controls
{
    public class SetMetaClassAndAddMetaPropertiesToScopeAction : SystemUIAction
    {
        #region Public Properties
        /// <summary>
        /// Properties with this UID or TENANT_MP_UID are never added to scopes or proxies, and the
        /// fulfilment checks ignore them.
        /// </summary>
        public static Guid NAMESPACE_MP_UID = new Guid("1ccf56a9-84b1-492b-a9f1-3e2c3fb15852");
        public static Guid TENANT_MP_UID = new Guid("9fd20463-cf4a-4b91-9db2-3faf4f453768");
        public override Guid ID
        {
            get
            {
                return new Guid("7A0D8212-FA7E-4105-B434-518E1766F9AE");
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

            if (dDropTarget != null && dDragSource != null)
            {
                MetaClass source = dDragSource.Parameter as MetaClass;
                MetaClassScope target = dDropTarget.Parameter as MetaClassScope;
                // A drop target that is not a scope does nothing.
                if (target == null)
                    return;
                // A failed read leaves targetType null, so the scope is treated as empty.
                target.TryGetValue("METACLASS", out MetaClass targetType);

                //set meta class on empty scopes
                if (targetType == null)
                    target.TrySetValue("METACLASS", (MetaClass)dDragSource.Parameter);

                // Properties are added even when the scope already names another meta class; only
                // the METACLASS assignment above depends on the scope being empty.
                if (source != null && target != null)
                    AddMissingPropertiesToScope(source, target);
                target.Save();
            }


        }
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

            if (dDragSource != null && dDropTarget != null && key == UIActionKey.DragAndDrop)
            {
                MetaClass source = dDragSource.Parameter as MetaClass;
                if (source != null)
                {
                    MetaClassScope target = dDropTarget.Parameter as MetaClassScope;
                    if (target != null && !(dDragSource.Parameter is Kernel.Classification.SystemClassification))
                    {
                        // The action is offered only when METACLASS can be read and differs from
                        // the dragged meta class, with a null value counting as different. System
                        // classifications are excluded even though they pass the MetaClass check.
                        if (target.TryGetValue("METACLASS", out MetaClass targetType))
                            if (targetType != source || targetType == null)
                                return true;
                    }
                }
            }
            return false;
        }
        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

            if (dDragSource != null && dDropTarget != null && key == UIActionKey.DragAndDrop && dDragSource.Parameter is MetaClass)
            {
                var target = dDropTarget.Parameter as MetaClassScope;
                if (target != null && !(dDragSource.Parameter is Kernel.Classification.SystemClassification))
                {
                    var source = dDragSource.Parameter as MetaClass;
                    var tempscope = dDropTarget.Parameter as MetaClassScope;
                    // tempscope is the same object as target, cast again from the parameter.
                    if (target.TryGetValue("METACLASS", out MetaClass targetType) && targetType == source)
                    {
                        Relationship relationshipOfInterest = null;

                        //find relationship of interest 
                        foreach (Relationship rel in tempscope.Relations)
                        {
                            // The property check runs inside this loop and returns at the first
                            // relation with this name; when no such relation exists, the method
                            // falls through to false.
                            if (rel.Name == "SYSREL_METAPROPERTIES")
                                relationshipOfInterest = rel;

                            if (relationshipOfInterest != null)
                            {
                                //check if all meta properties of target meta class are inside meta class scope
                                foreach (MetaProperty mProp in source.AllMetaProperties)
                                {
                                    if (!mProp.IsSignature
                                        && mProp.UID != TENANT_MP_UID
                                        && mProp.UID != NAMESPACE_MP_UID)
                                        if (!tempscope.ExistsInRelationship(relationshipOfInterest, mProp))
                                            return false;
                                }
                                // Reached only when every counted property is related, so a meta
                                // class whose properties are all skipped counts as fulfilled.
                                return true;
                            }
                        }
                    }



                }
            }

            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override string GetDescription()
        {
            return "Scope MetaClass and its properties";
        }

        protected override string GetTitle()
        {
            return "Fully Scope MetaClass";
        }
        /// <summary>
        /// Adds only what is missing, so calling it again on the same pair adds nothing, and it
        /// leaves saving to the caller. If the scope has no SYSREL_METAPROPERTIES relation, nothing
        /// is added.
        /// </summary>
        public static void AddMissingPropertiesToScope(MetaClass metaClass, MetaClassScope target)
        {
            //find relationship of interest 
            Relationship relationshipOfInterest = null;
            foreach (Relationship rel in target.Relations)
            {
                // The loop has no break, so with duplicate names the last matching relation is
                // used.
                if (rel.Name == "SYSREL_METAPROPERTIES")
                    relationshipOfInterest = rel;
            }
            if (relationshipOfInterest != null)
            {
                foreach (MetaProperty mProp in metaClass.AllMetaProperties)
                {
                    if (!mProp.IsSignature && !target.ExistsInRelationship(relationshipOfInterest, mProp)
                        && mProp.UID != TENANT_MP_UID
                        && mProp.UID != NAMESPACE_MP_UID)
                    {
                        target.AddRelation("SYSREL_METAPROPERTIES", mProp);
                        // The data object of the relation just added is set to zero in all five
                        // fields.
                        var relationalData = target.GetRelationDataObject("SYSREL_METAPROPERTIES", mProp);
                        relationalData.TrySetValue("PRIORITY", 0);
                        relationalData.TrySetValue("LOCKSTATUS", 0);
                        relationalData.TrySetValue("ACMVISIBILITY", 0);
                        relationalData.TrySetValue("ORDER Sort", 0);
                        relationalData.TrySetValue("COMPARE_VALUE", 0);
                    }
                }
            }
        }
        #endregion Protected Methods
    }
}
