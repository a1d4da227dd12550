/*
 * WPF window helpers for switching from one window to a new one and for walking a visual tree to
 * find elements of a given type.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ValnoVio.Utils
{
    public static class WindowHelper
    {
        public static T OpenNew<T>(Window w, bool close = false) where T : Window, new()
        {
            var newWindow = new T();
            // Shown before the old window is closed or hidden, so a window stays on screen during
            // the switch.
            newWindow.Show();
            if (close)
                w.Close();
            else
                w.Hide();
            return newWindow;
        }

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject != null)
            {
                // Depth-first pre-order: each matching child is yielded before its descendants,
                // the start object itself never is, and a null start yields nothing.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(dependencyObject, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
