/*
 * A slider whose value is read as a scroll speed in DIP per millisecond. While the value is not
 * near zero, it handles every rendered frame and moves the vertical offset of the bound
 * ScrollViewer's scroll info by the elapsed time multiplied by the speed. Releasing mouse capture
 * resets the value to 0, which stops scrolling. A probe posted at Input priority measures whether
 * input is lagging, and if so each offset update is queued at Input priority instead of run inside
 * the frame.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Media3D;

namespace EvdaZa.Controls
{
    public class AccelerationSlider : Slider
    {
        public static readonly DependencyProperty ScrollViewerProperty = DependencyProperty.Register("ScrollViewer", typeof(ScrollViewer), typeof(AccelerationSlider));
        /// <summary>
        /// Caps the time counted for one frame, so after a 500 ms stall the offset moves as if only
        /// 100 ms had passed.
        /// </summary>
        private const double maxTickInterval = 100;
        /// <summary>
        /// Runs from the moment an Input-priority probe is queued until the dispatcher executes it.
        /// </summary>
        private Stopwatch inputInvokeStopwatch = new Stopwatch();
        private Stopwatch lastTick = new Stopwatch();
        /// <summary>
        /// Holds the negated slider value, so a positive value lowers the vertical offset.
        /// </summary>
        private double DIPperMS;
        private double dpiFactor = double.NaN;
        private IScrollInfo scrollableElement;
        private bool updateOffsetInvokeRunning;
        /// <summary>
        /// The scroll info is read by reflection from the ScrollViewer's non-public ScrollInfo
        /// property. It is cached only when it is a VirtualizingListBoxPanel, and any other
        /// IScrollInfo is fetched again on each access.
        /// </summary>
        public IScrollInfo ScrollableElement
        {
            get
            {
                if (scrollableElement != null)
                    return scrollableElement;
                if (ScrollViewer == null)
                    return null;

                var scrollInfo = typeof(ScrollViewer).GetProperty("ScrollInfo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(ScrollViewer, new object[0]) as IScrollInfo;
                scrollableElement = scrollInfo as VirtualizingListBoxPanel;
                return scrollInfo;
            }
        }
        public ScrollViewer ScrollViewer
        {
            get { return (ScrollViewer)GetValue(ScrollViewerProperty); }
            set { SetValue(ScrollViewerProperty, value); }
        }
        public AccelerationSlider()
        {
            // Zero steps keep arrow keys from shifting the speed.
            SmallChange = 0;
            LargeChange = 0;
        }
        /// <summary>
        /// Runs once per rendered frame. If the probe has waited more than 150 ms, the input queue
        /// is lagging, so the update is posted at Input priority; otherwise the offset is updated
        /// directly in the frame.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!inputInvokeStopwatch.IsRunning)
            {
                inputInvokeStopwatch.Restart();
                Dispatcher.BeginInvoke(new Action(InputProcessed), DispatcherPriority.Input);
            }
            if (updateOffsetInvokeRunning)
                return;
            if (inputInvokeStopwatch.ElapsedMilliseconds > 150)
                BeginUpdateOffset();
            else
                UpdateOffset();
        }
        private void BeginUpdateOffset()
        {
            // The flag allows only one queued update at a time, and the flag is cleared when that
            // update runs.
            if (updateOffsetInvokeRunning)
                return;
            updateOffsetInvokeRunning = true;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                updateOffsetInvokeRunning = false;
                UpdateOffset();
            }), DispatcherPriority.Input);
        }
        private void InputProcessed()
        {
            inputInvokeStopwatch.Stop();
        }
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            // Letting go of the thumb returns the speed to 0, and OnValueChanged then stops the
            // timer.
            Value = 0;
        }
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            // Values within ±0.01 count as a stop, so a thumb left near the center does not creep.
            if (newValue < 0.01 && newValue > -0.01)
            {
                StopTimer();
            }
            else
            {
                StartTimer();
                DIPperMS = -newValue;
            }
        }
        private void StartTimer()
        {
            // A running lastTick means Rendering is already subscribed, and this check keeps the
            // handler from being attached twice.
            if (lastTick.IsRunning || ScrollableElement == null)
            {
                return;
            }
            lastTick.Restart();
            CompositionTarget.Rendering += timer_Tick;
        }
        private void StopTimer()
        {
            CompositionTarget.Rendering -= timer_Tick;
            lastTick.Stop();
        }
        private void UpdateOffset()
        {
            if (ScrollableElement == null) return;
            // A queued update can run after StopTimer has been called, and this check drops it.
            if (!lastTick.IsRunning)
            {
                return;
            }
            double verticalOffset = ScrollableElement.VerticalOffset;
            // For example, 16 ms at a speed of -2 moves the offset by -32 DIP.
            double num = Math.Min(maxTickInterval, lastTick.ElapsedMilliseconds) * DIPperMS;
            lastTick.Restart();
            double value = verticalOffset + num;
            value = RoundOffsetToDevicePixels(value);
            ScrollableElement.SetVerticalOffset(value);
        }
        private double DPIFactor
        {
            get
            {
                if (double.IsNaN(dpiFactor))
                {
                    var uint2ToDevice = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
                    // Gives device pixels per DIP, computed once; at 144 DPI it is 1.5.
                    dpiFactor = uint2ToDevice.Transform(new Point(1, 1)).X;
                }
                return dpiFactor;
            }
        }
        private double RoundOffsetToDevicePixels(double value)
        {
            // For example, with a factor of 1.5 an offset of 10.3 becomes Math.Round(15.45) / 1.5
            // = 10.0.
            return Math.Round(value * DPIFactor) / DPIFactor;
        }
        protected override void OnDecreaseLarge()
        {
            if (ScrollableElement == null)
            {
                // With no scroll target, a track click pulses the value to half the Minimum and
                // then back to 0, so bindings see a brief speed change.
                Value = Minimum / 2;
                Value = 0;
            }
            else
            {
                // With a scroll target, the track click is routed as ScrollBar.LineDownCommand
                // from this slider to whichever element handles it.
                ScrollBar.LineDownCommand.Execute(null, this);
            }
        }
        protected override void OnIncreaseLarge()
        {
            if (ScrollableElement == null)
            {
                Value = Maximum / 2;
                Value = 0;
            }
            else
            {
                ScrollBar.LineUpCommand.Execute(null, this);
            }
        }
    }
}
