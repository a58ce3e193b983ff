/*
 * Searches the WPF visual tree for elements by Name or by exact runtime type, either upward
 * through parents or downward depth first through children, and finds an adorner of a given type
 * on an element. Most searches exist twice, as an extension method and as a static method taking
 * the same arguments in reverse order, with matching behaviour. The upward searches begin at the
 * parent, so the starting element never matches, and they return null at the first parent that is
 * not a FrameworkElement. The exceptions are FindAncestorByType and the bounded
 * FindParentFromType.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ObvoRio
{
    public static class FrameworkElementExtension
    {
        /// <summary>
        /// Returns the nearest ancestor whose Name equals name. It returns null when obj is null or
        /// when the walk reaches the root or a parent that is not a FrameworkElement.
        /// </summary>
        public static FrameworkElement FindParentByName(this FrameworkElement obj, string name)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            FrameworkElement curObj = null;

            do
            {
                current = VisualTreeHelper.GetParent(current);
                curObj = current as FrameworkElement;

                if (curObj == null)
                    return null;
            }
            while (curObj.Name != name);

            return curObj;
        }

        /// <summary>
        /// Searches depth first: a matching child is returned before its siblings are checked, and
        /// otherwise that child's whole subtree is searched before the next sibling. Example: with
        /// children A, which contains X named name, and B named name, X is returned.
        /// </summary>
        public static FrameworkElement FindChildByName(this FrameworkElement obj, string name)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int pos = 0; pos < count; pos++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(current, pos) as FrameworkElement;
                if (child == null)
                    return null;

                if (child.Name == name)
                {
                    return child;
                }
                else
                {
                    FrameworkElement elementFind = child.FindChildByName(name);
                    if (elementFind != null)
                    {
                        return elementFind;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares the exact runtime type, so an element of a subclass of type does not match.
        /// </summary>
        public static FrameworkElement FindParentByType(this FrameworkElement obj, Type type)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            FrameworkElement curObj = null;

            do
            {
                current = VisualTreeHelper.GetParent(current);
                curObj = current as FrameworkElement;

                if (curObj == null)
                    return null;
            }
            while (curObj.GetType() != type);

            return curObj;
        }

        /// <summary>
        /// Same depth-first order as FindChildByName, matching the exact runtime type.
        /// </summary>
        public static FrameworkElement FindChildByType(this FrameworkElement obj, Type type)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int pos = 0; pos < count; pos++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(current, pos) as FrameworkElement;
                if (child == null)
                    return null;

                if (child.GetType() == type)
                {
                    return child;
                }
                else
                {
                    FrameworkElement elementFind = child.FindChildByType(type);
                    if (elementFind != null)
                    {
                        return elementFind;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every match in depth-first order. The subtree below a match is not searched, so
        /// a same-named element nested inside a match is left out.
        /// </summary>
        public static List<FrameworkElement> FindChildsByName(this FrameworkElement obj, string name)
        {
            if (obj == null)
                return null;

            List<FrameworkElement> list = new List<FrameworkElement>();

            DependencyObject current = obj;
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int pos = 0; pos < count; pos++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(current, pos) as FrameworkElement;
                if (child == null)
                    return list;

                if (child.Name == name)
                {
                    list.Add(child);
                }
                else
                {
                    // The child here is never null, so the recursive call returns a list and never
                    // null.
                    foreach (FrameworkElement element in child.FindChildsByName(name))
                    {
                        list.Add(element);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Looks in the adorner layer above obj and returns the first adorner of exactly that type.
        /// It returns null when there is no layer, no adorners on obj, or no match.
        /// </summary>
        public static Adorner GetAdornerFromType(this FrameworkElement obj, Type type)
        {
            if (obj == null)
                return null;

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(obj);
            if (adornerLayer == null)
                return null;

            Adorner[] adorners = adornerLayer.GetAdorners(obj);
            if (adorners == null)
                return null;

            foreach (Adorner adorner in adorners)
            {
                if (adorner.GetType() == type)
                    return adorner;
            }

            return null;
        }

        /// <summary>
        /// Static counterpart of FindParentByName, with the name passed first.
        /// </summary>
        public static FrameworkElement FindParentFromName(string name, FrameworkElement obj)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            FrameworkElement curObj = null;

            do
            {
                current = VisualTreeHelper.GetParent(current);
                curObj = current as FrameworkElement;

                if (curObj == null)
                    return null;
            }
            while (curObj.Name != name);

            return curObj;
        }

        /// <summary>
        /// Static counterpart of FindChildByName, with the same depth-first order.
        /// </summary>
        public static FrameworkElement FindChildFromName(string name, FrameworkElement obj)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int pos = 0; pos < count; pos++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(current, pos) as FrameworkElement;
                if (child == null)
                    return null;

                if (child.Name == name)
                {
                    return child;
                }
                else
                {
                    FrameworkElement elementFind = FrameworkElementExtension.FindChildFromName(name, child);
                    if (elementFind != null)
                    {
                        return elementFind;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Static counterpart of FindParentByType, also requiring an exact type match.
        /// </summary>
        public static FrameworkElement FindParentFromType(Type type, FrameworkElement obj)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            FrameworkElement curObj = null;

            do
            {
                current = VisualTreeHelper.GetParent(current);
                curObj = current as FrameworkElement;

                if (curObj == null)
                    return null;
            }
            while (curObj.GetType() != type);

            return curObj;
        }

        /// <summary>
        /// Unlike the other upward searches, this one tests the starting object itself, passes
        /// through any DependencyObject, and matches T or any subclass of T until the root is
        /// reached.
        /// </summary>
        public static T FindAncestorByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            while (dependencyObject != null)
            {
                T ancestor = dependencyObject as T;
                if (ancestor != null)
                {
                    return ancestor;
                }

                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
            return null;
        }

        /// <summary>
        /// Static counterpart of FindChildByType.
        /// </summary>
        public static FrameworkElement FindChildFromType(Type type, FrameworkElement obj)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int pos = 0; pos < count; pos++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(current, pos) as FrameworkElement;
                if (child == null)
                    return null;

                if (child.GetType() == type)
                {
                    return child;
                }
                else
                {
                    FrameworkElement elementFind = FrameworkElementExtension.FindChildFromType(type, child);
                    if (elementFind != null)
                    {
                        return elementFind;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Static counterpart of FindChildsByName, returning the same list of matches.
        /// </summary>
        public static List<FrameworkElement> FindChildsFromName(string name, FrameworkElement obj)
        {
            if (obj == null)
                return null;

            List<FrameworkElement> list = new List<FrameworkElement>();

            DependencyObject current = obj;
            int count = VisualTreeHelper.GetChildrenCount(current);
            for (int pos = 0; pos < count; pos++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(current, pos) as FrameworkElement;
                if (child == null)
                    return list;

                if (child.Name == name)
                {
                    list.Add(child);
                }
                else
                {
                    foreach (FrameworkElement element in FrameworkElementExtension.FindChildsFromName(name, child))
                    {
                        list.Add(element);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Checks at most maxLoop parents. Example: maxLoop 2 checks the parent and the
        /// grandparent, and maxLoop 0 returns null at once. The is test also matches subclasses of
        /// T, and the result comes back typed as DependencyObject.
        /// </summary>
        public static DependencyObject FindParentFromType<T>(DependencyObject obj, int maxLoop)
        {
            if (obj == null)
                return null;

            DependencyObject current = obj;
            FrameworkElement curObj = null;

            do
            {
                maxLoop--;
                if (maxLoop < 0)
                    return null;

                current = VisualTreeHelper.GetParent(current);
                curObj = current as FrameworkElement;

                if (curObj == null)
                    return null;
            }
            while (!(curObj is T));

            return curObj;
        }
    }
}
