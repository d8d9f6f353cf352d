using System.Runtime.CompilerServices;

namespace CYVIVEX.SmartModelling.UI.Common.Modules.Inspector.Inspectors
{
    /// <summary>
    /// Edits a string or a number as text, converted by the property's own type converter.
    /// </summary>
    public class TextBoxEditorViewModel : EditorBase<object>, ILabelledInspector
    {
        public string Text
        {
            get { return BoundPropertyDescriptor.PropertyDescriptor.Converter.ConvertToString(Value); }
            set { Value = BoundPropertyDescriptor.PropertyDescriptor.Converter.ConvertFromString(value); }
        }

        public override void NotifyOfPropertyChange([CallerMemberName] string propertyName = null)
        {
            base.NotifyOfPropertyChange(propertyName);
            if (propertyName == "Value")
                base.NotifyOfPropertyChange("Text");
        }
    }
}
