/*
 * A singleton that drives mouse-based drag and drop between WPF elements, configured through
 * attached properties. Setting IsDragSource or IsDropTarget on an element subscribes that
 * element's mouse or drag events to the single instance's handlers. Pressing the button records
 * the source control, the click position and whether the press landed on an already selected item.
 * Moving past the threshold builds a DataObject from the selected items in display order and runs
 * the blocking DragDrop.DoDragDrop; the drop-target handlers ask an IDropTarget found through
 * DataContext whether and where to drop, show adorners through an insertion processor and animate
 * auto-scrolling. Every handler shares the instance fields, so the state of one drag is kept at a
 * time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Documents;
using EvdaZa.Extensions;
using System.Windows.Media.Animation;
using System.Reflection;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace EvdaZa
{
  /// <summary>
  /// Access point for DragDrop, class is a singleton
  /// </summary>
  public class DragDropHelper
  {
    #region Fields

    /// <summary>
    /// Created on first need by ShowDraggedAdorner and detached and set back to null by
    /// RemoveDraggedAdorner; null means no dragged-item adorner is shown.
    /// </summary>
    private DraggedAdorner draggedAdorner;

    /// <summary>
    /// The element wich captures the movement of the mouse, it can be the window or the canvas
    /// </summary>
    UIElement topWindow;

    /// <summary>
    /// Time of the last click
    /// </summary>
    private int? lastClickTime;

    /// <summary>
    /// Position of mouse click, needed to check if a drag should be started.
    /// </summary>
    private Point initialMouseClickPosition;

    /// <summary>
    /// Selected object in the source list
    /// </summary>
    IList selectedSourceItems;

    /// <summary>
    /// The source control
    /// </summary>
    FrameworkElement sourceControl;

    /// <summary>
    /// The element where the item is rendered
    /// </summary>
    FrameworkElement sourceItemContainer;

    /// <summary>
    /// The element which is the source of the DragDrop
    /// </summary>
    FrameworkElement draggedUIElement;

    /// <summary>
    /// Is Mouse Input blocked
    /// </summary>
    bool hasMouseClickBeenSwallowed;

    /// <summary>
    /// The actual target element
    /// </summary>
    FrameworkElement targetElement;

    /// <summary>
    /// The actual target element
    /// </summary>
    ItemsControl targetItemsControl;

    /// <summary>
    /// Flags for for drop target mechanism.
    /// < 0 = Error
    /// 0  = Drop not possible.
    /// 1  = Drop possible.
    /// 2  = List is ordered, and insertion adorner should be used to indicate drop position.
    /// </summary>
    private int canDrop = 0;

    /// <summary>
    /// The scroller which is scrolled
    /// </summary>
    DependencyObject scroller;

    /// <summary>
    /// The magnetude of the scrolling
    /// </summary>
    private Vector scrollVelocity;

    /// <summary>
    /// Is the DragDrop Event a local application event or is it triggered from another
    /// application
    /// </summary>
    bool isApplicationLocalDragDrop;

    /// <summary>
    /// Used to set the Alt-Key to indicate a mouse up event
    /// </summary>
    private IntPtr simulatedClickId = (IntPtr)DateTime.Now.Millisecond;

    /// <summary>
    /// The index to select after an insertion, -1 causes no selection
    /// </summary>
    int indexToSelect = -1;

    /// <summary>
    /// Count of the Items once DragOver is called before the drop
    /// </summary>
    int itemsCountBeforeDropOperation = -1;

    /// <summary>
    /// The supposed count of the items
    /// </summary>
    int supposedItemsCountAfterDropOperation = -1;

    /// <summary>
    /// Replaced by CreateInsertionProcessor on each drag enter with data; its InsertionIndex and
    /// TargetItem are passed to IDropTarget.CanDrop and Drop, and it owns the insertion adorners
    /// that the drop-target handlers show, move and remove.
    /// </summary>
    SimpleInsertion insertionProcessor = new SimpleInsertion();

    /// <summary>
    /// Animates the scrolling while drag and drop
    /// </summary>
    DoubleAnimation scrollHorizontalAnimation = new DoubleAnimation();

    /// <summary>
    /// Animates the scrolling while drag and drop
    /// </summary>
    DoubleAnimation scrollVerticalAnimation = new DoubleAnimation();

    /// <summary>
    /// Stores the ScrollAnimation
    /// </summary>
    Storyboard scrollStoryboard = new Storyboard();

    /// <summary>
    /// Store the initialization of the scroll animation
    /// </summary>
    private bool isScrollAnimationInitialized;

    #region Statics

    /// <summary>
    /// Store the Timer for stopping the Animation
    /// </summary>
    static DispatcherTimer stopAnimationTimer = new DispatcherTimer(TimeSpan.FromSeconds(0.5), DispatcherPriority.Background, timer_Tick, Dispatcher.CurrentDispatcher);
    
    /// <summary>
    /// The only instance.
    /// </summary>
    private static DragDropHelper instance = new DragDropHelper();

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether the DragDropHelper is in the middle of a drag operation.
    /// </summary>
    /// <value>
    /// Returns <c>true</c> if a drag operation is in progress; otherwise, <c>false</c>.
    /// </value>
    public bool IsDoingDrag
    {
      // True only while DragDrop.DoDragDrop runs inside the mouse-move handler.
      get;
      // Set to true just before DoDragDrop and back to false once it returns or throws an
      // ArgumentException or COMException, which are caught there.
      private set;
    }

    #endregion

    #region Statics Methods



    /// <summary>
    /// Static field initializers run before this body, so creating the instance records the
    /// instance constructor's mark before this type-level mark.
    /// </summary>
    static DragDropHelper()
    {
      EvdaZa.Diagnostics.Trace.SetMark(typeof(DragDropHelper).FullName + " (.cctor)");
    }

    /// <summary>
    /// Returns the only instance of the class.
    /// </summary>
    public static DragDropHelper Instance
    {
      // The attached-property callbacks subscribe and unsubscribe this same instance's handlers,
      // so all sources and targets share its drag state.
      get { return instance; }
    }

    #endregion

    /// <summary>
    /// Protected, so outside code gets the object only through Instance or a subclass.
    /// </summary>
    protected DragDropHelper()
    {
      EvdaZa.Diagnostics.Trace.SetMark(this.GetType().FullName + " (.ctor)");
    }

    #region IsDragSource DependencyProperty

    /// <summary>
    /// Changing the value runs IsDragSourceChanged, which adds or removes the four mouse handlers
    /// on the element.
    /// </summary>
    public static readonly DependencyProperty IsDragSourceProperty =
                                               DependencyProperty.RegisterAttached("IsDragSource",
                                               typeof(bool),
                                               typeof(DragDropHelper),
                                               new UIPropertyMetadata(false, new PropertyChangedCallback(IsDragSourceChanged)));


    /// <summary>
    /// Rejects a null element with ArgumentNullException; the other single-element accessors of the
    /// attached properties in this class follow the same pattern.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static bool GetIsDragSource(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      return (bool)obj.GetValue(IsDragSourceProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetIsDragSource(DependencyObject obj, bool value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      obj.SetValue(IsDragSourceProperty, value);
    }

    /// <summary>
    /// WPF calls this only when the value actually changes, so setting true twice does not
    /// subscribe the handlers twice; elements that are not FrameworkElements are ignored.
    /// </summary>
    static void IsDragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      FrameworkElement element = obj as FrameworkElement;
      if (element != null)
      {
        if (object.Equals(e.NewValue, true))
        {
          // The bubbling MouseLeftButtonDown handler runs after the control's own processing of
          // the press, while the preview handlers run before it and can swallow the press.
          element.MouseLeftButtonDown += Instance.DragSource_MouseLeftButtonDown;
          element.PreviewMouseLeftButtonDown += Instance.DragSource_PreviewMouseLeftButtonDown;
          element.PreviewMouseLeftButtonUp += Instance.DragSource_PreviewMouseLeftButtonUp;
          element.PreviewMouseMove += Instance.DragSource_PreviewMouseMove;
        }
        else
        {
          element.MouseLeftButtonDown -= Instance.DragSource_MouseLeftButtonDown;
          element.PreviewMouseLeftButtonDown -= Instance.DragSource_PreviewMouseLeftButtonDown;
          element.PreviewMouseLeftButtonUp -= Instance.DragSource_PreviewMouseLeftButtonUp;
          element.PreviewMouseMove -= Instance.DragSource_PreviewMouseMove;
        }
      }
    }

    #endregion

    #region IsDropTarget DependencyProperty
    /// <summary>
    /// TargetType.None detaches the element as a target; any other value makes it accept drops and
    /// chooses how the drop position is indicated and where the IDropTarget is looked up.
    /// </summary>
    [TypeConverter(typeof(EnumValueConverter<TargetType>))]
    public static readonly DependencyProperty IsDropTargetProperty =
                                               DependencyProperty.RegisterAttached("IsDropTarget",
                                               typeof(TargetType),
                                               typeof(DragDropHelper),
                                               new UIPropertyMetadata(TargetType.None, new PropertyChangedCallback(IsDropTargetChanged)));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static TargetType GetIsDropTarget(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      return (TargetType)obj.GetValue(IsDropTargetProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetIsDropTarget(DependencyObject obj, TargetType value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(IsDropTargetProperty, value);
    }

    /// <summary>
    /// For elements that are not ItemsControls, a Trace assertion accepts only the six values
    /// listed; other values, such as None or Scrollable, fail the assertion but are still applied
    /// below.
    /// </summary>
    static void IsDropTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      FrameworkElement element = obj as FrameworkElement;
      if (!(element is ItemsControl))
      {
        Trace.Assert(e.NewValue.Equals(TargetType.ShowContent)
                  || e.NewValue.Equals(TargetType.Simple)
                  || e.NewValue.Equals(TargetType.ShowPosition)
                  || e.NewValue.Equals(TargetType.Explicit)
                  || e.NewValue.Equals(TargetType.External)
                  || e.NewValue.Equals(TargetType.ShowHover),
                     String.Format(CultureInfo.InvariantCulture, "Type {0} requires an ItemsControl as target", e.NewValue.ToString()));
      }

      if (element != null)
      {
        // None clears AllowDrop and removes the five drag handlers; any other value sets AllowDrop
        // and adds them.
        if (object.Equals(e.NewValue, TargetType.None))
        {
          element.AllowDrop = false;
          element.PreviewDrop -= Instance.DropTarget_PreviewDrop;
          element.PreviewDragEnter -= Instance.DropTarget_PreviewDragEnter;
          element.DragEnter -= Instance.DropTarget_DragEnter;
          element.PreviewDragOver -= Instance.DropTarget_PreviewDragOver;
          element.PreviewDragLeave -= Instance.DropTarget_PreviewDragLeave;
        }
        else
        {
          element.AllowDrop = true;
          element.PreviewDrop += Instance.DropTarget_PreviewDrop;
          element.PreviewDragEnter += Instance.DropTarget_PreviewDragEnter;
          element.DragEnter += Instance.DropTarget_DragEnter;
          element.PreviewDragOver += Instance.DropTarget_PreviewDragOver;
          element.PreviewDragLeave += Instance.DropTarget_PreviewDragLeave;
        }
      }
    }

    #endregion

    #region IsDropSource DependencyProperty

    /// <summary>
    /// Read by CreateInsertionProcessor: when the current target has this set and shares its
    /// DataContext with the source control, a position adorner is used whatever the target's
    /// TargetType is.
    /// </summary>
    public static readonly DependencyProperty IsDropSourceProperty =
                                               DependencyProperty.RegisterAttached("IsDropSource",
                                               typeof(bool),
                                               typeof(DragDropHelper),
                                               new UIPropertyMetadata(false));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static bool GetIsDropSource(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      return (bool)obj.GetValue(IsDropSourceProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetIsDropSource(DependencyObject obj, bool value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }
      obj.SetValue(IsDropSourceProperty, value);
    }



    /// <summary>
    /// Picks the insertion processor for the element that just received PreviewDragEnter. Example:
    /// dragging inside one list whose IsDropSource is true and whose DataContext equals the
    /// source's gives a position adorner even if the list's TargetType is ShowContent. Otherwise
    /// TargetType decides; Simple, Explicit, External and None all fall through to SimpleInsertion.
    /// </summary>
    private void CreateInsertionProcessor()
    {
      if (targetElement == null)
        return;

      // The DataContext comparison uses Equals, so two distinct objects that compare equal also
      // count as the same collection.
      if (GetIsDropSource(targetElement) && sourceControl != null && sourceControl.DataContext != null &&
          sourceControl.DataContext.Equals(targetElement.DataContext))
      {
        insertionProcessor = new AdornedInsertion(InsertionAdorner.Create);
        return;
      }

      TargetType targetType = GetIsDropTarget(targetElement);
      if (targetType == TargetType.Scrollable)
      {
        insertionProcessor = new ScrollableInsertion();
      }
      // Adorner indicates insertion position
      else if (targetType == TargetType.ShowPosition)
      {
        insertionProcessor = new AdornedInsertion(InsertionAdorner.Create);
      }
      // Adorner shows the dragged elements
      else if (targetType == TargetType.ShowContent)
      {
        insertionProcessor = new AdornedInsertion(InsertionAdornerContent.Create);
      }
      // Adorner highlights the dragged object
      else if (targetType == TargetType.ShowHover)
      {
        insertionProcessor = new HoveringAdorner();
      }
      else
      {
        insertionProcessor = new SimpleInsertion();
      }
    }
    #endregion

    #region DragDropTemplate DependencyProperty

    /// <summary>
    /// Read on the source control, or on the target when no source control is set, by
    /// ShowDraggedAdorner; without a template no dragged-item adorner is drawn.
    /// </summary>
    public static readonly DependencyProperty DragDropTemplateProperty =
                                               DependencyProperty.RegisterAttached("DragDropTemplate",
                                               typeof(DataTemplate),
                                               typeof(DragDropHelper),
                                               new UIPropertyMetadata(null));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static DataTemplate GetDragDropTemplate(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (DataTemplate)obj.GetValue(DragDropTemplateProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetDragDropTemplate(DependencyObject obj, DataTemplate value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(DragDropTemplateProperty, value);
    }

    #endregion

    #region IsDraggingBlockedProperty DependencyProperty
    /// <summary>
    /// Inherits down the element tree, so setting it on a container blocks drags that start on any
    /// of its descendants; the preview-down handler checks it on the clicked element.
    /// </summary>
    public static readonly DependencyProperty IsDraggingBlockedProperty =
    DependencyProperty.RegisterAttached("IsDraggingBlocked",
                                        typeof(bool),
                                        typeof(DragDropHelper),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static bool GetIsDraggingBlocked(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (bool)obj.GetValue(IsDraggingBlockedProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetIsDraggingBlocked(DependencyObject obj, bool value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(IsDraggingBlockedProperty, value);
    }

    #endregion

    #region IsValidDragSource DependencyProperty
    /// <summary>
    /// Registered without metadata, so it defaults to false and does not inherit; the bubbling
    /// mouse-down handler reads it on the exact element that was clicked.
    /// </summary>
    public static readonly DependencyProperty IsValidDragSourceProperty =
    DependencyProperty.RegisterAttached("IsValidDragSource",
                                        typeof(bool),
                                        typeof(DragDropHelper));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static bool GetIsValidDragSource(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (bool)obj.GetValue(IsValidDragSourceProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetIsValidDragSource(DependencyObject obj, bool value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(IsValidDragSourceProperty, value);
    }

    #endregion

    #region Orientation DependencyProperty

    /// <summary>
    /// None is the default and lets the two-argument GetOrientation derive an orientation from the
    /// item container's panel.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty =
                                               DependencyProperty.RegisterAttached("Orientation",
                                               typeof(DragDropOrientations),
                                               typeof(DragDropHelper),
                                               new UIPropertyMetadata(DragDropOrientations.None));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static DragDropOrientations GetOrientation(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (DragDropOrientations)obj.GetValue(OrientationProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetOrientation(DependencyObject obj, DragDropOrientations value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(OrientationProperty, value);
    }
    /// <summary>
    /// Returns the explicit Orientation value if one is set; otherwise, when an item container is
    /// given, it starts from BothVertical and switches to BothHorizontal if the container's visual
    /// parent has an Orientation property set to Horizontal. The container's parent is expected to
    /// be a Panel.
    /// </summary>
    public static DragDropOrientations GetOrientation(DependencyObject targetControl, DependencyObject itemContainer)
    {
      if (targetControl == null)
      {
        throw new ArgumentNullException("targetControl");
      }

      DragDropOrientations orientation = (DragDropOrientations)targetControl.GetValue(OrientationProperty);

      if (orientation == DragDropOrientations.None && itemContainer != null)
      {
        orientation = DragDropOrientations.BothVertical;
        Panel parentPanel = VisualTreeHelper.GetParent(itemContainer) as Panel;
        // Reflection lets any panel that exposes a property named Orientation of type Orientation,
        // such as a StackPanel, take part without a type check.
        PropertyInfo property = parentPanel.GetType().GetProperty("Orientation");
        if (property != null && (Orientation)property.GetValue(parentPanel, null) == Orientation.Horizontal)
        {
          orientation = DragDropOrientations.BothHorizontal;
        }
      }

      return orientation;
    }

    #endregion

    #region AutoScrollVelocity DependencyProperty

    /// <summary>
    /// The default velocity is (1, 1); the value is stored per element like the other attached
    /// properties.
    /// </summary>
    public static readonly DependencyProperty AutoScrollVelocityProperty =
    DependencyProperty.RegisterAttached("AutoScrollVelocity",
                                        typeof(Point),
                                        typeof(DragDropHelper),
                                        new UIPropertyMetadata(new Point(1, 1)));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static Point GetAutoScrollVelocity(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (Point)obj.GetValue(AutoScrollVelocityProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetAutoScrollVelocity(DependencyObject obj, Point value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(AutoScrollVelocityProperty, value);
    }

    #endregion

    #region DragDropEffects DependencyProperty

    /// <summary>
    /// Read on the source control when a drag starts and passed to DoDragDrop as the allowed
    /// effects; the default allows both Copy and Move.
    /// </summary>
    public static readonly DependencyProperty DragDropEffectsProperty =
    DependencyProperty.RegisterAttached("DragDropEffects",
                                        typeof(DragDropEffects),
                                        typeof(DragDropHelper),
                                        new UIPropertyMetadata(DragDropEffects.Copy | DragDropEffects.Move));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static DragDropEffects GetDragDropEffects(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (DragDropEffects)obj.GetValue(DragDropEffectsProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetDragDropEffects(DependencyObject obj, DragDropEffects value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(DragDropEffectsProperty, value);
    }

    #endregion

    /// <summary>
    /// The Mouse Press should be forwarded to the ItemsControl to change the ItemsSource
    /// </summary>
    static bool AreSelectionModifyersKeysUsed
    {
      // True when Ctrl, Shift or both are held; such presses are left to the control so it can
      // extend or toggle the selection.
      get
      {
        return (Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != 0;
      }
    }

    #region DragSource PreviewMouseLeftButtonDown

    /// <summary>
    /// Runs after the control has processed the press, so a selection just changed by this click is
    /// captured. When the press landed outside any item container, sourceItemContainer is null and
    /// the source control's current SelectedItems become the drag payload; controls without that
    /// property yield null and nothing is stored.
    /// </summary>
    void DragSource_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (AreSelectionModifyersKeysUsed || !GetIsValidDragSource((DependencyObject)e.OriginalSource))
        return;

      if (sourceItemContainer == null && sourceControl != null)
      {
        IList curSelectedItems = sourceControl.GetValue(ListBox.SelectedItemsProperty) as IList;
        if (curSelectedItems != null)
        {
          selectedSourceItems = curSelectedItems;
        }
      }
    }

    #region DragSource_PreviewMouseLeftButtonDown

    /// <summary>
    /// Decides at press time whether a later move may start a drag, and records the source control,
    /// its top ancestor and the press position for the movement threshold. A press on an item that
    /// is already selected is marked handled, so the control does not collapse a multi-selection
    /// before the drag; the button-up handler replays the click if no drag follows.
    /// </summary>
    void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Presses synthesized by the button-up handler carry simulatedClickId as extra message info;
      // they are let through untouched so the Selector can process them and the drag state is not
      // reset.
      if (NativeMethods.GetMessageExtraInfo() == simulatedClickId) return;

      selectedSourceItems = null;
      if (!GetIsDraggingBlocked((DependencyObject)e.OriginalSource))
      {
        // Double click - no drag drop
        if (lastClickTime.HasValue && e.Timestamp - lastClickTime.Value < NativeMethods.GetDoubleClickTime())
        {
          // Example with a 500 ms double-click time: presses at 1000 and 1300 differ by 300, so a
          // MouseDoubleClick is raised. lastClickTime is not updated here, so a third press at
          // 1600 is measured against 1000, gives 600, and starts a new click.
          MouseButtonEventArgs newEvent = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, e.ChangedButton,
                                                                   e.StylusDevice);
          newEvent.RoutedEvent = Control.MouseDoubleClickEvent;

          (e.OriginalSource as UIElement).RaiseEvent(newEvent);
          return;
        }

        lastClickTime = e.Timestamp;

        sourceControl = (FrameworkElement)sender;
        // Positions are taken relative to this top ancestor at press and move time, so the
        // threshold compares points in one coordinate space.
        topWindow = (UIElement)(object)DragDropUtilities.FindTopAncestor(sourceControl);
        initialMouseClickPosition = e.GetPosition(topWindow);
        draggedUIElement = e.OriginalSource as FrameworkElement;

        IDragSource dragSource = sourceControl.DataContext as IDragSource;
        IItemsHost itemsHost = sourceControl as IItemsHost;
        ItemsControl itemsSourceControl = sourceControl as ItemsControl;

        if (itemsSourceControl != null)
        {
          // A press outside any item container returns here with the control recorded but no
          // container and nothing swallowed.
          sourceItemContainer = DragDropUtilities.GetItemContainer(itemsSourceControl, e.OriginalSource as DependencyObject);
          if (sourceItemContainer == null)
          {
            return;
          }

          if (Selector.GetIsSelected(sourceItemContainer))
          {
            hasMouseClickBeenSwallowed = e.Handled = true;
            return;
          }
        }
        // no ItemsControl look for IDragSource
        else if (itemsHost != null)
        {
          if (draggedUIElement != null)
          {
            // The search climbs from the clicked element toward sourceControl and stops at the
            // first ContentControl that the host recognises as one of its item containers.
            ContentControl container = draggedUIElement.TryFindAncestor<ContentControl>(sourceControl, candidate => itemsHost.ContainsItemContainer(candidate));
            if(container== null)
              return;
            object item = container.DataContext;

            if (itemsHost.SelectedItems.Contains(item))
            {
              hasMouseClickBeenSwallowed = e.Handled = true;
            }
          }
        }
        else if (dragSource != null)
        {
          // Without an ItemsControl or IItemsHost, the source's DataContext must implement
          // IDragSource; the clicked element's DataContext is matched against its Items.
          if (draggedUIElement != null)
          {
            object item = draggedUIElement.DataContext;

            if (dragSource.Items.Contains(item))
            {
              hasMouseClickBeenSwallowed = e.Handled = true;
            }
          }

        }
        else Trace.Fail("No ItemsControl - ViewModel must implement IDragSource");

      }
  }

    #endregion

    /// <summary>
    /// Works in two steps. While no items are chosen and the pointer has moved far enough, it
    /// decides what to drag from the recorded source. Once items exist, it orders them, builds the
    /// DataObject and runs the blocking drag, then restores the top window, scrolling and fields.
    /// Moves without a recorded source control, as after a button-up, return at once.
    /// </summary>
    void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
    {
      if (sourceControl == null)
        return;

      if (selectedSourceItems == null
        && DragDropUtilities.IsMovementBigEnough(initialMouseClickPosition, e.GetPosition(topWindow)))
      {
        if(sourceItemContainer != null){
          // The container was not selected at press time, so SelectedItems is read now, after the
          // control has selected the clicked item.
          selectedSourceItems = sourceControl.GetValue(ListBox.SelectedItemsProperty) as IList;
        }
        else
        {
          IDragSource dragSource = sourceControl.DataContext as IDragSource;

          IItemsHost itemsHost = sourceControl as IItemsHost;
          if (itemsHost != null)
          {
            if (draggedUIElement != null)
            {
              ContentControl container = draggedUIElement.TryFindAncestor<ContentControl>(sourceControl, item => itemsHost.ContainsItemContainer(item));
              if (container != null)
              {
                object item = container.DataContext;
                if (itemsHost.SelectedItems.Contains(item))
                  selectedSourceItems = itemsHost.SelectedItems;
              }
              else if( draggedUIElement is Image || draggedUIElement.TryFindAncestor<Image>(sourceControl, image => true)!=null)
              {
                  selectedSourceItems = itemsHost.SelectedItems;
              }

            }
          }
          else if(dragSource != null)
          {
            if (draggedUIElement != null)
            {
              object item = draggedUIElement.DataContext;
              // A null DataContext is never treated as a member of the source's Items.
              if (item != null && dragSource.Items.Contains(item))
              {
                selectedSourceItems = dragSource.Items;
              }
            }

          }
          
        }

        
      }

      if (selectedSourceItems != null && DragDropUtilities.IsMovementBigEnough(initialMouseClickPosition, e.GetPosition(topWindow)))
      {
        ItemsControl itemsSourceControl = sourceControl as ItemsControl;
        IItemsHost itemsSource = sourceControl as IItemsHost;
        
        if (itemsSourceControl != null)
        {
          // Reorders the selection to match display order and drops duplicates. Example: Items [A,
          // B, C, D] with D selected before B gives SelectedItems [D, B]; walking Items yields [B,
          // D]. Selected objects missing from Items are left out.
          HashSet<object> selectedAsSet = new HashSet<object>(selectedSourceItems.OfType<object>());
          List<object> selectedDataItems = new List<object>(selectedAsSet.Count);

          foreach (var dataItem in itemsSourceControl.Items)
          {
            if (selectedAsSet.Contains(dataItem)) // preserve the order 
            {
              selectedDataItems.Add(dataItem);
            }
          }

          selectedSourceItems = selectedDataItems;
        }
        else if (itemsSource != null)
        {
          HashSet<object> selectedAsSet = new HashSet<object>(selectedSourceItems.OfType<object>());
          List<object> selectedDataItems = new List<object>(selectedAsSet.Count);

          foreach (var dataItem in itemsSource.Items)
          {
            if (selectedAsSet.Contains(dataItem)) // preserve the order 
            {
              selectedDataItems.Add(dataItem);
            }
          }

          selectedSourceItems = selectedDataItems;
        }

        // An IDragSource DataContext supplies its own Items as the payload instead of the ordered
        // selection.
        IList data = selectedSourceItems;
        IDragSource source = sourceControl.DataContext as IDragSource;
        if (source != null)
        {
          data = source.Items;
        }
        DataObject dataObject = null;
        // Without a provider the payload is stored under the DragDropHelper type as format, so
        // drop code must ask for that same type to read the list.
        IDragDataProvider provider = sourceControl.DataContext as IDragDataProvider;
        if (provider != null)
        {
          dataObject = provider.Create(data);
          if(dataObject == null)
          {
            Trace.Fail("IDragDataProvider failed to create a DataObject");
            dataObject = new DataObject();
          }
        }
        else
        {
          dataObject = new DataObject(typeof(DragDropHelper), data);
        }

        // The top ancestor's AllowDrop is saved so it can be restored after the drag. Enabling it
        // lets the TopWindow handlers receive drag events over areas that are not drop targets,
        // where they show a no-drop cursor and keep the dragged adorner following the pointer.
        bool UsesDragDropAdorner = topWindow.AllowDrop;
        topWindow.AllowDrop = true;
        topWindow.DragEnter += TopWindow_DragEnter;
        topWindow.DragOver += TopWindow_DragOver;
        topWindow.DragLeave += TopWindow_DragLeave;

        // Set effects allowed from attached property
        DragDropEffects effects = (DragDropEffects)sourceControl.GetValue(DragDropEffectsProperty);

        // Paired with StopScrollAnimation after the drag, which removes the animations this call
        // adds to the storyboard.
        InitScrollAnimation();

        isApplicationLocalDragDrop = true;

        try
        {
          this.IsDoingDrag = true;
          // DoDragDrop runs a nested loop and returns only after drop or cancel; all drop-target
          // handlers of this instance run during it.
          DragDrop.DoDragDrop(sender as DependencyObject, dataObject, effects);
        }
        catch (ArgumentException)
        {
          // timing issue, we seem to occasionally call DragDrop twice in succession.  
        }
        catch (COMException)
        {
          // attempt to clean up the drag/drop garbage ht comes in when the apps are closed
          // before the DDT is complete
        }

        // Cleanup runs whether the drag completed or threw one of the two caught exceptions.
        this.IsDoingDrag = false;
        RemoveDraggedAdorner();

        StopScrollAnimation();

        // Restores the saved AllowDrop and removes the temporary top-window handlers so later
        // drags start from a clean state.
        topWindow.AllowDrop = UsesDragDropAdorner;
        topWindow.DragEnter -= TopWindow_DragEnter;
        topWindow.DragOver -= TopWindow_DragOver;
        topWindow.DragLeave -= TopWindow_DragLeave;

        selectedSourceItems = null;
        sourceControl = null;
        isApplicationLocalDragDrop = false;
        hasMouseClickBeenSwallowed = false;
        // Clearing hasMouseClickBeenSwallowed above keeps the button-up handler from replaying the
        // press that started this drag.
        e.Handled = true;

        // A null event argument signals that a locally started drag has ended; subscribers must
        // accept null.
        if (DropTargetChanged != null)
        {
          DropTargetChanged(sender, null);
        }
      }
    }

    #region DragSource_PreviewMouseLeftButtonUp

    /// <summary>
    /// Replays a swallowed press when the button is released without a drag. With Ctrl or Shift the
    /// press is resent through the system input queue so the Selector changes the selection;
    /// otherwise a Button between the clicked element and the pressed element is invoked, or
    /// MouseDown and MouseUp are raised directly. The finally block clears the source fields even
    /// when replaying throws.
    /// </summary>
    void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      try
      {
        if (hasMouseClickBeenSwallowed)
        {
          hasMouseClickBeenSwallowed = false;

          // If user has ctrl-key or shift-key pressed we simulate a MouseDown
          // because we have swallowed this event and the Selector needs to modify the
          // selection
          if (AreSelectionModifyersKeysUsed)
          {
            // Both synthesized events carry simulatedClickId, so the preview-down handler returns
            // early and the Selector receives the press with the modifier keys still held.
            NativeMethods.mouse_event(2, 0, 0, 0, simulatedClickId);
            NativeMethods.mouse_event(4, 0, 0, 0, simulatedClickId);
          }
          else
          {
            FrameworkElement clickedElement = e.OriginalSource as FrameworkElement;

            // FindVisualAncestorBy type does not work for Buttons because the
            // Template does not know the DraggedUIElement. The Visual Tree
            // contains a Border.
            // We need to check this special case first

            Button button = clickedElement.TryFindAncestor<Button>(draggedUIElement, item => true);
            if (button != null)
            {
              // Invoking through the automation peer performs the button's click without another
              // mouse press, which the swallowed press would otherwise have produced.
              ButtonAutomationPeer buttonPeer = new ButtonAutomationPeer(button);

              IInvokeProvider invokeProv =
                      buttonPeer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
              invokeProv.Invoke();
              e.Handled = true;
              return;
            }

            // Raised as routed events on the element, not through the input system, with a
            // timestamp of 0.
            clickedElement.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = UIElement.MouseDownEvent });
            clickedElement.RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = UIElement.MouseUpEvent });
          }
          e.Handled = true;
        }
      }
      finally
      {
        sourceControl = null;
        draggedUIElement = null;
        sourceItemContainer = null;
        selectedSourceItems = null;
      }
    }

    #endregion

    #endregion

    /// <summary>
    /// Move only when the drag started inside this application and the current target is the source
    /// control itself, and Ctrl is not held. Example: reordering within one list gives Move, or
    /// Copy with Ctrl; dropping on another list gives Copy even when Move is allowed.
    /// </summary>
    private DragDropEffects GetDragDropEffects(DragEventArgs e)
    {
      if (e.IsDragSourceInternal() && sourceControl == targetElement)
      {
        if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
        {
          return DragDropEffects.Copy;
        }
        else
        {
          return DragDropEffects.Move;
        }
      }
      else
        return DragDropEffects.Copy; // to another app, we're always a copy
    }
    #region DropTarget DragDrop Events
    /// <summary>
    /// Check only direct parent including Window (used for redirected events)
    /// </summary>
    private static IDropTarget TryFindDropTarget(DependencyObject item, object sender)
    {
      while (item != null && item != sender)
      {
        FrameworkElement element = item as FrameworkElement;
        if (element != null)
        {
          IDropTarget target = element.DataContext as IDropTarget;
          if (target != null)
            return target;
        }

        item = VisualTreeHelper.GetParent(item);
      }

      return null;
    }

    /// <summary>
    /// Only the element recorded by the latest PreviewDragEnter takes the drop; with nested targets
    /// the tunnelling enter event records the inner one last, so outer targets return here.
    /// Adorners are removed before Drop runs, and -1 is passed when the processor has no insertion
    /// index.
    /// </summary>
    void DropTarget_PreviewDrop(object sender, DragEventArgs e)
    {
      if (targetElement != sender) return;
      RemoveDraggedAdorner();

      insertionProcessor.RemoveAdorner();

      // A hit test that finds nothing at the drop point skips Drop entirely.
      HitTestResult hitResult = VisualTreeHelper.HitTest(targetElement, e.GetPosition(targetElement));
      if (hitResult != null)
      {
        TargetType targetType = (TargetType)targetElement.GetValue(IsDropTargetProperty);

        IDropTarget target = null;

        // Check targetControl first (only equal for targetType SHOWCONTENT, called in Adorner)
        // Other cases, we have to check the full Visual-Tree upwards
        if (targetType == TargetType.Explicit ||
            targetType == TargetType.ShowContent ||
            targetType == TargetType.ShowHover)
        {
          target = targetElement.DataContext as IDropTarget;
        }
        else
        {
          target = TryFindDropTarget(hitResult.VisualHit, sender);
        }

        if (target != null)
        {
          int insertionIndex = -1;
          if (insertionProcessor.InsertionIndex.HasValue)
          {
            insertionIndex = insertionProcessor.InsertionIndex.Value;
          }
          e.Effects = GetDragDropEffects(e);
          target.Drop(e, insertionIndex, insertionProcessor.TargetItem);
        }
      }
    }

    /// <summary>
    /// Makes sender the current target, moving the LayoutUpdated subscription from the previous
    /// target to it. The cast requires sender to be a FrameworkElement, which holds because
    /// IsDropTargetChanged subscribes FrameworkElements only.
    /// </summary>
    void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
    {
      if (targetItemsControl != null)
        targetItemsControl.LayoutUpdated -= targetItemsControl_LayoutUpdated;
      if (targetElement != null)
        targetElement.LayoutUpdated -= targetElement_LayoutUpdated;
      targetElement = (FrameworkElement)sender;
      targetItemsControl = sender as ItemsControl;


      // The LayoutUpdated handlers act only when indexToSelect is not -1, applying a pending
      // selection once the target has laid out its items.
      if (targetItemsControl != null)
      {
        targetItemsControl.LayoutUpdated += targetItemsControl_LayoutUpdated;
      }
      else if(sender is IItemsHost)
      {
        targetElement.LayoutUpdated +=targetElement_LayoutUpdated;
      }

      IDropTarget target = null;

      if (e.Data != null)
      {
        // Chooses the insertion processor before the hit test, so the CanDrop call below can use
        // its InsertionIndex.
        Instance.CreateInsertionProcessor();
        HitTestResult hitResult = VisualTreeHelper.HitTest(targetElement, e.GetPosition(targetElement));
        TargetType targetType = TargetType.None;

        // If the hit test finds nothing, canDrop keeps the value from the previous target and the
        // branch below decides on that value.
        if (hitResult != null && hitResult.VisualHit != null)
        {
          targetType = (TargetType)targetElement.GetValue(IsDropTargetProperty);

          // Check targetControl first (only equal for targetType SHOWCONTENT, called in Adorner)
          // Other cases, we have to check the full Visual-Tree upwards
          if (targetType == TargetType.Explicit ||
              targetType == TargetType.ShowContent ||
              targetType == TargetType.ShowHover)
          {
            target = targetElement.DataContext as IDropTarget;
          }
          else
          {
            target = TryFindDropTarget(hitResult.VisualHit, sender);
          }

          // External targets accept the drag without consulting any IDropTarget.
          if (targetType == TargetType.External)
          {
            e.Effects = GetDragDropEffects(e);
            canDrop = 1;
          }
          else if (target != null)
          {
            int insertionIndex = -1;
            if (insertionProcessor.InsertionIndex.HasValue)
            {
              insertionIndex = insertionProcessor.InsertionIndex.Value;
            }
            e.Effects = GetDragDropEffects(e);
            canDrop = target.CanDrop(e, insertionIndex);
          }
          else
          {
            canDrop = 0;
          }
        }

        // A positive canDrop can still be refused: an IDropTargetExtension may veto the
        // processor's target item, and without an extension any value above 10000 is refused.
        // Example: 10002 with an accepting extension calls ShowAdorner(false), as 2 does; 10002
        // without an extension sets the effects to None; 1 calls ShowAdorner(true).
        if (canDrop > 0)
        {
          Vector velocity = insertionProcessor.PrepareAutoScrolling(e, targetElement, targetType);
          IDropTargetExtension extension = target as IDropTargetExtension;
          if ((extension != null && !extension.CanDropToTargetItem(e, insertionProcessor.TargetItem, canDrop)) ||
                (extension == null && canDrop > 10000))
          {
            canDrop = 0;
            e.Effects = DragDropEffects.None;
          }
          else
          {
            ShowDraggedAdorner(e);
            SetScrollVelocity(velocity, e);
            insertionProcessor.ShowAdorner(canDrop != 2 && canDrop != 10002);
          }
        }
        else
        {
          e.Effects = DragDropEffects.None;
        }

        // Raised on every drag enter that carries data, including when no IDropTarget was found.
        if (DropTargetChanged != null)
        {
          DropTargetChanged(sender, new DropTargetEventArgs { DropTarget = target, DragArgs = e });
        }
      }
    }

    /// <summary>
    /// Marking the bubbling DragEnter handled keeps it from reaching TopWindow_DragEnter, which
    /// would set the effects to None.
    /// </summary>
    void DropTarget_DragEnter(object sender, DragEventArgs e)
    {
      e.Handled = true;
    }

    /// <summary>
    /// Updates the dragged adorner, effects, auto-scroll velocity and insertion adorner while
    /// canDrop from the last enter is positive. The event is always marked handled, so the bubbling
    /// DragOver does not reach TopWindow_DragOver.
    /// </summary>
    void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
    {
      ShowDraggedAdorner(e);

      // Continue processing as long as canDrop is >+ 0
      if (canDrop > 0)
      {
        TargetType targetType = (TargetType)targetElement.GetValue(IsDropTargetProperty);
        e.Effects = GetDragDropEffects(e);
        Vector velocity = insertionProcessor.PrepareAutoScrolling(e, targetElement, targetType);
        SetScrollVelocity(velocity, e);

        insertionProcessor.UpdateAdornerPosition(canDrop != 2 && canDrop != 10002); 

        // Drags from another application never reach the drag-start cleanup, so the animation is
        // initialised on demand and the timer is restarted on every DragOver; once DragOver stops
        // arriving for 0.5 s, timer_Tick stops the scrolling.
        if (!isApplicationLocalDragDrop)
        {
          if (!isScrollAnimationInitialized)
          {
            InitScrollAnimation();
          }

          stopAnimationTimer.Stop();
          stopAnimationTimer.Start();
        }
      }
      else
      {
        e.Effects = DragDropEffects.None;
      }

      e.Handled = true;
    }

    /// <summary>
    /// Forgets the current target and its LayoutUpdated subscription and removes the insertion
    /// adorner. The dragged adorner stays for drags started here, where sourceControl is set, and
    /// follows the pointer through the TopWindow handlers.
    /// </summary>
    void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
    {
      if (targetItemsControl != null)
      {
        targetItemsControl.LayoutUpdated -= targetItemsControl_LayoutUpdated;
        targetItemsControl = null;
      }
      if (targetElement != null)
      {
        targetElement.LayoutUpdated -= targetElement_LayoutUpdated;
        targetElement = null;
      }

      insertionProcessor.RemoveAdorner();

      if (sourceControl == null)
      {
        RemoveDraggedAdorner();
      }
    }

    /// <summary>
    /// Applies a pending selection after a drop once layout has run. Example: indexToSelect 3, 5
    /// items before, 7 expected after, Items.Count 7 gives counter 7 - 5 = 2, so items 3 and 4 are
    /// selected; with only 6 items the counter is 1. Single selection mode, or an unknown expected
    /// count of -1, just sets SelectedIndex.
    /// </summary>
    void targetItemsControl_LayoutUpdated(object sender, EventArgs e)
    {
      if (indexToSelect != -1)
      {
        IList selectedItemsAsIList = targetItemsControl.GetValue(ListBox.SelectedItemsProperty) as IList;
        if (selectedItemsAsIList != null)
        {
          // we used SelectedIndex Property if DataCollection is Single
          if ((SelectionMode)targetItemsControl.GetValue(ListBox.SelectionModeProperty) == SelectionMode.Single ||
            supposedItemsCountAfterDropOperation == -1)
          {
            targetItemsControl.SetValue(Selector.SelectedIndexProperty, indexToSelect);
          }
          else
          {
            if (0 < selectedItemsAsIList.Count)
            {
              selectedItemsAsIList.Clear();
            }

            if (targetItemsControl.HasItems)
            {
              // Math.Min caps the count at the items actually present, and the counter is raised
              // to at least 1 so the item at indexToSelect is always chosen.
              int counter = Math.Min(targetItemsControl.Items.Count, supposedItemsCountAfterDropOperation) -
                            itemsCountBeforeDropOperation;
              if (counter <= 1)
              {
                counter = 1;
              }

              for (int i = indexToSelect; i < indexToSelect + counter; i++)
              {
                if (targetItemsControl.Items.Count <= i)
                {
                  break;
                }
                selectedItemsAsIList.Add(targetItemsControl.Items[i]);
              }
            }
          }
        }
        // Fall-Back if Selected-Items is not set.
        else
        {
          // Access the display element of the current index
          UIElement uiElement = targetItemsControl.ItemContainerGenerator.ContainerFromIndex(indexToSelect) as UIElement;
          // ContainerFromIndex returns null when no container exists for that index, for example
          // when it has not been generated; nothing is selected then, but the pending values are
          // still reset below.
          if (uiElement != null)
          {
            // Simulate a selection of the targeted item
            KeyEventArgs e1 = new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(uiElement), 0, Key.Space);
            e1.RoutedEvent = Keyboard.KeyDownEvent;
            uiElement.RaiseEvent(e1);
          }
        }

        // Resetting the three values to -1 makes the selection apply once, not on every later
        // layout pass.
        indexToSelect = -1;
        itemsCountBeforeDropOperation = -1;
        supposedItemsCountAfterDropOperation = -1;
      }
    }

    /// <summary>
    /// Counterpart of the ItemsControl handler for IItemsHost targets, using the same counter rule;
    /// it has no selection-mode check, so only an expected count of -1 or a null SelectedItems
    /// falls back to SetSelectIndex.
    /// </summary>
    void targetElement_LayoutUpdated(object sender, EventArgs e)
    {
      IItemsHost itemsHost = targetElement as IItemsHost;
      if (itemsHost == null) return;

      if (indexToSelect != -1)
      {
        var selectedItems = itemsHost.SelectedItems;
        if (selectedItems != null)
        {
          if (supposedItemsCountAfterDropOperation == -1)
          {
            itemsHost.SetSelectIndex(indexToSelect);
          }
          else
          {
            if (0 < selectedItems.Count)
            {
              selectedItems.Clear();
            }

            IList items = itemsHost.Items;

            if (items.Count > 0)
            {
              int counter = Math.Min(items.Count, supposedItemsCountAfterDropOperation) -
                            itemsCountBeforeDropOperation;
              if (counter <= 1)
              {
                counter = 1;
              }

              for (int i = indexToSelect; i < indexToSelect + counter; i++)
              {
                if (items.Count <= i)
                {
                  break;
                }
                selectedItems.Add(items[i]);
              }
            }
          }
        }
        else
        {
          itemsHost.SetSelectIndex(indexToSelect);
        }

        indexToSelect = -1;
        itemsCountBeforeDropOperation = -1;
        supposedItemsCountAfterDropOperation = -1;
      }
    }

    /// <summary>
    /// Over parts of the top window outside any drop target, the drag shows a no-drop cursor while
    /// the dragged adorner keeps following the pointer.
    /// </summary>
    void TopWindow_DragEnter(object sender, DragEventArgs e)
    {
      if (!IsChildOfDropTarget(e.OriginalSource))
      {
        e.Effects = DragDropEffects.None;
        ShowDraggedAdorner(e);
        e.Handled = true;
      }
    }

    void TopWindow_DragOver(object sender, DragEventArgs e)
    {
      if (!IsChildOfDropTarget(e.OriginalSource))
      {
        e.Effects = DragDropEffects.None;
        ShowDraggedAdorner(e);
        e.Handled = true;
      }
    }

    void TopWindow_DragLeave(object sender, DragEventArgs e)
    {
      if (!IsChildOfDropTarget(e.OriginalSource))
      {
        RemoveDraggedAdorner();
        e.Handled = true;
      }
    }

    /// <summary>
    /// The walk starts at the original source's visual parent, so the source's own IsDropTarget
    /// value is not consulted; any ancestor with a value other than None counts.
    /// </summary>
    static bool IsChildOfDropTarget(object originalSource)
    {
      DependencyObject target = originalSource as DependencyObject;
      if (target != null)
      {
        while ((target = VisualTreeHelper.GetParent(target)) != null)
        {
          if ((TargetType)target.GetValue(IsDropTargetProperty) != TargetType.None)
            return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Add a DraggedAdorner if not existing
    /// </summary>
    void ShowDraggedAdorner(DragEventArgs e)
    {
      // The adorner is created once per drag, on the source control if one is set, otherwise on
      // the current target. Creation needs selectedSourceItems, which only the drag-source
      // handlers set, and a DragDropTemplate on that element; string data in the drag is passed
      // along as text, or an empty string when there is none.
      if (draggedAdorner == null)
      {
        FrameworkElement targetObject = sourceControl ?? targetElement;

        if (targetObject != null)
        {
          AdornerLayer layer = AdornerLayer.GetAdornerLayer(targetObject);

          if (selectedSourceItems != null)
          {
            DataTemplate dataTemplate = GetDragDropTemplate(targetObject);
            if (dataTemplate != null)
            {
              String srcText = String.Empty;
              if (e.Data.GetDataPresent(typeof(string))) srcText = (string)e.Data.GetData(typeof(string));
              draggedAdorner = new DraggedAdorner(selectedSourceItems, dataTemplate, targetObject, layer, srcText);
            }
          }
        }
      }

      if (draggedAdorner != null)
      {
        // Repositioned on every call, relative to the element the adorner is attached to.
        Point currentPosition = e.GetPosition(draggedAdorner.AdornedElement);
        draggedAdorner.SetPosition(currentPosition.X, currentPosition.Y);
      }
    }

    /// <summary>
    /// Public so callers can hide the dragged adorner; a second call finds the field null and does
    /// nothing.
    /// </summary>
    public void RemoveDraggedAdorner()
    {
      if (draggedAdorner != null)
      {
        draggedAdorner.Detach();
        draggedAdorner = null;
      }
    }

    #region HorizontalOffset DependencyProperty
    /// <summary>
    /// Target of the horizontal scroll animation: the storyboard animates this attached property on
    /// the scroller, and the change callback forwards each value to
    /// IScrollInfo.SetHorizontalOffset.
    /// </summary>
    public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.RegisterAttached(
      "HorizontalOffset",
      typeof(double),
      typeof(DragDropHelper),
      new PropertyMetadata(0.0, OnHorizontalOffsetChanged));

    private static void OnHorizontalOffsetChanged(DependencyObject d,
                                                  DependencyPropertyChangedEventArgs e)
    {
      // On elements that are not IScrollInfo the value is stored and only a warning is traced.
      var scrollInfo = d as IScrollInfo;
      if (scrollInfo != null)
      {
        scrollInfo.SetHorizontalOffset((double)e.NewValue);
      }
      else
      {
        Trace.TraceWarning("Could not get IScrollInfo for Drag n Drop");
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static double GetHorizontalOffset(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (double)obj.GetValue(HorizontalOffsetProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetHorizontalOffset(DependencyObject obj, double value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(HorizontalOffsetProperty, value);
    }

    #endregion

    #region VerticalOffset DependencyProperty
    /// <summary>
    /// Vertical counterpart of HorizontalOffset, forwarding animated values to
    /// IScrollInfo.SetVerticalOffset.
    /// </summary>
    public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.RegisterAttached(
      "VerticalOffset",
      typeof(double),
      typeof(DragDropHelper),
      new PropertyMetadata(0.0, OnVerticalOffsetChanged));

    private static void OnVerticalOffsetChanged(DependencyObject d,
                                                DependencyPropertyChangedEventArgs e)
    {
      var scrollInfo = d as IScrollInfo;
      if (scrollInfo != null)
      {
        scrollInfo.SetVerticalOffset((double)e.NewValue);
      }
      else
      {
        Trace.TraceWarning("Could not get IScrollInfo for Drag n Drop");
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static double GetVerticalOffset(DependencyObject obj)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      return (double)obj.GetValue(VerticalOffsetProperty);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "1", Justification = "Auto-generated as described in MSDN reference.")]
    public static void SetVerticalOffset(DependencyObject obj, double value)
    {
      if (obj == null)
      {
        throw new ArgumentNullException("obj");
      }

      obj.SetValue(VerticalOffsetProperty, value);
    }

    #endregion 

    /// <summary>
    /// Turns the velocity from the insertion processor into a constant-speed offset animation
    /// toward one end of the scroll range. Example: velocity (0, 50) with VerticalOffset 100,
    /// ExtentHeight 1000 and ViewportHeight 400 animates from 100 to 600 over (600 - 100) / 50 = 10
    /// s; velocity (0, -50) animates from 100 to 0 over 2 s. A non-zero X takes precedence, so one
    /// axis moves at a time.
    /// </summary>
    private void SetScrollVelocity(Vector velocity, DragEventArgs e)
    {
      // Stop the Velocity if not initialized
      if (!isScrollAnimationInitialized)
        return;

      // A zero velocity pauses the running storyboard instead of stopping it, so scrolling can
      // resume from the same position.
      if (velocity.Length == 0.0)
      {
        // No longer receiving scroll events
        if (scroller is FrameworkElement)
          scrollStoryboard.Pause(scroller as FrameworkElement);
        return;
      }

      // An unchanged velocity returns early, so the running animation is not restarted on every
      // DragOver.
      if (scrollVelocity.Equals(velocity))
      {
        return;
      }

      // The velocity is recorded before the scroller is found, so when none is found, later calls
      // with the same velocity end at the equality check above.
      FrameworkElement container = null;
      IItemsHost itemsSourceHost = targetElement as IItemsHost;

      if (targetItemsControl != null)
      {
        container = DragDropUtilities.GetItemContainer(targetItemsControl, e.OriginalSource as DependencyObject);
      }
      else if (itemsSourceHost != null)
      {
        container = DragDropUtilities.GetItemContainer(itemsSourceHost, e.OriginalSource as DependencyObject);
      }
      else
      {
        return;
      }

      // Writes the latest velocity settings 
      scrollVelocity = velocity;

      // Without a container under the pointer, the nearest container is used, then an enclosing
      // GroupItem for ItemsControls or an IGroupHost ContentControl for IItemsHost targets.
      if (container == null)
      {
        if (targetItemsControl != null)
        {
          container = DragDropUtilities.GetNearestContainer(targetItemsControl, e);
          if (container == null)
          {
            container = (e.OriginalSource as DependencyObject).TryFindAncestor<GroupItem>(targetItemsControl, item => true);
          }
        }
        else
        {
          container = DragDropUtilities.GetNearestContainer(itemsSourceHost, e);
          if (container == null)
          {
            container = (e.OriginalSource as DependencyObject).TryFindAncestor<ContentControl>(targetElement, item => item is IGroupHost);
          }
        }
      }

      // Calculate the animaton
      // Search first parent element therevery scrollable
      if (container == null)
        return;
      // The item container's visual parent, normally the items panel, is expected to implement
      // IScrollInfo; otherwise an IVirtualizingScroll ancestor below sourceControl supplies its
      // ScrollablePanel.
      scroller = VisualTreeHelper.GetParent(container);
      IScrollInfo scrollInfo = scroller as IScrollInfo;
      if (scrollInfo == null)
      {
        IVirtualizingScroll virtualScroll = ((DependencyObject)container).TryFindAncestor<FrameworkElement>(sourceControl, item => item is IVirtualizingScroll) as IVirtualizingScroll;
        if (virtualScroll != null)
        {
          scroller = virtualScroll.ScrollablePanel;
          scrollInfo = scroller as IScrollInfo;
        }
        if (scrollInfo == null)
        {
          Trace.TraceInformation("No IScrollInfo Interface:" + scroller);
          return;
        }
      }

      double offset, from, to;
      // Target offset for a negative velocity: the start of the scroll range.
      const double distanceFromBottom = 0;

      // Horizontal Velocity
      if (scrollVelocity.X != 0)
      {
        offset = scrollVelocity.X;
        from = scrollInfo.HorizontalOffset;
        to = (offset > 0d) ? (scrollInfo.ExtentWidth - scrollInfo.ViewportWidth) : distanceFromBottom;
      }
      // Vertical Velocity
      else
      {
        offset = scrollVelocity.Y;
        from = scrollInfo.VerticalOffset;
        to = (offset > 0d) ? scrollInfo.ExtentHeight - scrollInfo.ViewportHeight : distanceFromBottom;
      }

      // Seconds needed to cover the remaining distance at the given speed; the comparisons below
      // clamp the result to the range a TimeSpan can hold before TimeSpan.FromSeconds is called.
      double velocityDuration = (to - from) / offset;
      double duration = velocityDuration;
      if (duration > TimeSpan.MaxValue.TotalSeconds)
      {
        TimeSpan maxVelocity = TimeSpan.MaxValue;
        velocityDuration = maxVelocity.TotalSeconds;
      }
      if (duration < TimeSpan.MinValue.TotalSeconds)
      {
        TimeSpan maxVelocity = TimeSpan.MinValue;
        velocityDuration = maxVelocity.TotalSeconds;
      }

      if (scrollVelocity.X != 0)
      {
        scrollHorizontalAnimation.Duration = TimeSpan.FromSeconds(velocityDuration);
        scrollHorizontalAnimation.From = from;
        scrollHorizontalAnimation.To = to;
      }
      else
      {
        scrollVerticalAnimation.Duration = TimeSpan.FromSeconds(velocityDuration);
        scrollVerticalAnimation.From = from;
        scrollVerticalAnimation.To = to;
      }

      // Disable Bring-Into-View-Storyboard
      IScrollAnimation scrollAnimation = scroller as IScrollAnimation;
      if (scrollAnimation != null)
      {
        scrollAnimation.IsScrollAnimationEnabled = false;
      }

      // Begin with isControllable true is what later allows Pause and Stop on the same scroller;
      // SnapshotAndReplace continues from the current animated offset.
      scrollStoryboard.Begin(scroller as FrameworkElement, HandoffBehavior.SnapshotAndReplace, true);
    }

    /// <summary>
    /// Both animations run at constant speed, HoldEnd keeps the final offset, and Duration.Forever
    /// is a placeholder until SetScrollVelocity sets a real duration. No target object is set here,
    /// because Begin applies the storyboard to the scroller passed to it.
    /// </summary>
    private void InitScrollAnimation()
    {
      // SetScrollVelocity does nothing until this flag is set.
      isScrollAnimationInitialized = true;

      scrollVerticalAnimation.AccelerationRatio = 0.0;
      scrollVerticalAnimation.DecelerationRatio = 0.0;
      scrollVerticalAnimation.Duration = Duration.Forever;
      scrollVerticalAnimation.FillBehavior = FillBehavior.HoldEnd;

      scrollHorizontalAnimation.AccelerationRatio = 0.0;
      scrollHorizontalAnimation.DecelerationRatio = 0.0;
      scrollHorizontalAnimation.Duration = Duration.Forever;
      scrollHorizontalAnimation.FillBehavior = FillBehavior.HoldEnd;

      Storyboard.SetTargetProperty(scrollHorizontalAnimation, new PropertyPath(HorizontalOffsetProperty));
      Storyboard.SetTargetProperty(scrollVerticalAnimation, new PropertyPath(VerticalOffsetProperty));

      scrollStoryboard.Children.Add(scrollHorizontalAnimation);
      scrollStoryboard.Children.Add(scrollVerticalAnimation);
    }

    /// <summary>
    /// Pause the scrollAnimation and frees it and enable the Bring-Into-View-Storyboard
    /// </summary>
    private void StopScrollAnimation()
    {
      // Writes the current animated offsets back as local values before stopping, so removing the
      // animation leaves the scroller where it is instead of reverting to its pre-animation
      // offset.
      isScrollAnimationInitialized = false;

      if (scroller is FrameworkElement)
      {
        SetHorizontalOffset(scroller, GetHorizontalOffset(scroller));
        SetVerticalOffset(scroller, GetVerticalOffset(scroller));
        scrollStoryboard.Stop(scroller as FrameworkElement);

        //Re-Enable Animations in BringIntoViewTrigger
        IScrollAnimation scrollAnimation = scroller as IScrollAnimation;
        if (scrollAnimation != null)
        {
          scrollAnimation.IsScrollAnimationEnabled = true;
        }
      }
      else
      {
        Trace.TraceWarning("The scroller is gone before we have stopped the animation");
      }

      // The animations are removed even when the scroller is gone, so the next InitScrollAnimation
      // starts with an empty storyboard.
      scrollStoryboard.Children.Remove(scrollHorizontalAnimation);
      scrollStoryboard.Children.Remove(scrollVerticalAnimation);
    }

    /// <summary>
    /// Fires when dragging is finished to restore the ScrollAnimation
    /// Its fires only when an external DropApplication reaches the Control
    /// There are no other Events handling the end of the drag anymore
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    static void timer_Tick(object sender, EventArgs e)
    {
      // Stopping the timer on each tick makes it fire once after every restart by the DragOver
      // handler.
      stopAnimationTimer.Stop();
      if (instance.isScrollAnimationInitialized)
      {
        instance.StopScrollAnimation();
      }

    }
    #endregion

    /// <summary>
    /// Raised on each drag enter with the target and drag arguments, and with null arguments after
    /// a locally started drag ends; as a static event, its subscribers stay referenced until they
    /// unsubscribe.
    /// </summary>
    public static event EventHandler<DropTargetEventArgs> DropTargetChanged;
  }
}
