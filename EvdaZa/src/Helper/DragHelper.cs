/*
 * Turns left-button presses on one element into a drag. A press records the start point and
 * captures the mouse. While capture is held, each move raises Dragged with the step and the total
 * offset. Release frees capture and raises EndDrag. BeginDrag fires only when capture is obtained.
 * Unloading the element unhooks all four handlers for good, so a reloaded element needs a new
 * helper.
 */
namespace EvdaZa.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    public class DragHelper
    {
        private Point initialMousePosition;
        private Point lastMousePosition;
        private FrameworkElement targetElement;

        public DragHelper(FrameworkElement targetElement)
        {
            if (targetElement == null)
            {
                throw new ArgumentNullException("targetElement");
            }

            this.targetElement = targetElement;
            targetElement.MouseLeftButtonDown += new MouseButtonEventHandler(this.targetElement_MouseLeftButtonDown);
            targetElement.MouseLeftButtonUp += new MouseButtonEventHandler(this.targetElement_MouseLeftButtonUp);
            targetElement.MouseMove += new MouseEventHandler(this.targetElement_MouseMove);
            targetElement.Unloaded += new RoutedEventHandler(this.targetElement_Unloaded);
        }

        private void targetElement_Unloaded(object sender, RoutedEventArgs e)
        {
            // A new delegate over the same instance and method compares equal to the original, so
            // these removals undo the constructor's subscriptions.
            this.targetElement.MouseLeftButtonDown -= new MouseButtonEventHandler(this.targetElement_MouseLeftButtonDown);
            this.targetElement.MouseLeftButtonUp -= new MouseButtonEventHandler(this.targetElement_MouseLeftButtonUp);
            this.targetElement.MouseMove -= new MouseEventHandler(this.targetElement_MouseMove);
            this.targetElement.Unloaded -= new RoutedEventHandler(this.targetElement_Unloaded);
            this.targetElement = null;
        }

        private void targetElement_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves count only while this element holds capture, which the button-down handler
            // takes; plain hovering does nothing.
            if (Mouse.Captured == this.targetElement)
            {
                var currentMousePosition = e.GetPosition(this.targetElement);

                // Example: a press at (10,10) then a move to (15,12) gives LastMove (5,2) and
                // TotalMove (5,2); a further move to (20,20) gives LastMove (5,8) and TotalMove
                // (10,10). A repeated event at the same point is skipped.
                if (this.lastMousePosition != currentMousePosition)
                {
                    if (this.Dragged != null)
                    {
                        var args = new DragHelperEventArgs
                        {
                            LastMove = currentMousePosition - this.lastMousePosition,
                            TotalMove = currentMousePosition - this.initialMousePosition,
                            MouseEventArgs = e,
                            TargetElement = this.targetElement
                        };
                        this.Dragged(this, args);
                    }

                    // Updated even with no subscriber, so LastMove is always measured from the
                    // previous move.
                    this.lastMousePosition = currentMousePosition;
                }
            }
        }

        private void targetElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // EndDrag is raised only here, when the release ends a capture this helper holds.
            if (Mouse.Captured == this.targetElement)
            {
                this.targetElement.ReleaseMouseCapture();
                if (this.EndDrag != null)
                {
                    this.EndDrag(this, EventArgs.Empty);
                }
            }
        }

        private void targetElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Both points start at the press, so the first move's LastMove equals its TotalMove.
            this.lastMousePosition = this.initialMousePosition = e.GetPosition(this.targetElement);

            if (this.targetElement.CaptureMouse())
            {
                if (this.BeginDrag != null)
                {
                    this.BeginDrag(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler BeginDrag;
        public event EventHandler<DragHelperEventArgs> Dragged;
        public event EventHandler EndDrag;
    }

    public class DragHelperEventArgs : EventArgs
    {
        public Vector LastMove { get; set; }
        public Vector TotalMove { get; set; }
        public MouseEventArgs MouseEventArgs { get; set; }
        public FrameworkElement TargetElement { get; set; }
    }
}
