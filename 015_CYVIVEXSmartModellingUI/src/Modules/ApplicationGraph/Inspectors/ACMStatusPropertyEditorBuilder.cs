/*
 * Property-editor builder that applies only when a property's declared type equals T exactly, and
 * then returns a new TEditor instance. Properties of derived types fall to other builders.
 */
using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Modules.ApplicationGraph.Inspectors
{
    public class ACMStatusPropertyEditorBuilder<T, TEditor> : PropertyEditorBuilder where TEditor : IEditor, new()
    {
        public override bool IsApplicable(PropertyDescriptor propertyDescriptor)
        {
            return propertyDescriptor.PropertyType == typeof(T);
        }

        public override IEditor BuildEditor(PropertyDescriptor propertyDescriptor)
        {
            return new TEditor();
        }
    }
}
