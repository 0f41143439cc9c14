/*
 * Enumerates the visual tree lazily, both downward and upward. Descendants walks children in order
 * and yields each child before its own subtree. Ancestors follows parent links up to the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Rennorel
{
    public static class VisualTreeEnumeration
    {
        /// <summary>
        /// A depth of 0 yields only direct children, and a depth of 1 adds grandchildren. Each
        /// level down decrements the depth, and the walk stops descending once it reaches 0.
        /// </summary>
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject root, Int32 depth)
        {
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                yield return child;

                if (depth > 0)
                {
                    foreach (DependencyObject descendant in Descendants(child, depth - 1))
                    {
                        yield return descendant;
                    }
                }
            }
        }

        /// <summary>
        /// Int32.MaxValue serves as a depth large enough to walk the whole subtree.
        /// </summary>
        public static IEnumerable<DependencyObject> Descendants(this DependencyObject root)
        {
            return Descendants(root, Int32.MaxValue);
        }

        /// <summary>
        /// The root itself is not yielded. The walk starts at its visual parent and ends when
        /// GetParent returns null.
        /// </summary>
        public static IEnumerable<DependencyObject> Ancestors(this DependencyObject root)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(root);
            while (parent != null)
            {
                yield return parent;
                parent = VisualTreeHelper.GetParent(parent);
            }
        }
    }
}
