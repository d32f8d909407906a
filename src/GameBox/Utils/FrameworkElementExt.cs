/*
 * Raises a WPF element above its siblings by setting its ZIndex one higher than the highest ZIndex
 * among the other children of its Panel.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GameBox.Utils
{
    public static class FrameworkElementExt
    {
        public static void BringToFront(this FrameworkElement element)
        {
            // Does nothing for a null element or an element whose parent is not a Panel.
            if (element == null) return;
            var panel = element.Parent as Panel;
            if (panel == null) return;
            // With sibling ZIndex values 0 and 3 the element gets 4. An element with no siblings
            // gets 0 + 1 = 1. An element that is already on top keeps its value, because it is
            // left out of the maximum.
            var maxZ = panel.Children.OfType<UIElement>()
              .Where(x => x != element)
              .Select(x => Panel.GetZIndex(x))
              .DefaultIfEmpty()
              .Max();
            Panel.SetZIndex(element, maxZ + 1);
        }
    }
}
