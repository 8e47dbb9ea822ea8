/*
 * Finds the first visual descendant of type T depth-first: each child is tested, then searched
 * below, before its next sibling is tried.
 */
using System.Windows.Media;

namespace LDDC.GUI.Utilities
{
    public static class VisualChildSearch
    {
        public static T GetVisualChild<T>(this Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child    = v as T;

                if (child == null)
                    child = GetVisualChild<T>(v);
                if (child != null)
                    break;
            }

            // Stays null when nothing matches, including when the parent has no children.
            return child;
        }
    }
}
