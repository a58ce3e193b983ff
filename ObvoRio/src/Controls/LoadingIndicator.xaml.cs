/*
 * Displays a small clock whose hands rotate while loading, with a caption below it. Setting
 * IsVisible raises StartAnimation or StopAnimation on the control. Event triggers in the control's
 * markup respond by beginning a repeating hand-rotation storyboard or stopping it, so the
 * animation is driven entirely by that one property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ObvoRio.Resources;

namespace ObvoRio.Controls
{
    /// <summary>
    /// Interaction logic for LoadingIndicator.xaml
    /// </summary>
    public partial class LoadingIndicator
    {
        public LoadingIndicator()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// StartAnimationEvent is used internally to capture loading-events
        /// that should start the LoadingIndicatorClock animation.
        /// </summary>
        public static readonly RoutedEvent StartAnimationEvent =
            EventManager.RegisterRoutedEvent("StartAnimation", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>),
                typeof(LoadingIndicator));

        /// <summary>
        /// StopAnimationEvent is used internally to capture loading-events
        /// that should stop the LoadingIndicatorClock animation.
        /// </summary>
        public static readonly RoutedEvent StopAnimationEvent =
            EventManager.RegisterRoutedEvent("StopAnimation", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>),
                typeof(LoadingIndicator));

        /// <summary>
        /// IsVisibleProperty that represents, if the LoadingIndicator should be visible.
        /// We have to use this hack to detouch the LoadingIndicator from the WaitCursor on an
        /// ItemsControl - otherwise, the following cannot happen in a UI-friendly way:
        ///  - WaitCursor is set
        ///  - LoadingIndicator is displayed
        ///  - Content is loaded into the ItemsControl
        ///  - WaitCursor is set to None
        //   - LoadingIndicator is faded out
        /// What happens right now:
        ///  - WaitCursor is set
        ///  - LoadingIndicator is displayed
        ///  - Content is loaded into the ItemsControl
        ///  - WaitCursor is set to None
        //   - LoadingInicator DISAPPEARS. So_confusing.
        /// It would be even better if we could set the LoadingIndicator to visible automatically when
        /// the ItemsControl is bradcasting a wait cursor.
        /// </summary>
        private static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(LoadingIndicator),
                new UIPropertyMetadata(false, IsVisible_Changed));

        /// <summary>
        /// Runs only when the value actually changes, so setting true twice raises StartAnimation
        /// once. false.Equals(e.NewValue) matches only a boxed false, so every other new value
        /// starts the clock. Because the default is false, nothing is raised until the property is
        /// first set to true.
        /// </summary>
        private static void IsVisible_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            LoadingIndicator l = (LoadingIndicator)sender;
            if (false.Equals(e.NewValue))
            {
                RoutedEventArgs reas = new RoutedEventArgs {RoutedEvent = StopAnimationEvent};
                l.RaiseEvent(reas);
            }
            else
            {
                RoutedEventArgs reas = new RoutedEventArgs {RoutedEvent = StartAnimationEvent};
                l.RaiseEvent(reas);
            }
        }

        /// <summary>
        /// Declared without new, this property hides UIElement.IsVisible for code that holds a
        /// LoadingIndicator reference. Code typed as UIElement still reads the inherited read-only
        /// value.
        /// </summary>
        public bool IsVisible
        {
            get { return (bool) this.GetValue(IsVisibleProperty); }
            set { this.SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// No change callback is registered, so setting this raises no event here.
        /// </summary>
        public static readonly DependencyProperty ShowInstantlyProperty =
            DependencyProperty.Register("ShowInstantly", typeof(bool), typeof(LoadingIndicator),
                new UIPropertyMetadata(false));

        /// <summary>
        /// ShowInstantly enables or disables the delayed fade-in of the LoadingIndicator.
        /// </summary>
        public bool ShowInstantly
        {
            get { return (bool) this.GetValue(ShowInstantlyProperty); }
            set { this.SetValue(ShowInstantlyProperty, value); }
        }

        /// <summary>
        /// The default is read from Strings.IDS_LOADING once, when the type's static fields
        /// initialize. A culture switched afterwards does not change it for instances without an
        /// explicit Text.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LoadingIndicator),
                new UIPropertyMetadata(Strings.IDS_LOADING));

        /// <summary>
        /// Text the LoadingIndicator displays.
        /// </summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }
    }
}
