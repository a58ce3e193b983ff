/*
 * Shows a modal busy window centered on its owner while work runs on a pool thread, and can also
 * hold one shared busy window open by static calls. The Process overloads build a dialog, hand it
 * the work as a delegate and block in ShowDialog; once the window loads, the work is queued and
 * its return value is read back after the window closes. A fade-in storyboard keeps the window
 * invisible for a short delay, so quick work may finish before anything appears.
 */
using ObvoRio.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using EvdaZa.Helper;
using EvdaZa.Extensions;
using EvdaZa;
using System.Windows.Controls;

namespace ObvoRio.Dialogs
{
	/// <summary>
	/// Interaction logic for BusyDialog.xaml
	/// </summary>
	public partial class BusyDialog : Window
	{
        private static readonly TimeSpan DefaultDelay = TimeSpan.FromSeconds(0.1);

		public BusyDialog() :
			this(DefaultDelay, false)
		{
		}

		public BusyDialog(TimeSpan delay, bool allowTransparencyOnXP)
		{
			InitializeComponent();

            // The window starts fully transparent only when transparency is on; otherwise it has
            // no way to fade and shows at once.
            Opacity = AllowsTransparency ? 0 : 1;

            SetDelayStoryboard(delay);

            // Falls back to the active window so self_Loaded has an owner to center on.
            if (Owner == null)
                Owner = Application.Current.FindActiveWindow();

            Loaded += self_Loaded;
		}

		private Delegate func;
		private bool autoClose;
		private object result;

		/// <summary>
		/// Overloads taking Func&lt;T&gt; close the dialog themselves when the work ends; those
		/// taking Func&lt;BusyDialog, T&gt; pass the dialog to the work and do not close it here.
		/// </summary>
		public static T Process<T>(Func<T> func)
		{
			return Process<T>(Application.Current.FindActiveWindow(), func);
		}

		public static T Process<T>(Func<T> func, TimeSpan delay)
		{
			return Process<T>(func, delay, Strings.IDS_LOADING, true);
		}

		public static T Process<T>(Func<T> func, TimeSpan delay, string text, bool allowTransparencyOnXP)
		{
			return ProcessInternal<T>(Application.Current.FindActiveWindow(), func, true, delay, text, allowTransparencyOnXP);
		}

		public static T Process<T>(Func<BusyDialog, T> func)
		{
			return Process<T>(Application.Current.FindActiveWindow(), func);
		}

		public static T Process<T>(Window owner, Func<T> func)
		{
			return ProcessInternal<T>(owner, func, true);
		}

		public static T Process<T>(Window owner, Func<BusyDialog, T> func)
		{
			return ProcessInternal<T>(owner, func, false);
		}

		private static T ProcessInternal<T>(Window owner, Delegate func, bool autoClose)
		{
            return ProcessInternal<T>(owner, func, autoClose, DefaultDelay, Strings.IDS_LOADING, false);
		}

        private static T ProcessInternal<T>(Window owner, Delegate func, bool autoClose, TimeSpan delay, string text, bool allowTransparencyOnXP)
        {
            // The object initializer runs after the constructor, so this Owner replaces the one
            // the constructor found.
            var dialog = new BusyDialog(delay, allowTransparencyOnXP) 
            { 
                Owner = owner,
                Text = text,
                autoClose = autoClose,
                func = func
            };

            // ShowDialog blocks until the window closes, so result has been written by the time it
            // is read. If the work threw, the exception was traced and result keeps its unset
            // value.
            dialog.ShowDialog();
            return (T)dialog.result;
        }

	    private void SetDelayStoryboard(TimeSpan delay)
	    {
	        // Opacity stays at its start value for the delay, then rises from 0 to 1 over one
	        // second, or at once below Vista.
	        var animation = new DoubleAnimation
	        {
	            BeginTime = delay,
	            Duration = TimeSpan.FromSeconds(VersionHelper.IsBelowVista() ? 0 : 1),
	            From = 0,
	            To = 1
	        };

            delayStoryboard = new Storyboard();
	        delayStoryboard.Children.Add(animation);
	        Storyboard.SetTarget(animation, this);
	        Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));
	    }
        Storyboard delayStoryboard;

        private void self_Loaded(object sender, RoutedEventArgs e)
		{
            if (AllowsTransparency)
            {
                delayStoryboard.Begin();
            }

		    // Centers on the owner: an owner at Left 100 with width 800 and a dialog 200 wide
		    // gives 100 + 400 - 100 = 400.
		    Left = Owner.Left + Owner.ActualWidth / 2 - this.ActualWidth / 2;
		    Top = Owner.Top + Owner.ActualHeight / 2 - this.ActualHeight / 2;

			if (func != null)
			{
				// The work runs off the UI thread so the dialog stays responsive while it waits.
				EvdaZa.Helper.SimpleTaskThreadPool.QueueUserWorkItem(() =>
				{
					if (autoClose)
					{
						try
						{
							result = func.DynamicInvoke();
						}
						catch (Exception ex)
						{
							MHStackTrace.Instance.Trace(ex);
						}

						// Close must run on the UI thread, so it is posted through the dispatcher
						// from the pool thread.
						Dispatcher.BeginInvoke(new Action(() => Close()));
					}
					else
					{
						result = func.DynamicInvoke(this);
					}
				});
			}
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(BusyDialog), new UIPropertyMetadata(Strings.IDS_LOADING));
       
        /// <summary>
        /// Shared instance for OpenDialog and CloseDialog; null means none is showing.
        /// </summary>
        static BusyDialog busyDialog;
        static bool blockClosing;

        public static void OpenDialog()
        {
            if (busyDialog == null)
            {
                busyDialog = new BusyDialog() { Owner = EvdaZa.Extensions.ApplicationExtensions.FindActiveWindow(Application.Current) };
                // Blocks the caller until CloseDialog or BlockClosing(false) closes the window.
                busyDialog.ShowDialog();
            }
        }

        public static void CloseDialog()
        {
            // While closing is blocked, calls are ignored; BlockClosing(false) performs the close
            // instead.
            if (!blockClosing)
                if (busyDialog != null)
                {
                    busyDialog.Close();
                    busyDialog = null; 
                }
        }

        /// <summary>Blocks the closing of the BusyDialog so it will only close it self.</summary>
        public static void BlockClosing(bool block)
        {
            blockClosing = block;
            if (!blockClosing)
                if (busyDialog != null)
                {
                    busyDialog.Close();
                    busyDialog = null; 
                }
        }
	}
}
