/*
 * Handles a drag of a meta class onto a context. It finds or builds a meta class scope that
 * targets the meta class, links the scope to the context through the SYSREL_CONTEXTSCOPE relation
 * and fills the scope with the meta class's properties. IsApplicable offers the action only while
 * no scope instance in the repository targets the dragged meta class. IsFullfilled reports whether
 * the context already holds the scope for it. Apply hands the property filling to the static
 * helper of the scope action, then saves both scope and context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVIVEX.Content.ACM;
using CYVIVEX.Interface;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;

namespace CYVIVEX.Controls
{
    public class CreateScopeAndAddToContextAction : SystemUIAction
    {
        #region Public Properties

        /// <summary>
        /// Resolved through the data factory to get the meta class whose instances are scopes; it
        /// is used both to scan existing scopes and to create new ones.
        /// </summary>
        public static Guid METACLASSSCOPE_UID = new Guid("babbb8de-3e7c-4c38-b28a-a184100f8549");
        /// <summary>
        /// Identifies the relationship used to list the scopes a context relates to, both when
        /// reusing a scope and when checking fulfilment.
        /// </summary>
        public static Guid CONTEXTSCOPE_REL_UID = new Guid("c0f32bc7-a22c-4522-a9bd-4cef7e3a2452");

        public override Guid ID
        {
            get
            {
                // Fixed for this action, unlike the base class default, which yields a fresh value
                // on every read.
                return new Guid("11E5F85A-EAE2-4828-AC95-CBEB2A850DC8");
            }
        }

        #endregion Public Properties

        #region Public Methods

        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            // Both come back null when either drag-drop parameter is missing or carries a null
            // object, so the null checks below decide.
            GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

            if (dDropTarget != null && dDragSource != null)
            {
                var context = dDropTarget.Parameter as Context;
                var source = dDragSource.Parameter as MetaClass;

                MetaClassScope scope = null;

                if (source != null && context != null)
                {
                    // Reuses a scope already related to this context for the same meta class; a
                    // newly created scope stays unsaved until the Save call below.
                    scope = this.FindOrCreateSuitableMetaClassScope(source, context);
                    Relationship existingRel = null;

                    // The loop does not break, so with several relations of that name the last one
                    // is used; with none, the scope is never linked to the context.
                    foreach (var rel in context.Relations)
                        if (rel.Name == "SYSREL_CONTEXTSCOPE")
                            existingRel = rel;

                    //only add relation if not exists
                    if (existingRel != null && !context.ExistsInRelationship(existingRel, scope))
                        context.AddRelation("SYSREL_CONTEXTSCOPE", scope);

                    // Runs on reused scopes too, so properties added to the meta class after the
                    // scope was made are topped up here.
                    SetMetaClassAndAddMetaPropertiesToScopeAction.AddMissingPropertiesToScope(source, scope);

                    // Saving happens only at this point, because
                    // FindOrCreateSuitableMetaClassScope and AddMissingPropertiesToScope change
                    // the objects in memory without saving them.
                    scope.Save();
                    context.Save();
                }
            }
        }

        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop)
            {
                // Missing parameters come back as nulls, so an incomplete drop gives a plain
                // false.
                GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);

                if (dDragSource != null && dDropTarget != null)
                {
                    if (dDragSource.Parameter is MetaClass && dDropTarget.Parameter is Context)
                    {
                        var context = dDropTarget.Parameter as Context;
                        var source = dDragSource.Parameter as MetaClass;

                        // If the scope meta class cannot be resolved from the dragged meta class's
                        // environment, the action is not offered.
                        var mcScopeMetaClass = source.Environment.CYVIVEXDataFactory().MetaClass(METACLASSSCOPE_UID);

                        if (source != null && mcScopeMetaClass != null)
                        {
                            //check if any other meta class scopes with the same metaclass match, if so fail
                            foreach (MetaClassScope mcScope in mcScopeMetaClass.Instances())
                                if (mcScope.TargetMetaClass == source)
                                    return false;

                            // Example: dragging meta class A while some scope targets A returns
                            // false, even when that scope belongs to another context, because
                            // every scope instance is scanned, not just this context's.
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            GetDragDropParameters(parameters, out IUIActionParameter dDragSource, out IUIActionParameter dDropTarget);
            if (dDropTarget != null && dDragSource != null)
            {
                var context = dDropTarget.Parameter as Context;
                var metaClass = dDragSource.Parameter as MetaClass;
                // A drag source that is not a meta class, or a drop target that is not a context,
                // returns false before either is dereferenced.
                if (metaClass == null || context == null)
                    return false;
                // Resolved by UID, while the relation checked below is found by name; the result
                // is true only when the context's scope for this meta class is also a member of
                // that named relation.
                var relationshipOfInterest = metaClass.Environment.CYVIVEXDataFactory().Relation(CONTEXTSCOPE_REL_UID);

                Relationship existingRel = null;
                foreach (var rel in context.Relations)
                    if (rel.Name == "SYSREL_CONTEXTSCOPE")
                        existingRel = rel;

                if (existingRel != null
                    && metaClass != null
                    && context != null
                    && context.ExistsInRelationship(existingRel, context.RelatesTo(relationshipOfInterest)
                        .OfType<MetaClassScope>().FirstOrDefault(mcScope => mcScope.TargetMetaClass == metaClass)))
                    return true;
            }
            return false;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override string GetTitle()
        {
            return "Fully Create Scope";
        }

        protected override string GetDescription()
        {
            return "Create a Scope and adds it to the Context";
        }

        /// <summary>
        /// Protected virtual so a subclass can change how the scope is chosen or named.
        /// </summary>
        protected virtual MetaClassScope FindOrCreateSuitableMetaClassScope(MetaClass metaClass, Context context)
        {
            MetaClass metaClassScopeMetaClass = metaClass.Environment.CYVIVEXDataFactory().MetaClass(METACLASSSCOPE_UID);
            Relationship relationshipOfInterest = metaClass.Environment.CYVIVEXDataFactory().Relation(CONTEXTSCOPE_REL_UID);
            // Only scopes already related to this context are searched, so a scope for the same
            // meta class that hangs off another context is not reused.
            MetaClassScope scope = context.RelatesTo(relationshipOfInterest).OfType<MetaClassScope>().FirstOrDefault(mcScope => mcScope.TargetMetaClass == metaClass);

            if (scope == null)
            {
                scope = (MetaClassScope)metaClassScopeMetaClass.CreateNewInstance();
                // Example: MC_Order_Item splits into MC, Order, Item; blanking the first part and
                // joining without a separator gives MCS_OrderItem, so inner underscores are
                // dropped too. A name without the prefix, such as Customer, becomes MCS_Customer.
                if (metaClass.Name.StartsWith("MC_"))
                {
                    string[] splittedName = metaClass.Name.Split(new char[] { '_' });
                    splittedName[0] = "";
                    scope.Name = "MCS_" + String.Join("", splittedName);
                }
                else
                    scope.Name = "MCS_" + metaClass.Name;
                // The new scope copies the description and points at the meta class; linking it to
                // the context is left to Apply.
                scope.Description = metaClass.Description;
                scope.TargetMetaClass = metaClass;
            }

            return scope;
        }

        #endregion Protected Methods
    }
}
