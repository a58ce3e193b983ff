/*
 * Prepares two half-second opacity storyboards at construction, which callers can begin to fade
 * the window in or out. It also lets the user drag the window by pressing the left mouse button
 * anywhere on it. Both animations address their target by the name fadeInRoot, so they only run
 * where that name resolves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace ObvoRio.Controls
{
    public class FadeInWindowBase : Window
    {
        public Storyboard FadeInStoryboard { get; set; }
        public Storyboard FadeoutStoryboard { get; set; }

        public FadeInWindowBase()
        {
            SetFadeInStoryboard();
        }

        private void SetFadeInStoryboard()
        {
            // Setup the storyboard for the fadein window animation.
                        
            DoubleAnimation da = new DoubleAnimation()
            {
                By = 1, 
                To = 1, 
                Duration = new Duration(TimeSpan.FromMilliseconds(500))
            };

            FadeInStoryboard = new Storyboard();
            FadeInStoryboard.Children.Add(da);
            // The target is looked up by name when the storyboard begins, so fadeInRoot must be
            // registered in the name scope that Begin is given.
            Storyboard.SetTargetName(da, "fadeInRoot");
            Storyboard.SetTargetProperty(da, new PropertyPath(Window.OpacityProperty));

            DoubleAnimation daout = new DoubleAnimation()
            {
                By = -1, 
                To = 0, 
                Duration = new Duration(TimeSpan.FromMilliseconds(500))
            };

            FadeoutStoryboard = new Storyboard();
            FadeoutStoryboard.Children.Add(daout);
            Storyboard.SetTargetName(daout, "fadeInRoot");
            Storyboard.SetTargetProperty(daout, new PropertyPath(Window.OpacityProperty));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // DragMove needs the left button held down, which is the case inside this handler. It
            // returns once the button is released.
            this.DragMove();
        }
               
    }
}
