using System.ComponentModel;
using CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Conventions
{
    /// <summary>
    /// Builds the editor for the properties it applies to.
    /// </summary>
    public abstract class PropertyEditorBuilder
    {
        public abstract bool IsApplicable(PropertyDescriptor propertyDescriptor);

        public abstract IEditor BuildEditor(PropertyDescriptor propertyDescriptor);
    }
}
