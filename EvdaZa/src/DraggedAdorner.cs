/*
 * Draws a floating preview of dragged data above an adorned element. The constructor trims a list
 * payload to at most MaxVisibleItems entries and wraps it in a DataForDragHovering along with the
 * hidden count and an "additional items" note. It hands that object to a ContentPresenter with the
 * supplied template and adds itself to the given adorner layer. The presenter is the adorner's
 * single visual child, measured and arranged through the overrides. SetPosition stores an offset
 * that GetDesiredTransform appends as a translation, so the preview can follow the pointer, and
 * Detach removes it from the layer.
 */
namespace EvdaZa
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Documents;
  using System.Windows.Media;

  /// <summary>
  /// It contains all the logic to manage the dragging of an object.
  /// </summary>
  public class DraggedAdorner : Adorner
  {
    #region Fields

    /// <summary>
    /// It stores the content with the control info.
    /// </summary>
    private ContentPresenter contentPresenter;

    /// <summary>
    /// It stores the position.
    /// </summary>
    private Point offset;

    /// <summary>
    /// It stores the adorner layer used to draw the Dragged item. 
    /// </summary>
    private AdornerLayer adornerLayer;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="DraggedAdorner"/> class.
    /// Constructor of the class.
    /// </summary>
    /// <param name="dragDropData">Data to be dragged.</param>
    /// <param name="dragDropTemplate">Template that will be used to draw the items when we try to drag them.</param>
    /// <param name="adornedElement">UI element where the items will be rendered during the hovering.</param>
    /// <param name="adornerLayer">Layer to draw the items when we hovering.</param>
    /// <param name="toolTip">Tooltip string</param>
    public DraggedAdorner(
      object dragDropData,
      DataTemplate dragDropTemplate,
      FrameworkElement adornedElement,
      AdornerLayer adornerLayer,
      string toolTip)
      : base(adornedElement)
    {
      // Kept so SetPosition and Detach work against the same layer the adorner was added to.
      this.adornerLayer = adornerLayer;

      this.contentPresenter = new ContentPresenter();

      // We cut the drag data to be rendered acording to the maximum allowed of items.
      IList dataItems = dragDropData as IList;

      // If the data is not an IList or no template is given, the presenter gets no content, so the
      // adorner is still added to the layer but renders nothing.
      if (dataItems != null && dragDropTemplate != null)
      {
        int numberOfItemsToRender = dataItems.Count;

        // With MaxVisibleItems at 5: 3 items shows all 3; 5 items shows all 5; 6 items shows 4
        // plus "2 additional items"; 7 items shows 5 plus "2 additional items".
        if (MaxVisibleItems + 1 < numberOfItemsToRender)
        {
          numberOfItemsToRender = MaxVisibleItems;
        }
        else if (MaxVisibleItems + 1 == numberOfItemsToRender)
        {
          // We don't want to show a single additional item.
          numberOfItemsToRender = MaxVisibleItems - 1;
        }

        var visibleItems = new List<object>();

        // Copies the first items in list order, so the preview always shows the head of the
        // selection.
        for (int i = 0; i < numberOfItemsToRender; i++)
        {
          visibleItems.Add(dataItems[i]);
        }

        // Now we add the exceded items to be rendered...
        string comment = null;

        if (numberOfItemsToRender < dataItems.Count)
        {
          string text = "{0} additional items";
          // Only the number is culture-formatted; the surrounding text is fixed.
          comment = string.Format(CultureInfo.CurrentCulture, text, dataItems.Count - numberOfItemsToRender);
        }

        // The full data goes in as Items and the trimmed list as ItemsToDisplay, so the template
        // can show the preview and still reach every dragged item.
        this.contentPresenter.Content = new DataForDragHovering(dragDropData, visibleItems, dataItems.Count - numberOfItemsToRender, comment, false, toolTip);
        this.contentPresenter.ContentTemplate = dragDropTemplate;
      }

      // Registering here makes the preview appear as soon as it is built; a null layer throws at
      // this point, and Detach is needed later to take it off.
      this.adornerLayer.Add(this);
    }

    #endregion

    /// <summary>
    /// A fixed cap shared by every instance; the trimming rules in the constructor are all
    /// expressed in terms of it.
    /// </summary>
    public static int MaxVisibleItems
    {
      get
      {
        return 5;
      }
    }

    #region Public functions

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="left">Value <see cref="double"/> that indicates the left position.</param>
    /// <param name="top">Value <see cref="double"/> that indicates the Top position.</param>
    public void SetPosition(double left, double top)
    {
      this.offset = new Point(left, top);

      if (this.adornerLayer != null)
      {
        // Asking the layer to update the adorned element's adorners is what lets the new offset
        // take effect through GetDesiredTransform.
        this.adornerLayer.Update(this.AdornedElement);
      }
    }

    /// <summary>
    /// Sets the availabel size and starts the truly render of the content.
    /// </summary>
    /// <param name="constraint">Value <see cref="Size"/> that indicates the available size for the external container.</param>
    /// <returns>Value <see cref="Size"/> that indicates the value of the value.</returns>
    protected override Size MeasureOverride(Size constraint)
    {
      // The adorner sizes itself to whatever the templated content wants within the constraint.
      this.contentPresenter.Measure(constraint);
      return this.contentPresenter.DesiredSize;
    }

    /// <summary>
    /// When overridden in a derived class, positions child elements and determines a size for a <see cref="FrameworkElement"/> derived class.
    /// </summary>
    /// <param name="finalSize">Value <see cref="Size"/> that indicates The final area within the parent that this object should use to arrange itself and its children.</param>
    /// <returns>Value <see cref="Size"/> that indicates the size that is required for the child.</returns>
    protected override Size ArrangeOverride(Size finalSize)
    {
      this.contentPresenter.Arrange(new Rect(finalSize));
      return finalSize;
    }

    /// <summary>
    /// This method is used to override the visual managment. 
    /// It will return the content that will be rendered.
    /// </summary>
    /// <param name="index">Value <see cref="int"/> that indicates the visual layer index.</param>
    /// <returns>Value <see cref="Visual"/> that indicates the visual layer content.</returns>
    protected override Visual GetVisualChild(int index)
    {
      // The index is ignored because VisualChildrenCount reports exactly one child, the presenter.
      return this.contentPresenter;
    }

    /// <summary>
    /// Gets this method is used to override the visual managment.
    /// The Adorner will add to the visual form the element contained in the content and the border
    /// It will return the size of the Adorner.
    /// </summary>
    protected override int VisualChildrenCount
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Modifies the position of the item to be dragged, with the tranfomation.
    /// </summary>
    /// <param name="transform">In this case we sent null. The base implementation returns its own GeneralTransform.
    /// This will be used to the  FrameworkElement to tell the location on the Visual 
    /// tree layout relative to some arbitrary element.</param>
    /// <returns>Value <see cref="GeneralTransform"/> that indicates the complet transformation. 
    /// This transformation includes a translation to the right position.</returns>
    public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
    {
      GeneralTransformGroup desiredTransform = new GeneralTransformGroup();

      // The layer's own placement over the adorned element comes first, and the stored offset is
      // then added as a translation on top of it.
      desiredTransform.Children.Add(base.GetDesiredTransform(transform));
      desiredTransform.Children.Add(new TranslateTransform(this.offset.X, this.offset.Y));

      return desiredTransform;
    }

    /// <summary>
    /// Removes this adorner from the AdornerLayer.
    /// </summary>
    public void Detach()
    {
      // Uses the layer captured in the constructor.
      this.adornerLayer.Remove(this);
    }

    #endregion
  }
}
