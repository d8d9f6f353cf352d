/*
 * Picks an inspector editor by a property's declared type. It creates one TEditor per matching
 * property and ignores the descriptor when building, so the editor gets its target only through
 * later binding.
 */
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Inspectors
{
    /// <summary>
    /// Builds TEditor only for properties whose declared type is exactly T.
    /// </summary>
    public class RelationPropertyEditorBuilder<T, TEditor> : PropertyEditorBuilder
        where TEditor : IEditor, new()
    {
        public override bool IsApplicable(PropertyDescriptor propertyDescriptor)
        {
            // Only the exact type matches; derived types and Nullable<T> of a value type T are
            // refused.
            return propertyDescriptor.PropertyType == typeof(T);
        }

        public override IEditor BuildEditor(PropertyDescriptor propertyDescriptor)
        {
            // A separate instance each time, so editors never share state.
            return new TEditor();
        }
    }
}
