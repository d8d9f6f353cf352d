using System.Windows;
using System.Windows.Input;

namespace CYVIVEX.SmartModelling.UI.Common.DragDrop
{
    /// <summary>
    /// Set on a list or tree (DragSource.IsEnabled="True"), pressing the left button on one of its items and
    /// moving starts dragging the item (the data context of what was pressed) when it is IDragable: the item
    /// is put in the drag data under each of its DataType types, as the drop targets ask for it. Dropped as a
    /// move, it is removed from its source.
    /// </summary>
    public static class DragSource
    {
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(DragSource), new PropertyMetadata(false, OnIsEnabledChanged));

        private static readonly DependencyProperty StartPointProperty = DependencyProperty.RegisterAttached(
            "StartPoint", typeof(Point?), typeof(DragSource));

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
            var list = d as UIElement;
            if (list == null)
                return;
            list.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            list.PreviewMouseMove -= OnPreviewMouseMove;
            if ((bool)e.NewValue)
            {
                list.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
                list.PreviewMouseMove += OnPreviewMouseMove;
            }
        }

        private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var list = (UIElement)sender;
            list.SetValue(StartPointProperty, e.GetPosition(list));
        }

        private static void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            var list = (UIElement)sender;
            var start = (Point?)list.GetValue(StartPointProperty);
            if (e.LeftButton != MouseButtonState.Pressed || start == null)
                return;
            Vector moved = e.GetPosition(list) - start.Value;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            list.SetValue(StartPointProperty, null);

            var dragable = ((e.OriginalSource as FrameworkElement)?.DataContext
                ?? (e.OriginalSource as FrameworkContentElement)?.DataContext) as IDragable;
            if (dragable == null)
                return;
            var data = new DataObject();
            foreach (var type in dragable.DataType)
                data.SetData(type, dragable);
            if (System.Windows.DragDrop.DoDragDrop(list, data, DragDropEffects.Copy | DragDropEffects.Move) == DragDropEffects.Move)
                dragable.Remove(dragable);
        }
    }
}
