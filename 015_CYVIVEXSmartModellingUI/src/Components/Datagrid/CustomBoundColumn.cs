/*
 * A DataGrid column that renders each cell through a DataTemplate. Its display and editing
 * elements are both ContentControls, using CellTemplate or EditTemplate. Their content is bound to
 * the row item through the path taken from the column's own Binding.
 */
namespace CYVIVEX.SmartModelling.UI.Components.Datagrid
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    public class CustomBoundColumn : DataGridBoundColumn
    {
        public DataTemplate CellTemplate { get; set; }

        public DataTemplate EditTemplate { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var element = new ContentControl() { ContentTemplate = this.CellTemplate };
            // Only the path string is copied, so any converter, mode or other setting on the
            // column's Binding is dropped. With no Binding or no path, the template gets no
            // content. The display binding is async, while the editing binding is synchronous.
            var binding = (((Binding)Binding)?.Path?.Path is string path) ? new Binding(path) { IsAsync = true } : null;
            if (binding != null)
            {
                binding.Source = dataItem;
                element.SetBinding(ContentControl.ContentProperty, binding);
            }

            return element;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            Binding binding = (((Binding)Binding)?.Path?.Path is string path) ? new Binding(path) : null;
            var element = new ContentControl() { ContentTemplate = this.EditTemplate };
            if (binding != null)
            {
                binding.Source = dataItem;
                element.SetBinding(ContentControl.ContentProperty, binding);
            }
            return element;
        }
    }
}
