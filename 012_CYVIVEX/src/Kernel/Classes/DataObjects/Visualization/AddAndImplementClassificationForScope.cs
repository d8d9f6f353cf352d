/*
 * Drag-and-drop action that links a dropped classification to a target scope and pulls the
 * classification's meta properties into that scope. IsApplicable offers the action only for a
 * classification dropped on a scope with a target meta class, and only while the classification is
 * linked neither to the scope nor to that meta class. Apply adds the classification relation when
 * allowed, adds each meta property that the meta class has and the scope lacks, and saves the
 * scope. IsFullfilled reports the pair as done once the classification can no longer be added.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Content.ACM;
using CYVIVEX.Controls;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel.Classes.DataObjects.Visualization
{
    class AddAndImplementClassificationForScope : SystemUIAction
    {
        /// <summary>
        /// Built fresh on each read, but always from the same fixed Guid text, so the value stays
        /// constant.
        /// </summary>
        public override Guid ID
        {
            get { return new Guid("68AD7E78-D5CA-4499-B965-C75BBB439DD0"); }
        }

        /// <summary>
        /// The parameters must resolve to a MetaClassScope target and a SystemClassification
        /// source, or nothing changes. An autonomous classification adds nothing, yet the scope is
        /// still saved.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter sourceParameter;
            IUIActionParameter targetParameter;

            GetDragDropParameters(parameters, out sourceParameter, out targetParameter);

            if (targetParameter != null && sourceParameter != null)
            {
                var scope = targetParameter.Parameter as MetaClassScope;
                var classification = sourceParameter.Parameter as SystemClassification;

                if (scope != null && classification != null)
                {
                    // Do not add autonomous classifications
                    if (!(classification is AutonomousClassification))
                    {
                        // Add classification
                        if (AddClassificationAllowed(scope, classification))
                        {
                            scope.AddRelation("SYSREL_SCOPE_CLASSIFICATION", classification);
                        }

                        // Add meta properties
                        foreach (MetaProperty metaProperty in classification.MetaProperties)
                        {
                            // Every property of the classification is tried, even when the
                            // relation step above added no classification link.
                            if (AddMetaPropertyAllowed(scope, metaProperty))
                            {
                                scope.AddRelation("SYSREL_METAPROPERTIES", metaProperty);
                            }
                        }
                    }
                    
                    // Save scope
                    scope.Save();
                }
            }
        }

        /// <summary>
        /// Offered only for the DragAndDrop key. TargetMetaClass must be set, because
        /// AddClassificationAllowed reads it without its own check.
        /// </summary>
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                IUIActionParameter sourceParameter;
                IUIActionParameter targetParameter;
                GetDragDropParameters(parameters, out sourceParameter, out targetParameter);

                if (sourceParameter != null && targetParameter != null && sourceParameter.Parameter != null && targetParameter.Parameter != null)
                {
                    var scope = targetParameter.Parameter as MetaClassScope;

                    var classification = sourceParameter.Parameter as SystemClassification;

                    if (scope != null && classification != null && scope.TargetMetaClass != null && targetParameter.Parameter is MetaClassScope && sourceParameter.Parameter is SystemClassification)
                    {
                        return this.AddClassificationAllowed(scope, classification);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True once the classification is linked to the scope or to its target meta class, so it
        /// can no longer be added. False when the key is not DragAndDrop or a parameter is missing.
        /// </summary>
        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                IUIActionParameter sourceParameter;
                IUIActionParameter targetParameter;
                this.GetDragDropParameters(parameters, out sourceParameter, out targetParameter);

                if (sourceParameter != null && targetParameter != null && sourceParameter.Parameter != null && targetParameter.Parameter != null)
                {
                    var scope = targetParameter.Parameter as MetaClassScope;

                    if (AddClassificationAllowed(scope, sourceParameter.Parameter as SystemClassification))
                        return false;
                    
                    return true;
                }
            }

            return false;
        }

        protected override string GetDescription()
        {
            return "Add classification and its properties to the Scope";
        }

        protected override string GetTitle()
        {
            return "Fully Scope Classification";
        }

        /// <summary>
        /// Checks if a classification can be added to the scoper.
        /// Returns <c>false</c> if the classification already exists either within the scope, within the metaclass of the scope <c>true</c> otherwise.
        /// </summary>
        /// <returns><c>true</c>, if classification does not exists <c>false</c> otherwise.</returns>
        /// <param name="scope">Scope.</param>
        /// <param name="classification">Classification.</param>
        protected virtual bool AddClassificationAllowed(MetaClassScope scope, SystemClassification classification)
        {
            // Internal check within scope
            Relationship relationship = null;
            bool scopeExists = false;

            // A null relationship after the lookup counts as not linked, so a scope without this
            // relation never blocks the add.
            scope.TryGetRelationByName("SYSREL_SCOPE_CLASSIFICATION", out relationship);

            if (relationship != null && scope.ExistsInRelationship(relationship, classification))
            {
                scopeExists = true;
            }

            // Check if already exists within metclass
            bool metaClassExists = false;

            // The out parameter overwrites relationship, so the scope's lookup result cannot carry
            // over into the meta class check.
            scope.TargetMetaClass.TryGetRelationByName("SYSREL_CLASSIFICATION", out relationship);

            if (relationship != null && scope.TargetMetaClass.ExistsInRelationship(relationship, classification))
            {
                metaClassExists = true;
            }

            // True only when neither flag holds. For example, a classification linked to the meta
            // class but not to the scope gives false.
            return !(scopeExists | metaClassExists);
        }

        /// <summary>
        /// A property qualifies only when its type is not NONE, the target meta class already has
        /// it, and the scope does not. For example, a property in both gives false, as does one the
        /// meta class lacks. The scope's list comes from a method call, while the meta class's list
        /// comes from a property.
        /// </summary>
        protected virtual bool AddMetaPropertyAllowed(MetaClassScope scope, MetaProperty property)
        {
            if (property.PropertyType != PropertyTypes.NONE)
            {
                bool containedInScope = scope.AllMetaProperties().Contains(property);
                bool containedInMetaClass = scope.TargetMetaClass.AllMetaProperties.Contains(property);

                return !(containedInScope) & containedInMetaClass;
            }

            return false;
        }
    }
}
