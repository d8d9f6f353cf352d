using System.Windows;
using System.Windows.Media;

namespace CYVIVEX.SmartModelling.UI.Modules.Graphs.Utils
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The named control of the view: looked up in the view's name scope first, then searched
        /// depth-first in its visual tree. Null when the view is null or holds no such control.
        /// </summary>
        public static T FindControl<T>(this FrameworkElement view, string name) where T : FrameworkElement
        {
            if (view == null)
                return null;
            var found = view.FindName(name) as T;
            return found ?? FindInVisualTree<T>(view, name);
        }

        private static T FindInVisualTree<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var element = child as T;
                if (element != null && element.Name == name)
                    return element;
                var found = FindInVisualTree<T>(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
