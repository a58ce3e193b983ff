/*
 * A Slider that can catch the thumb at one value. When a drag moves toward SnapValue and lands
 * within SnapInterval of it, the value jumps to SnapValue and is held there. While the hold lasts,
 * drag movement is only accumulated until it passes 10 pixels. A delayed release ends the hold
 * after SnapDelay milliseconds, and a mouse-up on the thumb during the hold is swallowed.
 * Subclasses can override ProcessAutoToolTipContent, which runs at drag start and on each free
 * drag step, to change the built-in tooltip reached through AutoToolTip.
 */
using EvdaZa.Helper;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ObvoRio.Helper
{
    public class VariableToolTipSlider : Slider
    {
        private ToolTip autoToolTip;
        /// <summary>
        /// NaN, the default, turns snapping off, and OnValueChanged then behaves like a plain
        /// Slider.
        /// </summary>
        public static readonly DependencyProperty SnapValueProperty = DependencyProperty.Register("SnapValue",
                           typeof(double), typeof(VariableToolTipSlider), new UIPropertyMetadata(double.NaN));
        public static readonly DependencyProperty SnapIntervalProperty = DependencyProperty.Register("SnapInterval",
                           typeof(double), typeof(VariableToolTipSlider), new UIPropertyMetadata(1.0));
        public static readonly DependencyProperty SnapDelayProperty = DependencyProperty.Register("SnapDelay",
                           typeof(int), typeof(VariableToolTipSlider), new UIPropertyMetadata(50));
        /// <summary>
        /// This counts pixels dragged since the current snap began; moving right or up counts as
        /// positive.
        /// </summary>
        private double moveDuringSnap;
        /// <summary>
        /// This guards OnValueChanged against its own re-entry when it assigns Value.
        /// </summary>
        private bool sliderBusy = false;
        /// <summary>
        /// The counter goes up with each snap, so a delayed release from an older snap cannot end a
        /// newer hold.
        /// </summary>
        private int snapGeneration;

        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            base.OnThumbDragStarted(e);
            ProcessAutoToolTipContent();
        }

        private bool isSnapped;

        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            // When no hold is active, dragging moves the value normally.
            if (!isSnapped)
            {
                base.OnThumbDragDelta(e);
                ProcessAutoToolTipContent();
            }
            else
            {
                if (e == null)
                    throw new ArgumentNullException("e");
                if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                    this.moveDuringSnap += (double)e.HorizontalChange;
                else
                    this.moveDuringSnap -= (double)e.VerticalChange;
                // The drag step that crosses 10 pixels only ends the hold; the thumb starts moving
                // again from the next step.
                if (Math.Abs(this.moveDuringSnap) <= 10.0)
                    return;
                this.isSnapped = false;
            }
        }

        protected ToolTip AutoToolTip
        {
            get
            {
                if (this.autoToolTip == null)
                {
                    // Slider keeps its automatic tooltip in a private field, which is read here by
                    // reflection. The result is cached once it is non-null, and until then each
                    // call looks again.
                    FieldInfo @field = typeof(Slider).GetField("_autoToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
                    this.autoToolTip = @field.GetValue(this) as ToolTip;
                }
                return this.autoToolTip;
            }
        }
        protected virtual void ProcessAutoToolTipContent()
        {

        }

        public double SnapValue
        {
            get
            {
                return (double)this.GetValue(VariableToolTipSlider.SnapValueProperty);
            }
            set
            {
                this.SetValue(VariableToolTipSlider.SnapValueProperty, (object)value);
            }
        }

        public double SnapInterval
        {
            get
            {
                return (double)this.GetValue(VariableToolTipSlider.SnapIntervalProperty);
            }
            set
            {
                this.SetValue(VariableToolTipSlider.SnapIntervalProperty, (object)value);
            }
        }

        public int SnapDelay
        {
            get
            {
                return (int)this.GetValue(VariableToolTipSlider.SnapDelayProperty);
            }
            set
            {
                this.SetValue(VariableToolTipSlider.SnapDelayProperty, (object)value);
            }
        }
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            if (double.IsNaN(this.SnapValue))
            {
                base.OnValueChanged(oldValue, newValue);
            }
            else
            {
                //sometimes there are extra value changed events from the framework,
                //we only want to handle the value changed caused by the slider slip
                if (!this.sliderBusy)
                {
                    this.sliderBusy = true;
                    // Example with SnapValue 50 and SnapInterval 1: a drag from 48.8 to 49.5
                    // approaches from below and snaps to 50. A jump from 51 to 49.5 has already
                    // crossed the snap point, so it is passed on unchanged.
                    if (Math.Abs(newValue - this.SnapValue) < this.SnapInterval)
                    {
                        if (newValue < this.SnapValue && oldValue < newValue
                            || newValue > this.SnapValue && oldValue > newValue)
                        {
                            //the if statement condition represents the value changed is caused by
                            //the slip we expected, not the fast mouse dragging
                            this.isSnapped = true;
                            this.moveDuringSnap = 0.0;
                            // SnapDelay is read here on the UI thread, because a dependency
                            // property cannot be read from the pool thread that does the waiting.
                            int snapDelay = this.SnapDelay;
                            int generation = ++this.snapGeneration;
                            // This assignment re-enters OnValueChanged, which does nothing while
                            // sliderBusy is set. Base handlers therefore see a single change, from
                            // oldValue to SnapValue.
                            this.Value = this.SnapValue;
                            base.OnValueChanged(oldValue, this.SnapValue);
                            SimpleTaskThreadPool.QueueUserWorkItem(new Action(() =>
                            {
                                SimpleTaskThreadPool.WaitTimeoutOrAppClosing(snapDelay);
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Only the latest snap's release clears the hold; if a newer
                                    // snap happened in the meantime, the hold stays.
                                    if (generation == this.snapGeneration)
                                        this.isSnapped = false;
                                }));
                            }));
                        }
                        else
                        {
                            //the value changed is caused by fast dragging, we trigger value
                            //changed event handler normally
                            base.OnValueChanged(oldValue, newValue);
                        }
                    }
                    else
                    {
                        //the value is outside the snap interval, trigger
                        //value changed event handler normally
                        base.OnValueChanged(oldValue, newValue);
                    }
                    this.sliderBusy = false;
                }
            }

        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            if (e.OriginalSource is Thumb)
            {
                // During a hold the up event is marked handled, so later handlers do not process
                // the release; the hold ends either way.
                e.Handled = isSnapped;
                isSnapped = false;
            }
        }
    }
}
