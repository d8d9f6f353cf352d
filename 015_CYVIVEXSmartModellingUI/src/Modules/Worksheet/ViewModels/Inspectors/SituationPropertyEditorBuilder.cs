/*
 * Inspector builder that applies only to properties whose declared type is exactly T, so
 * subclasses of T do not match. Each call gives such a property a new TEditor.
 */
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.Worksheet.ViewModels.Inspectors
{
    /// <summary>
    /// Builds TEditor for properties whose declared type is T (a situation).
    /// </summary>
    public class SituationPropertyEditorBuilder<T, TEditor> : PropertyEditorBuilder
        where TEditor : IEditor, new()
    {
        public override bool IsApplicable(PropertyDescriptor propertyDescriptor)
        {
            return propertyDescriptor.PropertyType == typeof(T);
        }

        public override IEditor BuildEditor(PropertyDescriptor propertyDescriptor)
        {
            // The descriptor is not used; every call creates a fresh editor.
            return new TEditor();
        }
    }
}
