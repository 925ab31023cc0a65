namespace Caltalix.Ucprobe.Infrastructure.View.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    using Caltalix.Ucprobe.Symbols.Common.Definition;

    /// <summary>
    /// Defines the <see cref="ControlExtensions" />.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Defines the Recursive.
        /// </summary>
        /// <typeparam name="A"></typeparam>
        /// <param name="r">The <see cref="ControlExtensions.Recursive{A}"/>.</param>
        /// <returns>The <see cref="Action{A}"/>.</returns>
        private delegate Action<A> Recursive<A>(Recursive<A> r);

        /// <summary>
        /// The FindItemsControlParent.
        /// </summary>
        /// <param name="target">The <see cref="FrameworkElement"/>.</param>
        /// <returns>The <see cref="ItemsControl"/>.</returns>
        public static ItemsControl FindItemsControlParent(this FrameworkElement target)
        {
            ItemsControl ic = null;

            // The logical parent is tried first, then the owner of an item container, and only
            // then a walk up the visual tree.
            ic = target.Parent as ItemsControl;

            if (ic != null)
                return ic;

            ic = ItemsControl.ItemsControlFromItemContainer(target);
            if (ic != null)
                return ic;

            return FindVisualParent<ItemsControl>(target);
        }

        /// <summary>
        /// The FindAncestor.
        /// </summary>
        /// <param name="child">The <see cref="Visual"/>.</param>
        /// <param name="typeAncestor">The <see cref="Type"/>.</param>
        /// <returns>The <see cref="Visual"/>.</returns>
        public static Visual FindAncestor(Visual child, Type typeAncestor)
        {
            // The search starts at the parent, so the child itself is never returned. The result
            // is null when no ancestor matches.
            var visual = VisualTreeHelper.GetParent(child);

            while (visual != null && !typeAncestor.IsInstanceOfType(visual))
            {
                visual = VisualTreeHelper.GetParent(visual);
            }

            return visual as Visual;
        }

        /// <summary>
        /// Find the closest parent of type <see cref="System.Windows.UIElement"/> in the control's visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the parent to find.</typeparam>
        /// <param name="target">The control to limit the search to.</param>
        /// <returns>The closest visual parent of type <see cref="T"/>.</returns>
        public static T FindVisualParent<T>(FrameworkElement target) where T : FrameworkElement
        {
            if (target == null)
            {
                return null;
            }

            var parent = VisualTreeHelper.GetParent(target);
            var result = parent as T;

            // The walk stops and returns null at the first parent that is not a FrameworkElement,
            // even if a matching element lies further up.
            return result ?? FindVisualParent<T>(parent as FrameworkElement);
        }

        /// <summary>
        /// Get the templated child of a control, bypassing the protected modifier.
        /// </summary>
        /// <typeparam name="T">The type of the templated item.</typeparam>
        /// <param name="target">The control with the template.</param>
        /// <param name="templatePartName">The name of the template part in the templated item.</param>
        /// <returns>The template part in the templated control.</returns>
        public static T GetTemplateChild<T>(this Control target, string templatePartName) where T : FrameworkElement
        {
            if (target == null)
                throw new ArgumentNullException("target", "Cannot get the templated child of a null object");

            // A control whose template has not been applied yet has no visual children, so null is
            // returned instead of failing.
            if (VisualTreeHelper.GetChildrenCount(target) <= 0)
                return null;

            // The first visual child is taken as the template root, and the part name is looked up
            // from there.
            var rootSubControl = VisualTreeHelper.GetChild(target, 0) as FrameworkElement;

            return rootSubControl.FindName(templatePartName) as T;
        }

        /// <summary>
        /// Traverses all added items from inside outwards
        /// </summary>
        /// <param name="source">The root item to traverse from.</param>
        /// <param name="predicate">The predicate to apply when traversing.</param>
        /// <returns>An enumeration of all items that matches the predicate in order from inside outwards.</returns>
        public static IEnumerable<ProbeSymbol> Traverse(this IEnumerable<ProbeSymbol> source, Func<ProbeSymbol, bool> predicate)
        {
            var result = new List<ProbeSymbol>();

            // Children are collected before their parents at every level. For example, if A
            // contains B, B contains C, and all three match, the result is C, B, A.
            Y<IEnumerable<ProbeSymbol>>(r => items =>
            {
                foreach (var item in items)
                {
                    r(item.SubSymbols);
                }

                result.AddRange(items.Where(predicate));

            }).Invoke(source);

            return result;
        }

        /// <summary>
        /// The Y.
        /// </summary>
        /// <typeparam name="A"></typeparam>
        /// <param name="F">The <see cref="Func{Action{A}, Action{A}}"/>.</param>
        /// <returns>The <see cref="Action{A}"/>.</returns>
        private static Action<A> Y<A>(Func<Action<A>, Action<A>> F)
        {
            // The recursive action is rebuilt on each call instead of up front, which keeps
            // construction from recursing forever.
            return a => F(Y(F))(a);
        }
    }
}
