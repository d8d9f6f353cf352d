/*
 * Generic inspector builder that accepts a property whose declared type is exactly T and answers
 * it with a new TEditor each time.
 */
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Inspectors
{
    public class OutputConnectorPropertyEditorBuilder<T, TEditor> : PropertyEditorBuilder where TEditor : IEditor, new()
    {
        public override bool IsApplicable(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            // Exact type comparison means derived or interface types of T fall through to other
            // builders.
            return propertyDescriptor.PropertyType == typeof(T);
        }

        public override IEditor BuildEditor(System.ComponentModel.PropertyDescriptor propertyDescriptor)
        {
            return new TEditor();
        }
    }
}
