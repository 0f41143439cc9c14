/*
 * Finds WPF elements of a given type by walking element trees. FindLogicalChildren lazily yields
 * every match below a start element in the logical tree, each parent before its own children.
 * FindParent climbs the visual tree to the nearest ancestor of the type. FindVisualChild returns
 * the first match found depth first in the visual tree. The methods share no state.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections;

namespace Rennorel.Runtime
{
    /// <summary>
    /// A utilty class containing a lot of utility methods for dealing with UI elements
    /// </summary>
    public static class UIHelpers
    {
        /// <summary>
        /// Nothing is walked until the result is enumerated, and a null start yields nothing.
        /// </summary>
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            //Went recursive
            if (depObj != null)
            {
                foreach (object rawChild in LogicalTreeHelper.GetChildren(depObj))
                {
                    // Logical children may be plain objects such as strings; those are skipped.
                    if (rawChild is DependencyObject)
                    {
                        DependencyObject child = (DependencyObject)rawChild;
                        if (child is T)
                        {
                            yield return (T)child;
                        }

                        // The search goes on below a match, so nested matches are yielded too.
                        foreach (T childOfChild in FindLogicalChildren<T>(child))
                        {
                            yield return childOfChild;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The start element itself is never returned; null means no ancestor of type T up to the
        /// root.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                //use recursion to proceed with next level
                return FindParent<T>(parentObject);
            }
        }

        public static childItem FindVisualChild<childItem>(DependencyObject obj)
            where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem) 
                    return (childItem)child;
                else
                {
                    // A whole branch is searched before the next sibling, so a deep match under
                    // child 0 wins over a direct match at child 1.
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            // Reached when obj has no visual children or none of them match.
            return null;
        }
    }
}
