/*
 * Draws a rubber-band rectangle over an owner's content and keeps the owner's selection in step
 * with it. Initialize stores the owner and its top ancestor. BeginSelection clears the selection,
 * anchors one corner, shows an adorner and captures the mouse on that ancestor. Preview mouse
 * moves then drag the second corner and auto-scroll past the visible edges. Button-up, a
 * non-modifier key or lost capture ends the drag through StopRectangleDragging.
 */
namespace EvdaZa.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;

    /// <summary>
    /// An object that allows to draw a selection rectangle.
    /// </summary>
    public class SelectionRectangle : DependencyObject
    {
        /// <summary>
        /// Set by Initialize; BeginSelection does nothing until it is set.
        /// </summary>
        private ISelectionRectangleSupport itemsOwner = null;

        private SelectionRectangleAdorner selectionAdorner = null;

        /// <summary>
        /// Receives the preview handlers and mouse capture during a drag, so moves outside the
        /// owner's content still arrive.
        /// </summary>
        private UIElement topWindow;

        /// <summary>
        /// The drag start plus the offset given to BeginSelection; ShiftFirstSelectedCorner
        /// subtracts later offsets from it to relocate the anchor.
        /// </summary>
        private Point rectP1InitialOffset;

        private Point rectP1;

        private Point rectP2;

        public static readonly DependencyProperty DataTemplateProperty = DependencyProperty.Register("DataTemplate", typeof(DataTemplate), typeof(SelectionRectangle), new UIPropertyMetadata(null));
        public DataTemplate DataTemplate
        {
            get { return (DataTemplate)GetValue(DataTemplateProperty); }
            set { SetValue(DataTemplateProperty, value); }
        }

        public void ShiftFirstSelectedCorner(Vector newOffset)
        {
            if (this.selectionAdorner == null)
            {
                return;
            }

            this.Shift1stRectangleCorner(newOffset);
        }

        private void Shift1stRectangleCorner(Vector newOffset)
        {
            // Example: a start of (100,50) with an offset of (0,200) stores (100,250); a new
            // offset of (0,230) moves the anchor to (100,20), 30 up, and repeating that offset
            // returns early.
            var newStartingPoint = this.rectP1InitialOffset - newOffset;

            if (newStartingPoint == this.rectP1)
            {
                return;
            }

            // The extent is taken before the anchor moves; the rectangle handed on as the previous
            // one is that extent placed at the new anchor.
            var rectangleVector = this.rectP2 - this.rectP1;
            this.rectP1 = newStartingPoint;

            Rect newRectangle = new Rect(this.rectP1, rectangleVector);
            UpdateAdornerAndSelection(newRectangle);
        }

        private void Set2ndRectCorner(Point mousePosition)
        {
            // Built before the corner moves so the owner gets both areas; a Rect from two points
            // normalizes, so dragging up or left still gives a positive size.
            Rect oldRect = new Rect(this.rectP1, this.rectP2);
            this.rectP2 = mousePosition;

            UpdateAdornerAndSelection(oldRect);
        }

        private void UpdateAdornerAndSelection(Rect oldRect)
        {
            Rect newRect = new Rect(this.rectP1, this.rectP2);

            if (this.selectionAdorner != null)
            {
                this.selectionAdorner.Bounds = newRect;
            }

            try
            {
                // A true result from the owner triggers InvalidateRequerySuggested, prompting
                // commands to re-check CanExecute.
                if (this.itemsOwner.UpdateSelection(newRect, oldRect))
                {
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the owner are traced and swallowed so they do not escape the
                // mouse or key handler that called.
                MHStackTrace.Instance.Trace(ex);
            }
        }

        private void StopRectangleDragging(bool releaseCapture)
        {
             // The handlers come off before capture is released, so the LostMouseCapture raised by
             // the release does not re-enter this method.
             this.topWindow.PreviewMouseMove -= new MouseEventHandler(TopWindow_PreviewMouseMove);
             this.topWindow.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(TopWindow_PreviewMouseLeftButtonUp);
             this.topWindow.LostMouseCapture -= new MouseEventHandler(TopWindow_LostMouseCapture);
             this.topWindow.PreviewKeyDown -= new KeyEventHandler(TopWindow_PreviewKeyDown);

            this.RemoveSelectionAdorner();
            this.rectP1 = new Point();
            this.rectP2 = new Point();

            // False when called from the lost-capture handler, where capture is already gone.
            if (releaseCapture)
            {
                Mouse.Capture(null);
            }

            this.itemsOwner.StopScrolling();
        }

        private void ShowSelectionAdorner()
        {
            if (this.selectionAdorner != null)
            {
                return;
            }

            // Without content or an adorner layer no adorner is made; the selection still updates,
            // but ShiftFirstSelectedCorner then does nothing.
            var adornedElement = this.itemsOwner.Content;
            if (adornedElement == null)
            {
                return;
            }

            var layer = AdornerLayer.GetAdornerLayer(adornedElement);
            if (layer == null)
            {
                return;
            }

            this.selectionAdorner = new SelectionRectangleAdorner(this.DataTemplate, adornedElement, layer)
            {
                IsClipEnabled = true
            };
        }

        public void Initialize(ISelectionRectangleSupport itemsContainer)
        {
            if (itemsContainer == null)
            {
                return;
            }

            this.itemsOwner = itemsContainer;
            this.topWindow = DragDropUtilities.FindTopAncestor(this.itemsOwner.Content) as UIElement;
        }

        public void BeginSelection(Point dragStartPosition, Vector initialOffset)
        {
            // With Ctrl or Shift held, no drag starts and the current selection is kept.
            if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) != ModifierKeys.None)
            {
                return;
            }

            if (this.itemsOwner == null)
            {
                return;
            }

            // Clear current selection
            this.itemsOwner.ClearSelection();

            this.rectP1InitialOffset = dragStartPosition + initialOffset;
            this.rectP1 = dragStartPosition;
            this.rectP2 = this.rectP1;

            this.ShowSelectionAdorner();
            // Rect.Empty is passed as the previous area since the selection was just cleared; the
            // new area is the zero-size rectangle at the start point.
            this.UpdateAdornerAndSelection(Rect.Empty);

            this.topWindow.PreviewMouseMove += new MouseEventHandler(TopWindow_PreviewMouseMove);
            this.topWindow.LostMouseCapture += new MouseEventHandler(TopWindow_LostMouseCapture);
            this.topWindow.PreviewKeyDown += new KeyEventHandler(TopWindow_PreviewKeyDown);
            this.topWindow.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(TopWindow_PreviewMouseLeftButtonUp);

            Mouse.Capture(this.topWindow);
        }

        private void TopWindow_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePosition = e.GetPosition(this.itemsOwner.Content);

            // Example: with VisibleHeight 300, a pointer at Y 320 scrolls by (0,20) and one at Y
            // -15 by (0,-15); inside that band scrolling stops.
            if (mousePosition.Y > this.itemsOwner.VisibleHeight)
            {
                this.itemsOwner.StartScrolling(new Vector(0, mousePosition.Y - this.itemsOwner.VisibleHeight));
            }
            else if (mousePosition.Y < 0)
            {
                this.itemsOwner.StartScrolling(new Vector(0, mousePosition.Y));
            }
            else
            {
                this.itemsOwner.StopScrolling();
            }

            this.Set2ndRectCorner(mousePosition);
            e.Handled = true;
        }

        private void TopWindow_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.StopRectangleDragging(true);
            e.Handled = true;
        }

        private void TopWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Ignore modifier keys
            if (Key.LeftShift == e.Key || Key.RightShift == e.Key)
            {
                return;
            }

            if (Key.LeftCtrl == e.Key || Key.RightCtrl == e.Key)
            {
                return;
            }

            // Any other key ends the drag, and Escape also clears the selection the rectangle
            // made.
            this.StopRectangleDragging(true);
            if (Key.Escape == e.Key)
            {
                this.itemsOwner.ClearSelection();
            }


            e.Handled = true;
        }

        private void TopWindow_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this.StopRectangleDragging(false);
            e.Handled = true;
        }

        private void RemoveSelectionAdorner()
        {
            if (this.selectionAdorner != null)
            {
                this.selectionAdorner.Detach();
                this.selectionAdorner = null;
            }
        }
    }
}
