using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CYVIVEX.WPF.Gemini.Modules.Toolbox.Models;

namespace CYVIVEX.WPF.Gemini.Modules.Toolbox
{
    /// <summary>
    /// The toolbox: its items; an item dragged with the left button goes to the document as a toolbox item.
    /// </summary>
    public partial class ToolboxView : UserControl
    {
        public ToolboxView()
        {
            InitializeComponent();
        }

        private void OnItemsMouseMove(object sender, MouseEventArgs e)
        {
            ListBoxItem item = ItemsControl.ContainerFromElement((ListBox)sender, (DependencyObject)e.OriginalSource) as ListBoxItem;
            if (e.LeftButton == MouseButtonState.Pressed && item != null)
                DragDrop.DoDragDrop(item, new DataObject(ToolboxItem.DataFormat, item.DataContext), DragDropEffects.Move);
        }
    }
}
