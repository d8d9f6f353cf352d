using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CYVIVEX.Controls;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel.Classes.DataObjects.Visualization
{
    /// <summary>
    /// Fügt eine Klassifizierung und deren Eigenschaften den einer eines MetaClass hinzu
    /// </summary>
    internal class AddAndImplementClassificationForMetaClass : SystemUIAction
    {
        /// <summary>
        /// The Apply step below checks that this MetaClass exists before it copies any properties.
        /// </summary>
        public static Guid METAPROPERTYMETACLASS_UID = new Guid(@"5994a4e7-d752-40e8-8b33-f142d33bcdb3");
        #region Override Methods

        /// <summary>
        /// A fixed ID so the action keeps the same identity across sessions.
        /// </summary>
        public override Guid ID
        {
            get { return new Guid(@"211E3417-A025-4D42-814C-2E70C17B78FE"); }
        }

        /// <summary>
        /// Adds the dragged classification to the target MetaClass, then copies the
        /// classification's properties, and saves.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter source;
            IUIActionParameter target;
            GetDragDropParameters(parameters, out source, out target);
            if (target != null && source != null)
            {
                // The names here are swapped: sourceItem holds the drop target (the MetaClass) and
                // destinationItem holds the dragged classification.
                MetaClass sourceItem = target.Parameter as MetaClass;
                SystemClassification destinationItem = source.Parameter as SystemClassification;
                if (sourceItem != null && destinationItem != null)
                {
                    // Allowed is checked again at apply time, because the state can change after
                    // IsApplicable ran.
                    if (sourceItem.AddClassificationAllowed(destinationItem))
                    {
                        sourceItem.AddClassification(destinationItem);
                    }
                }
                // With no braces, this condition guards only the foreach; the save below runs
                // either way. Autonomous classifications skip the property copy, and so does a
                // target that still lacks the classification.
                if (sourceItem.ClassificationInterfaces.Contains(destinationItem) && !(destinationItem is AutonomousClassification) && sourceItem.Environment.CYVIVEXDataFactory().MetaClass(METAPROPERTYMETACLASS_UID) != null)
                foreach (MetaProperty p in destinationItem.AllMetaProperties)
                {
                    // Each property is checked on its own, so properties that are not allowed are
                    // skipped and the rest are still added.
                    if (sourceItem.AddMetaPropertyAllowed(p))
                    {
                        sourceItem.AddMetaProperty(p);
                    }
                }
                // This saves even when nothing was added.
                sourceItem.Save();
            }
        }

        /// <summary>
        /// Prüft, ob Klassifzierung und deren Eigenschaften hinzugefügt werden dürfen.
        /// Dies ist der Fall, wenn es sich bei der Source um eine Klassifzierung und
        /// bei dem Target um eine MetaClass handelt. Ausserdem darf beim 
        /// Target der Klassifzierungstyp noch nicht vorhanden sein.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                IUIActionParameter source;
                IUIActionParameter target;
                GetDragDropParameters(parameters, out source, out target);

                if (target != null && source != null)
                {
                    MetaClass sourceItem = target.Parameter as MetaClass;
                    SystemClassification destinationItem = source.Parameter as SystemClassification;
                    // The is-checks repeat the as-casts above; the result depends on whether the
                    // classification may still be added.
                    if ((source.Parameter != null && target.Parameter != null) && (source.Parameter is SystemClassification && target.Parameter is MetaClass && sourceItem != null && destinationItem != null && ApplyClassificationAllowed(sourceItem, destinationItem)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Prüft, ob Klassfizierung und deren Eigenschaften
        /// bereits zugeordnet wurden. Dies ist der Falls wenn das Ziel
        /// die Klassifzierung bereits hat.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                IUIActionParameter source;
                IUIActionParameter target;
                GetDragDropParameters(parameters, out source, out target);

                if (target != null && source != null)
                {
                    MetaClass sourceItem = target.Parameter as MetaClass;
                    SystemClassification destinationItem = source.Parameter as SystemClassification;
                    bool allmetaspresent = true;
                    // Properties are matched by name, not by identity, so a property with the same
                    // name already on the class counts as present.
                    foreach (MetaProperty p in destinationItem.MetaProperties)
                    {
                        // An empty property list leaves allmetaspresent true, so only the
                        // classification link decides the result.
                        if (!sourceItem.ContainsMetaPropertyWithName(p.Name)) { allmetaspresent = false; }
                    }

                    if (sourceItem.ClassificationInterfaces.Contains(destinationItem) && allmetaspresent)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        protected override string GetDescription()
        {
            return "Add classification and its properties to the MetaClass";
        }

        protected override string GetTitle()
        {
            return "Fully implement Classification";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Prüft, ob Klassfizierung und deren Eigenschaften hinzugefügt werden dürfen.
        /// Dies ist der Fall, wenn es sich bei der Source um eine Klassifzierung und
        /// bei dem Target um eine MetaClass handelt. Der Meta Interface- und Relationstyp 
        /// darf beim Target dabei noch nicht vorhanden sein.
        /// </summary>
        /// <param name="metaClass">MetaClass (Destination)</param>
        /// <param name="classification">Klassifizierung (Source)</param>
        /// <returns></returns>
        protected bool ApplyClassificationAllowed(MetaClass metaClass, SystemClassification classification)
        {
            if (metaClass.AddClassificationAllowed(classification))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
