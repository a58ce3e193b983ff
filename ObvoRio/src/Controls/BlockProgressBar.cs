/*
 * Animates a moving block across a progress bar with a DispatcherTimer that widens grids from the
 * control template by a fixed step on each tick. Loaded looks up three named template parts,
 * computes the step from the current width, and creates and starts the timer. SizeChanged
 * recomputes the step, visibility changes stop or start the timer, and Unloaded detaches handlers
 * and stops it. After loading, only the tick handler changes widths, and it does nothing unless
 * all three template parts were found.
 */
namespace ObvoRio.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Threading;

    public class BlockProgressBar : ProgressBar
    {
        /// <summary>
        /// Tick interval and nominal pass time, both in milliseconds. Both are ints, so duration /
        /// timerTick is integer division: 1200 / 16 gives 75 ticks per pass.
        /// </summary>
        private static int timerTick = 16;
        private static int duration = 1200;

        /// <summary>
        /// Defaults to false and binds two-way by default, pushing changes to the source as soon as
        /// the property changes.
        /// </summary>
        private static readonly DependencyProperty IsRestartProperty =
            DependencyProperty.Register(
                "IsRestart",
                typeof(bool),
                typeof(BlockProgressBar),
                new FrameworkPropertyMetadata(false) { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        private DispatcherTimer moveTimer;

        private Grid movedControl;

        private Grid leftProgressBarSlider;

        private Grid rightProgressBarSlider;

        private double moveStep;

        /// <summary>
        /// Block width in device-independent units; the tick handler uses it to decide when the
        /// left slider starts growing.
        /// </summary>
        private int blockWidth = 40;

        public BlockProgressBar()
        {
            this.Loaded += new RoutedEventHandler(this.Self_Loaded);
            this.Unloaded += new RoutedEventHandler(this.Self_Unloaded);
            this.SizeChanged += new SizeChangedEventHandler(this.Self_SizeChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.Self_IsVisibleChanged);
        }

        private void Self_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double actualWidth = e.NewSize.Width;
            // Spreads the new width over 75 ticks, so a 300-wide bar gets a step of 4 per tick. A
            // width of 0 gives a step of 0, and the animation stands still.
            this.moveStep = actualWidth / (duration / timerTick);
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            this.leftProgressBarSlider = this.GetTemplateChild("LeftProgressBarSlider") as Grid;
            this.rightProgressBarSlider = this.GetTemplateChild("RightProgressBarSlider") as Grid;

            this.movedControl = this.GetTemplateChild("RightProgressBaGap") as Grid;

            // Removing before adding keeps exactly one subscription. On the first load it drops
            // the constructor's handler before adding it again, and after an Unloaded that removed
            // the handlers it simply restores them.
            this.SizeChanged -= new SizeChangedEventHandler(this.Self_SizeChanged);
            this.SizeChanged += new SizeChangedEventHandler(this.Self_SizeChanged);
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(this.Self_IsVisibleChanged);
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.Self_IsVisibleChanged);
            // Loaded may run before any SizeChanged, so the step is also computed here from the
            // current width.
            this.moveStep = this.ActualWidth / (duration / timerTick);

            // A repeated Loaded replaces the timer, so the old one is stopped first and only one
            // timer keeps ticking.
            if (this.moveTimer != null)
            {
                this.moveTimer.Stop();
                this.moveTimer = null;
            }

            // Created disabled at Background priority on the current dispatcher, so ticks run on
            // the UI thread behind higher-priority work. It starts only after the widths below are
            // reset.
            this.moveTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(timerTick), DispatcherPriority.Background, this.MoveTimer_Tick, Dispatcher.CurrentDispatcher) { IsEnabled = false };

            if (this.leftProgressBarSlider != null)
            {
                this.leftProgressBarSlider.Width = 0;
                this.rightProgressBarSlider.Width = this.blockWidth;
            }

            if (this.movedControl != null)
            {
                this.movedControl.Width = 0;
            }

            this.moveTimer.Start();
        }

        private void Self_Unloaded(object sender, RoutedEventArgs e)
        {
            this.SizeChanged -= new SizeChangedEventHandler(this.Self_SizeChanged);
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(this.Self_IsVisibleChanged);

            if (this.moveTimer != null)
            {
                this.moveTimer.Stop();
            }
        }

        private void Self_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding stops the timer but leaves the widths alone, so showing the control again
            // resumes from the same position.
            if (!(bool)e.NewValue)
            {
                if (this.moveTimer != null)
                {
                    this.moveTimer.Stop();
                    return;
                }
            }
            else
            {
                // With IsRestart set, the timer is stopped before it starts, which restarts the
                // interval countdown; the widths still stay as they were.
                if (this.IsRestart && this.moveTimer != null)
                {
                    this.moveTimer.Stop();
                    this.moveTimer.Start();
                }
                else if (this.moveTimer != null)
                {
                    this.moveTimer.Start();
                }
            }
        }

        private void MoveTimer_Tick(object sender, EventArgs e)
        {
            if (this.movedControl == null || this.rightProgressBarSlider == null || this.leftProgressBarSlider == null)
            {
                return;
            }

            // Trace for width 300, step 4 and block 40: the gap grows by 4 each tick. Once it
            // reaches 260, gap plus block reaches 300, so the left slider also grows by 4 per tick
            // and is at 40 when the gap is 296.
            this.movedControl.Width += this.moveStep;

            // On the next tick the gap reaches 300, so it is reset to the left width minus one
            // block (40 - 40 = 0) and the left slider drops to 0, which starts the cycle again.
            // The clamp keeps the gap from going negative.
            if (this.movedControl.Width >= this.ActualWidth)
            {
                double curWidth = this.leftProgressBarSlider.Width - this.blockWidth;
                this.movedControl.Width = curWidth > 0 ? curWidth : 0;
                this.leftProgressBarSlider.Width = 0;
            }

            if (this.movedControl.Width + this.blockWidth >= this.ActualWidth)
            {
                this.leftProgressBarSlider.Width += this.moveStep;
            }
        }

        public bool IsRestart
        {
            get
            {
                return (bool)this.GetValue(IsRestartProperty);
            }

            set
            {
                this.SetValue(IsRestartProperty, value);
            }
        }
    }
}
