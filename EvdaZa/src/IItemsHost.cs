using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace EvdaZa
{
    public interface IItemsHost
    {
        /// <summary>
        /// Returns IList of items
        /// </summary>
        IList ItemContainers { [UsedImplicitly] get; }

        /// <summary>
        /// Property representing items within panel as IList
        /// </summary>
        IList Items { get; }

        /// <summary>
        /// Property representing selected items within panel as IList
        /// </summary>
        IList SelectedItems { [UsedImplicitly] get; }

        /// <summary>
        /// This property returns size of a single item container in Width and Height values.
        /// </summary>
        Size ItemSize { [UsedImplicitly] get; }

        /// <summary>
        /// This method will return true if the container parameter is a member of an underlying panel/items control.
        /// </summary>
        /// <param name="container">A Container that defines UIElement of an individual item</param>
        /// <returns>true|false value ... flag of belonging</returns>
        bool ContainsItemContainer(object container);

        /// <summary>
        /// Method returns UIElement container from a give index
        /// </summary>
        /// <param name="index">Integer</param>
        /// <returns>UIElement container from a give index</returns>
        object ContainerFromIndex(int index);

        /// <summary>
        /// Method returns the index of a given container
        /// </summary>
        /// <param name="container">UIElement container</param>
        /// <returns>index value of a given container</returns>
        int IndexFromContainer(object container);

        /// <summary>
        /// Method returns UIElement container of given DataContext
        /// </summary>
        /// <param name="itemDataContext">DataContext object</param>
        /// <returns>UIElement container of given data context</returns>
        object ContainerFromDataContext(object itemDataContext);

        /// <summary>
        /// Method sets selection in ItemsSource of the host at specified index
        /// </summary>
        /// <param name="index">index value to select in ItemsSource</param>
        void SetSelectIndex(int index);
    }
}
