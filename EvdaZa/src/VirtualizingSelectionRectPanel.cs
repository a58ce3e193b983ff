/*
 * Adds rubber-band selection and edge auto-scrolling to a virtualizing list-box panel, leaving the
 * hit-testing of items to derived panels through the abstract UpdateSelection. When the panel
 * loads with a multi-select owner, it creates a SelectionRectangle, hooks left-button presses on
 * the enclosing ScrollViewer and starts a selection from there. Rectangle updates arrive through
 * the explicit interface, are shifted into content coordinates by the animated vertical offset and
 * passed on. Auto-scrolling runs through one static timer shared by every instance, so starting a
 * scroll in one panel replaces the callback set by any other.
 */
using EvdaZa.Extensions;
using EvdaZa.Helper;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvdaZa
{
    public abstract class VirtualizingSelectionRectPanel : VirtualizingListBoxPanel, ISelectionRectangleSupport
    {
        /// <summary>
        /// Allow to set different rectangle template
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectionRectangleTemplateProperty =
            System.Windows.DependencyProperty.Register("SelectionRectangleTemplate",
            typeof(System.Windows.DataTemplate),
            typeof(VirtualizingSelectionRectPanel),
            new UIPropertyMetadata(null));
        /// <summary>
        /// Cached on first access through ScrollViewer; while it is still null, every access
        /// searches the ancestors again.
        /// </summary>
        private ScrollViewer scrollViewer;
        public SelectionRectangle SelectionRectangle { get; set; }
        /// <summary>
        /// Receives both rectangles already shifted into content coordinates, and oldRectangle may
        /// be Rect.Empty on the first update; returns whether the owner's selection changed.
        /// </summary>
        protected abstract bool UpdateSelection(Rect newRectangle, Rect oldRectangle);
        bool ISelectionRectangleSupport.UpdateSelection(Rect newRectangle, Rect oldRectangle)
        {
            // Rectangles arrive in viewport coordinates, so adding the animated offset maps them
            // onto the scrolled content, e.g. Y 40 with offset 210 becomes Y 250.
            Vector offset = new Vector(0, this.AnimatedVerticalOffset);
            // Rect.Offset throws on an empty Rect, so an empty old rectangle is passed on
            // unchanged.
            if (!oldRectangle.IsEmpty)
                oldRectangle.Offset(offset);
            newRectangle.Offset(offset);

            return UpdateSelection(newRectangle, oldRectangle);
        }

        void ISelectionRectangleSupport.ClearSelection()
        {
            // Setting the index to -1 deselects every item of the owner.
            ItemsOwner.SelectedIndex = -1;
        }

        double ISelectionRectangleSupport.VisibleHeight => Content.ActualHeight;

        ScrollViewer ScrollViewer
        {
            get
            {
                if (scrollViewer == null)
                    scrollViewer = this.TryFindAncestor<ScrollViewer>();
                return scrollViewer;
            }
        }

        public FrameworkElement Content
        {
            get
            {
                return ScrollViewer.Content as FrameworkElement;
            }
        }

        public void StartScrolling(Vector direction)
        {
            // The callback reads the current offset on every tick, so each tick steps from
            // wherever the view is at that moment.
            var callback = new Action<double>(delta =>
                           {
                               ScrollViewer.ScrollToVerticalOffset(ScrollViewer.ContentVerticalOffset + delta);
                           });

            // Only the sign of Y matters: downward gives +100 per tick, upward gives -100, and
            // zero stops the timer.
            if (direction.Y > 0)
                AutoScrollHandler.Set(1, callback);
            else if (direction.Y < 0)
                AutoScrollHandler.Set(-1, callback);
            else
                AutoScrollHandler.Reset();
        }

        public void StopScrolling()
        {
            AutoScrollHandler.Reset();
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();

            // The rectangle is set up only for multi-select modes, and its template is copied once
            // here, so a later change of SelectionRectangleTemplate does not reach an existing
            // rectangle.
            if (ItemsOwner.SelectionMode != SelectionMode.Single)
            {
                if (SelectionRectangle == null)
                {
                    SelectionRectangle = new SelectionRectangle();
                    SelectionRectangle.DataTemplate = SelectionRectangleTemplate;
                }
                if (ScrollViewer != null)
                    ScrollViewer.MouseLeftButtonDown += SelectionRectangleSupport_MouseLeftButtonDown;
                SelectionRectangle.Initialize(this);
            }
        }

        protected override void OnUnloaded()
        {
            base.OnUnloaded();

            if (ScrollViewer != null)
                ScrollViewer.MouseLeftButtonDown -= SelectionRectangleSupport_MouseLeftButtonDown;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // When the view scrolls during a drag, the start corner is given the new offset so it
            // stays with the content.
            if (SelectionRectangle != null && e.Property == AnimatedVerticalOffsetProperty)
                SelectionRectangle.ShiftFirstSelectedCorner(new Vector(0, this.AnimatedVerticalOffset));
        }

        private void SelectionRectangleSupport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectionRectangle != null)
            {
                // The press position is taken relative to the content together with the current
                // offset, the same shift UpdateSelection applies later.
                SelectionRectangle.BeginSelection(e.GetPosition(Content), new Vector(0, this.AnimatedVerticalOffset));
                e.Handled = true;
            }
        }

        public DataTemplate SelectionRectangleTemplate
        {
            get { return (DataTemplate)GetValue(SelectionRectangleTemplateProperty); }
            set { SetValue(SelectionRectangleTemplateProperty, value); }
        }

        static class AutoScrollHandler
        {
            /// <summary>
            /// Created when the class is first used and bound to that thread's dispatcher; once
            /// started, it ticks every 100 ms.
            /// </summary>
            static readonly DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Normal, timer_Tick, Dispatcher.CurrentDispatcher);

            /// <summary>
            /// Scroll step in offset units per tick, multiplied by deltaFactor (+1 or -1).
            /// </summary>
            const double delta = 100;

            static Action<double> updateCallback;
            static double deltaFactor;

            public static void Set(double newDeltaFactor, Action<double> newCallback)
            {
                deltaFactor = newDeltaFactor;
                updateCallback = newCallback;
                timer.Start();
            }

            public static void Reset()
            {
                timer.Stop();
                // Clearing the callback turns any tick that is already queued into a no-op.
                updateCallback = null;
            }

            private static void timer_Tick(object sender, EventArgs e)
            {
                if (updateCallback != null)
                    updateCallback(delta * deltaFactor);
            }
        }
    }
}
