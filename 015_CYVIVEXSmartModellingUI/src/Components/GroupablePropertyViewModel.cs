namespace CYVIVEX.SmartModelling.UI.Components
{
    using System.ComponentModel;
    using System.Windows.Data;

    /// <summary>
    /// A property a list can be grouped by: the binding path of the property on the listed items
    /// (e.g. "SmartModel.DataType") and the text the user picks it by.
    /// </summary>
    public class GroupablePropertyViewModel : ExtendedPropertyChangedBase
    {
        public GroupablePropertyViewModel(string propertyPath, string displayName)
        {
            PropertyPath = propertyPath;
            DisplayName = displayName;
        }

        public string PropertyPath { get; private set; }

        public string DisplayName { get; private set; }

        /// <summary>
        /// The group description a collection view groups by this property with.
        /// </summary>
        public GroupDescription ToGroupDescription()
        {
            return new PropertyGroupDescription(PropertyPath);
        }

        /// <summary>
        /// Equal when the property path is the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as GroupablePropertyViewModel;
            return other != null && other.PropertyPath == PropertyPath;
        }

        public override int GetHashCode()
        {
            return PropertyPath != null ? PropertyPath.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
