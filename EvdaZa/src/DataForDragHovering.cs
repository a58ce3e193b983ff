/*
 * Holds what a drag-preview template binds to: the whole dragged data, the capped list actually
 * shown, how many items were left out, a note about them, an imported flag and a tooltip. Every
 * value is set once in the constructor and exposed through public getters with private setters, so
 * an instance does not change after it is built.
 */
namespace EvdaZa
{
  using System;

  /// <summary>
  /// This is the data that will be shown when we're DragOver a Items to be Dragged.
  /// </summary>
  public class DataForDragHovering
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DataForDragHovering"/> class.
    /// Constructor of the object.
    /// </summary>
    /// <param name="items">Value<see cref="System.Object"/> that indicates the value of the items.</param>
    /// <param name="itemsToDisplay">Value <see cref="System.Object"/> that indicates the collection of the elements
    /// that we will display with a maximum limit.</param>
    /// <param name="hiddenItemsCount">Value <see cref="int"/> that indicates the number of hidden items.</param>
    /// <param name="comment">Value <see cref="string"/> that indicates the grouped items within a comment.</param>
    /// <param name="isAlreadyImported">Value <see cref="bool"/> that indicates if the item is already imported.</param>
    /// <param name="toolTip">Value <see cref="string"/> that indicates the tooltip.</param>
    public DataForDragHovering(object items, object itemsToDisplay, int hiddenItemsCount, string comment, bool isAlreadyImported, string toolTip)
    {
      // Arguments are stored exactly as given, with no null checks and no validation between them.
      this.Items = items;
      this.Comment = comment;
      this.ItemsToDisplay = itemsToDisplay;
      // Nothing here checks that this matches the gap between Items and ItemsToDisplay;
      // DraggedAdorner passes the total count minus the rendered count.
      this.HiddenItemsCount = hiddenItemsCount;
      this.IsAlreadyImported = isAlreadyImported;
      this.ToolTip = toolTip;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets Value <see cref="System.Object"/> that indicates the source items.
    /// </summary>
    public object Items
    {
      // Typed object so any payload, a list or a single value, can be carried; DraggedAdorner
      // passes its original drag data here.
      get;
      private set;
    }

    /// <summary>
    /// Gets Value <see cref="System.Object"/> that indicates the items that will be displayed.
    /// </summary>
    public object ItemsToDisplay
    {
      // DraggedAdorner fills this with a List of object holding at most MaxVisibleItems entries,
      // suitable for binding as an items source.
      get;
      private set;
    }

    /// <summary>
    /// Gets Value <see cref="string"/> that indicates a commentary.
    /// </summary>
    public string Comment
    {
      // DraggedAdorner leaves this null when no items are hidden and otherwise sets text such as
      // "2 additional items".
      get;
      private set;
    }

    /// <summary>
    /// Gets Value <see cref="int"/> that indicates the counter of hidden items.
    /// </summary>
    public int HiddenItemsCount
    {
      // In DraggedAdorner's output this is 0 or at least 2, never 1, because a single leftover
      // item is folded back into the hidden count.
      get;
      private set;
    }

    /// <summary>
    /// Gets Value <see cref="bool"/> that indicates that the item has been already imported.
    /// </summary>
    public bool IsAlreadyImported
    {
      // DraggedAdorner always passes false here.
      get;
      private set;
    }

    /// <summary>
    /// Gets Value <see cref="string"/> that indicates the tooltip.
    /// </summary>
    public string ToolTip
    {
      // Passed through unchanged from the DraggedAdorner constructor's toolTip argument.
      get;
      private set;
    }

    #endregion
  }
}
