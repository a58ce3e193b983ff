using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using EvdaZa.Extensions;

namespace EvdaZa
{
    /// <summary>
    /// This static utilities class contains a set of method useful for the Drag and drop implementation.
    /// </summary>
    public static class DragDropUtilities
    {
        /// <summary>
        /// Gets the ItemContainer for the given item in an ItemsControl.
        /// </summary>
        /// <param name="itemsControl">ItemsControl to get generator from.</param>
        /// <param name="item">Item to find container for.</param>
        /// <returns>Returns ItemContainer for given item.</returns>
        public static FrameworkElement GetItemContainer(ItemsControl itemsControl, DependencyObject item)
        {
            if (itemsControl == null)
            {
                throw new ArgumentNullException("itemsControl");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            ItemContainerGenerator generator = itemsControl.ItemContainerGenerator;
            ContentControl container = item.TryFindAncestor<ContentControl>(itemsControl, container1 => generator.IndexFromContainer(container1) >= 0);
            if (container is GroupItem)
                container = null;
                
            return container;
        }

        public static FrameworkElement GetNearestContainer(ItemsControl itemsControl, DragEventArgs e)
        {
            if (itemsControl == null)
            {
                throw new ArgumentNullException("itemsControl");
            }

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (itemsControl.Items.Count <= 0)
                return null;

            ItemContainerGenerator generator = itemsControl.ItemContainerGenerator;
            FrameworkElement container = null;
            double minValue = double.MaxValue;

            var generatorPosition = ((IItemContainerGenerator)generator).IndexFromGeneratorPosition(new GeneratorPosition(0, 0));

            int containerIndex = generatorPosition;
            while (true)
            {
                FrameworkElement fe = (FrameworkElement)itemsControl.ItemContainerGenerator.ContainerFromIndex(containerIndex);
                if (fe == null)
                    break;

                Point elPoint = new Point(fe.Margin.Left + (fe.ActualWidth * 0.5), fe.Margin.Top + (fe.ActualHeight * 0.5));
                double distance = (elPoint - e.GetPosition(fe)).Length;

                if (distance < minValue)
                {
                    minValue = distance;
                    container = fe;
                }
                else if (container != null)
                    break;

                ++containerIndex;
            }

            return container;
        }

        /// <summary>
        /// Gets the ItemContainer for the given item in an IItemsHost.
        /// </summary>
        /// <param name="itemsHost">IItemsHost to search containers in.</param>
        /// <param name="item">Item to find container for.</param>
        /// <returns>Returns ItemContainer for given item.</returns>
        public static FrameworkElement GetItemContainer(IItemsHost itemsHost, DependencyObject item)
        {
            if (itemsHost == null)
            {
                throw new ArgumentNullException("itemsHost");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            ContentControl container = item.TryFindAncestor<ContentControl>(itemsHost as DependencyObject, container1 => itemsHost.ContainsItemContainer(container1));
            if (container is IGroupHost)
                container = null;

            return container;
        }

        public static FrameworkElement GetNearestContainer(IItemsHost itemsHost, DragEventArgs e)
        {
            if (itemsHost == null)
            {
                throw new ArgumentNullException("itemsHost");
            }
            
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (itemsHost.Items.Count <= 0)
                return null;

            FrameworkElement container = null;
            double minValue = double.MaxValue;

            foreach (FrameworkElement fe in itemsHost.ItemContainers.OfType<FrameworkElement>().ToList())
            {
                Point elPoint = new Point(fe.Margin.Left + (fe.ActualWidth * 0.5), fe.Margin.Top + (fe.ActualHeight * 0.5));
                double distance = (elPoint - e.GetPosition(fe)).Length;

                if (distance < minValue)
                {
                    minValue = distance;
                    container = fe;
                }
                else if (container != null)
                    break;
            }

            return container;
        }

        /// <summary>
        /// Gets the ultimate parent in the item's visual tree.
        /// </summary>
        /// <param name="item">Child whose ultimate parent has to be found.</param>
        /// <returns>Returns ultimate parent of an item.</returns>
        public static DependencyObject FindTopAncestor(DependencyObject item)
        {
            for (DependencyObject parent = VisualTreeHelper.GetParent(item);
                parent != null;
                parent = VisualTreeHelper.GetParent(item))
            {
                item = parent;
            }

            return item;
        }

        /// <summary>
        /// Determines whether a position is in first half of the item.
        /// </summary>
        /// <param name="container">Element to use as base.</param>
        /// <param name="clickedPoint">Relative position.</param>
        /// <param name="hasVerticalOrientation">Orientation to use for calculation.</param>
        /// <returns>True if the specified position is in first half of the element; otherwise false.</returns>
        public static bool IsInFirstHalf(FrameworkElement container, Point clickedPoint, bool hasVerticalOrientation)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            if (hasVerticalOrientation)
                return clickedPoint.Y < container.ActualHeight / 2;
            
            return clickedPoint.X < container.ActualWidth / 2;
        }

        /// <summary>
        /// Determines whether the minimum drag distance has been exceeded in either horizontal or vertical direction.
        /// </summary>
        /// <param name="initialMousePosition">Initial mouse position to use for calculations.</param>
        /// <param name="currentPosition">Current mouse position.</param>
        /// <returns>True if the drag distance is bigger than the one specified.</returns>
        public static bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            return Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance;
        }
    }
}
