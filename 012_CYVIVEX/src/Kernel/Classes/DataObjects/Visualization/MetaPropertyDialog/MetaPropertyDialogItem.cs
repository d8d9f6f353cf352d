using System;

namespace CYVIVEX.Kernel.Classes.DataObjects.Visualization.MetaPropertyDialog
{
    /// <summary>
    /// Meta property dialog item.
    /// </summary>
    public class MetaPropertyDialogItem : IComparable<MetaPropertyDialogItem>
    {
        /// <summary>
        /// Gets or sets the meta property.
        /// </summary>
        /// <value>The meta property.</value>
        public MetaProperty MetaProperty { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CYVIVEX.Kernel.Classes.DataObjects.Visualization.MetaPropertyDialog.MetaPropertyDialogItem"/> class.
        /// </summary>
        /// <param name="metaProperty">Meta property.</param>
        public MetaPropertyDialogItem(MetaProperty metaProperty)
        {
            // A null meta property is allowed and marks the entry that offers creating a new link
            // property.
            this.MetaProperty = metaProperty;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:CYVIVEX.Kernel.Classes.DataObjects.Visualization.MetaPropertyDialog.MetaPropertyDialogItem"/>.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> that represents the current <see cref="T:CYVIVEX.Kernel.Classes.DataObjects.Visualization.MetaPropertyDialog.MetaPropertyDialogItem"/>.</returns>
        public override string ToString()
        {
            if (this.MetaProperty == null)
            {
                return "Create new link property";
            }

            return this.MetaProperty.ToString();
        }

        /// <summary>
        /// Orders by property name using ordinal comparison, so uppercase letters sort before
        /// lowercase ones.
        /// </summary>
        public int CompareTo(MetaPropertyDialogItem other)
        {
            // Every item sorts after null.
            if (other == null)
            {
                return 1;
            }

            // Items with no property or a null name sort before named items. Two null names are
            // equal.
            return String.Compare(MetaProperty?.Name, other.MetaProperty?.Name, StringComparison.Ordinal);
        }
    }
}
