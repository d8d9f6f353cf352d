/*
 * Drag-and-drop action that copies a classification's meta properties onto a meta class that
 * already lists the classification among its ClassificationInterfaces. IsApplicable offers the
 * action only while at least one of the classification's meta properties can still be added, and
 * IsFullfilled reports it done once none can. Apply adds every allowed property from the
 * classification's full property set. It does so only when the data factory finds the meta class
 * with METAPROPERTYMETACLASS_UID, and it then saves the meta class.
 */
using System;
using System.Collections.Generic;
using CYVIVEX.Controls;
using CYVIVEX.Kernel;
using CYVIVEX.Kernel.Classification;

namespace CYVIVEX.Kernel.Classes.DataObjects.Visualization
{
    class ImplementClassificationForMetaClass : SystemUIAction
    {
        /// <summary>
        /// The meta class with this Guid must be found by the environment's data factory before
        /// Apply adds any property.
        /// </summary>
        public static Guid METAPROPERTYMETACLASS_UID = new Guid("5994a4e7-d752-40e8-8b33-f142d33bcdb3");

        public override Guid ID
        {
            get { return new Guid("5E1C72C4-9EE5-473E-BB5A-772C33FBEAB8"); }
        }

        /// <summary>
        /// Expects a MetaClass target and a SystemClassification source, as IsApplicable checks.
        /// The meta class is saved whether or not a property was added.
        /// </summary>
        public override void Apply(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter sourceParameter;
            IUIActionParameter targetParameter;

            GetDragDropParameters(parameters, out sourceParameter, out targetParameter);

            if (targetParameter != null && sourceParameter != null)
            {
                MetaClass targetMetaClass = targetParameter.Parameter as MetaClass;
                SystemClassification sourceClassification = sourceParameter.Parameter as SystemClassification;

                // Do not add autonomous classifications
                if (!(sourceClassification is AutonomousClassification))
                {
                    // Only allowed if MetaPropertyMetaClass exists
                    if (targetMetaClass.Environment.CYVIVEXDataFactory().MetaClass(METAPROPERTYMETACLASS_UID) != null)
                    {
                        // Add meta properties
                        foreach (MetaProperty metaProperty in sourceClassification.AllMetaProperties)
                        {
                            // Apply walks AllMetaProperties, while the applicability checks walk
                            // MetaProperties; the meta class's own AddMetaPropertyAllowed decides
                            // each property.
                            if (targetMetaClass.AddMetaPropertyAllowed(metaProperty))
                            {
                                targetMetaClass.AddMetaProperty(metaProperty);
                            }
                        }
                    }
                }
                    
                // Save object
                targetMetaClass.Save();
            }
        }

        /// <summary>
        /// Needs the DragAndDrop key, the classification among the meta class's
        /// ClassificationInterfaces, and at least one property that can still be added. For
        /// example, a listed classification whose properties are all present gives false.
        /// </summary>
        public override bool IsApplicable(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            if (key == UIActionKey.DragAndDrop && parameters != null)
            {
                IUIActionParameter sourceParameter;
                IUIActionParameter targetParameter;
                GetDragDropParameters(parameters, out sourceParameter, out targetParameter);

                if (targetParameter != null && sourceParameter != null)
                {
                    MetaClass metaClass = targetParameter.Parameter as MetaClass;
                    SystemClassification classification = sourceParameter.Parameter as SystemClassification;

                    if (sourceParameter.Parameter != null && targetParameter.Parameter != null && sourceParameter.Parameter is SystemClassification && targetParameter.Parameter is MetaClass && metaClass != null && classification != null)
                    {
                        // Check if metaclass not contained in related class
                        if (MetaPropertiesAreMissing(metaClass, classification))
                        {
                            if (metaClass.ClassificationInterfaces.Contains(classification))
                                return true;                            
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Accepts any key. True when no property of the classification can still be added, and
        /// false when a parameter is missing.
        /// </summary>
        public override bool IsFullfilled(UIActionKey key, IEnumerable<IUIActionParameter> parameters)
        {
            IUIActionParameter sourceParameter;
            IUIActionParameter targetParameter;
            GetDragDropParameters(parameters, out sourceParameter, out targetParameter);

            if (targetParameter != null && sourceParameter != null)
            {
                MetaClass metaClass = targetParameter.Parameter as MetaClass;
                SystemClassification classification = sourceParameter.Parameter as SystemClassification;

                return !MetaPropertiesAreMissing(metaClass, classification);
            }

            return false;
        }

        protected override string GetDescription()
        {
            return "Add missing classification properties to the MetaClass";
        }

        protected override string GetTitle()
        {
            return "Implement Classification";
        }

        /// <summary>
        /// Stops at the first property the meta class would accept. A classification with no meta
        /// properties gives false.
        /// </summary>
        protected bool MetaPropertiesAreMissing(MetaClass metaClass, SystemClassification classification)
        {
            foreach (MetaProperty metaProperty in classification.MetaProperties)
            {
                if (AddPropertyAllowed(metaClass, metaProperty))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null meta class, as when the target is not a MetaClass, counts as not allowing the
        /// property.
        /// </summary>
        protected bool AddPropertyAllowed (MetaClass metaClass, MetaProperty property)
        {
            if (metaClass != null && metaClass.AddMetaPropertyAllowed(property))
            {
                return true;
            }

            return false;
        }
    }
}
