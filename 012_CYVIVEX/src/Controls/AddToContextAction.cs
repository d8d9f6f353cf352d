/*
 * Handles dropping a MetaClass onto a Context by linking the context, through SYSREL_CONTEXTSCOPE,
 * to the MetaClassScope whose TargetMetaClass is that class. IsApplicable offers the drop only
 * when such a scope exists among the instances of the scope MetaClass, and IsFullfilled checks
 * whether the context already relates to it. Apply finds the scope, adds the relation if it is
 * absent, and fills in the scope's missing properties through
 * AddMetaPropertiesToScopeAction.AddMissingPropertiesToScope. It then saves the scope and the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content.ACM;
using CYVIVEX.Kernel;

namespace CYVIVEX.Controls
{
    public class AddToContextAction : SystemUIAction
    {
        /// <summary>
        /// METACLASSSCOPE_UID resolves the MetaClass whose instances are scopes;
        /// CONTEXTSCOPE_REL_UID resolves the relationship IsFullfilled follows from the context to
        /// its scopes.
        /// </summary>
        public static Guid METACLASSSCOPE_UID = new Guid("babbb8de-3e7c-4c38-b28a-a184100f8549");
        public static Guid CONTEXTSCOPE_REL_UID = new Guid("c0f32bc7-a22c-4522-a9bd-4cef7e3a2452");

        public override Guid ID
        {
            get
            {
                return new Guid("28EB3309-3AC0-4855-8D0E-1F2D417B0F63");
            }
        }

        /// <summary>
        /// Apply relies on IsApplicable having found a scope for the class, since metaClassScope is
        /// used below without a null check.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter dragSource;
            IUIActionParameter dropTarget;
            GetDragDropParameters(parameters, out dragSource, out dropTarget);
            if (dropTarget != null && dragSource != null)
            {
                var targetContext = dropTarget.Parameter as Context;
                var sourceMetaClass = dragSource.Parameter as MetaClass;
                MetaClassScope metaClassScope = null;

                if (sourceMetaClass != null && targetContext != null)
                {
                    MetaClass metaClassScopeMetaObject = sourceMetaClass.Environment.CYVIVEXDataFactory().MetaClass(METACLASSSCOPE_UID);
                    if (sourceMetaClass != null && metaClassScopeMetaObject != null)
                    {
                        // The loop does not stop at a match, so when several scopes target the
                        // class, the last one enumerated is used.
                        foreach (MetaClassScope mclScope in metaClassScopeMetaObject.Instances())
                        {
                            if (mclScope.TargetMetaClass == sourceMetaClass)
                            {
                                metaClassScope = mclScope;
                            }
                        }
                    }

                    Relationship scopesRelationship = null;
                    // The last relation named SYSREL_CONTEXTSCOPE is taken. Without one, no
                    // relation is added, but the scope is still filled and both objects are saved.
                    foreach (var item in targetContext.Relations)
                    {
                        if (item.Name == "SYSREL_CONTEXTSCOPE")
                        {
                            scopesRelationship = item;
                        }

                    }

                    if (scopesRelationship != null && !targetContext.ExistsInRelationship(scopesRelationship, metaClassScope))
                    {
                        targetContext.AddRelation("SYSREL_CONTEXTSCOPE", metaClassScope);
                    }


                    // Properties are added to the scope whether the relation was just created or
                    // already existed.
                    AddMetaPropertiesToScopeAction.AddMissingPropertiesToScope(sourceMetaClass, metaClassScope);

                    metaClassScope.Save();
                    targetContext.Save();
                }
            }
        }

        /// <summary>
        /// Returns at the first scope targeting the dragged class. The cast in the foreach assumes
        /// every instance of the scope MetaClass is a MetaClassScope.
        /// </summary>
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop)
            {
                IUIActionParameter dragSource;
                IUIActionParameter dropTarget;
                GetDragDropParameters(parameters, out dragSource, out dropTarget);

                if (dragSource != null && dropTarget != null
                && dragSource.Parameter is MetaClass
                && dropTarget.Parameter is Context)
                {
                    var sourceType = dragSource.Parameter as MetaClass;
                    MetaClass metaClassScopeMetaObject = sourceType.Environment.CYVIVEXDataFactory().MetaClass(METACLASSSCOPE_UID);
                    if (sourceType != null && metaClassScopeMetaObject != null)
                    {
                        foreach (MetaClassScope mclScope in metaClassScopeMetaObject.Instances())
                        {
                            if (mclScope.TargetMetaClass == sourceType)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks for the scope among the objects the context reaches through the relationship
        /// resolved by CONTEXTSCOPE_REL_UID, then confirms it is in the context's
        /// SYSREL_CONTEXTSCOPE relation. If no related scope targets the class, FirstOrDefault
        /// passes null to ExistsInRelationship.
        /// </summary>
        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter dragSource;
            IUIActionParameter dropTarget;
            GetDragDropParameters(parameters, out dragSource, out dropTarget);

            if (dropTarget != null && dragSource != null)
            {
                var targetContext = dropTarget.Parameter as Context;
                var sourceMetaClass = dragSource.Parameter as MetaClass;
                if (targetContext == null || sourceMetaClass == null)
                {
                    return false;
                }
                Relationship scopesRelationship = sourceMetaClass.Environment.CYVIVEXDataFactory().Relation(CONTEXTSCOPE_REL_UID);
                Relationship relationship = null;

                foreach (var item in targetContext.Relations)
                {
                    if (item.Name == "SYSREL_CONTEXTSCOPE")
                    {
                        relationship = item;
                    }
                }
                if (relationship != null && sourceMetaClass != null && targetContext != null
                    && targetContext.ExistsInRelationship(relationship,
                                                            targetContext.RelatesTo(scopesRelationship)
                                                                         .OfType<MetaClassScope>()
                                                                         .FirstOrDefault(mcScope => mcScope.TargetMetaClass == sourceMetaClass)
                        )
                    )
                {
                    return true;
                }
            }
            return false;
        }

        protected override string GetTitle()
        {
            return "Add Scope";
        }

        protected override string GetDescription()
        {
            return "Add fitting Scope to Context";
        }
    }
}
