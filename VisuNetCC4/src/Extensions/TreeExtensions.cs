/*
 * Tree helpers: one yields a TreeViewItemBase and every node below it, the other climbs a WPF
 * visual or logical tree to the nearest ancestor of a requested type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using VisuNetCC4.DataTypes;

namespace VisuNetCC4.Extensions
{
    public static class TreeExtensions
    {
        public static IEnumerable<TreeViewItemBase> Descendants(this TreeViewItemBase root)
        {
            // Depth-first walk with an explicit stack instead of recursion. The root comes first,
            // and a node's children come out in reverse Items order. For example, a root with
            // children A then B yields root, B, A.
            var nodes = new Stack<TreeViewItemBase>(new[] { root });
            while (nodes.Any())
            {
                TreeViewItemBase node = nodes.Pop();
                yield return node;
                foreach (var child in node.Items)
                {
                    nodes.Push(child);
                }
            }
        }

        /// <summary>
        /// The nearest element of type T above the element in the visual tree, or null.
        /// </summary>
        public static T FindParent<T>(this DependencyObject element) where T : DependencyObject
        {
            // Visual elements are walked through the visual tree, all others through the logical
            // tree.
            var parent = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            // Recurses upward until a parent of type T is found, or returns null at the top.
            return parent == null ? null : parent as T ?? parent.FindParent<T>();
        }
    }
}
