using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CYVIVEX.SmartModelling.UI.Common.DragDrop
{
    /// <summary>
    /// Set on an element (DropTarget.IsEnabled="True") whose data context is IDropable: dragged data of the
    /// target's DataFormat (or, without one, its DataType) that passes PostCheckData is dropped on it at the
    /// mouse position (and at the index of the item of a list inside it that it is dropped on); leaving the
    /// element tells the target so. Data it refuses inside surroundings that take drops (a graph around its
    /// elements) is left to them.
    /// </summary>
    public static class DropTarget
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(DropTarget), new PropertyMetadata(false, OnIsEnabledChanged));

        public static bool GetIsEnabled(DependencyObject d)
        {
            return (bool)d.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject d, bool value)
        {
            d.SetValue(IsEnabledProperty, value);
        }

        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element == null)
                return;
            element.AllowDrop = (bool)e.NewValue;
            element.DragOver -= OnDragOver;
            element.DragLeave -= OnDragLeave;
            element.Drop -= OnDrop;
            if ((bool)e.NewValue)
            {
                element.DragOver += OnDragOver;
                element.DragLeave += OnDragLeave;
                element.Drop += OnDrop;
            }
        }

        private static object GetData(object sender, DragEventArgs e, out IDropable target)
        {
            target = ((FrameworkElement)sender).DataContext as IDropable;
            if (target == null)
                return null;
            object data = target.DataFormat != null
                ? e.Data.GetData(target.DataFormat)
                : target.DataType != null ? e.Data.GetData(target.DataType) : null;
            return data != null && target.PostCheckData(data) ? data : null;
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            IDropable target;
            if (GetData(sender, e, out target) == null)
            {
                if ((VisualTreeHelper.GetParent((DependencyObject)sender) as UIElement)?.AllowDrop == true)
                    return;
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
        }

        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            (((FrameworkElement)sender).DataContext as IDropable)?.TargetLeft();
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            IDropable target;
            object data = GetData(sender, e, out target);
            if (data == null)
                return;
            Point position = e.GetPosition((IInputElement)sender);
            target.Drop(sender, data, DropIndex(sender, e), position.X, position.Y);
            e.Handled = true;
        }

        private static int DropIndex(object sender, DragEventArgs e)
        {
            var element = e.OriginalSource as DependencyObject;
            for (; element is Visual && element != sender; element = VisualTreeHelper.GetParent(element))
            {
                ItemsControl items = ItemsControl.ItemsControlFromItemContainer(element);
                if (items != null)
                    return items.ItemContainerGenerator.IndexFromContainer(element);
            }
            return -1;
        }
    }
}
