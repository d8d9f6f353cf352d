using System;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// Picks one of the values of an enum.
    /// </summary>
    public class EnumEditorViewModel : EditorBase<object>, ILabelledInspector
    {
        public Array Items
        {
            get
            {
                Type type = BoundPropertyDescriptor.PropertyDescriptor.PropertyType;
                return Enum.GetValues(Nullable.GetUnderlyingType(type) ?? type);
            }
        }
    }
}
