// Stand-in for Telerik.Windows.Controls.ChildrenOfTypeExtensions: finds the first visual descendant of a type.
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public static class ChildrenOfTypeExtensions
    {
        public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                T found = child as T ?? child.FindChildByType<T>();
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
