/*
 * Loads its grid layout from a XAML resource and looks up its button panels and width-measuring
 * elements by name, exposing each panel's children for callers to fill. On each size change it
 * sets the base LeftButtonWidth and RightButtonWidth from a resource when the bar is narrow.
 * Otherwise it copies them from one of two host pairs, chosen by
 * Prio1TaskbarItemDescription.UseFixeButtonWidth. The size handler is attached in the constructor,
 * re-attached on Loaded and detached on Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObvoRio.Controls
{
	/// <summary>
	/// These names are found with FindName on content loaded in the constructor, not through a
	/// control template.
	/// </summary>
	[TemplatePart(Name = "PART_RightButtons", Type = typeof(Panel))]
	[TemplatePart(Name = "PART_CenterButton", Type = typeof(Panel))]
	[TemplatePart(Name = "PART_Prio2Buttons", Type = typeof(Panel))]
	[TemplatePart(Name = "PART_Prio3Buttons", Type = typeof(Panel))]

	[TemplatePart(Name = "PART_LeftButtonSizeHost", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "PART_RightButtonSizeHost", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "PART_LeftButtonSizeHostFix", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "PART_RightButtonSizeHostFix",Type = typeof(FrameworkElement))]
	public class TaskbarButtonBar2 : TaskbarButtonBarBase
	{
		#region Template Parts
		/// <summary>
		/// Elements whose ActualWidth gives the per-side button width above 900 units; the Fix pair
		/// is used when fixed widths are switched on.
		/// </summary>
		private FrameworkElement PART_LeftButtonSizeHost;
		private FrameworkElement PART_RightButtonSizeHost;
		private FrameworkElement PART_LeftButtonSizeHostFix;
		private FrameworkElement PART_RightButtonSizeHostFix;
		#endregion

		#region Properties
		protected Panel LeftButtonsPanel { get; set; }
		protected Panel RightButtonsPanel { get; set; }
		protected Panel CenterButtonPanel { get; set; }
		protected Panel Prio2ButtonsPanel { get; set; }
		#endregion

		#region Accessor
		/// <summary>
		/// Each accessor returns the Children of a panel looked up by name in the constructor, so
		/// the XAML must define that name.
		/// </summary>
		public UIElementCollection LeftButtons
		{
			get { return LeftButtonsPanel.Children; }
		}

		public UIElementCollection RightButtons
		{
			get { return RightButtonsPanel.Children; }
		}

		public UIElementCollection CenterButton
		{
			get { return CenterButtonPanel.Children; }
		}

		public UIElementCollection Prio2Buttons
		{
			get { return Prio2ButtonsPanel.Children; }
		}
		#endregion

		#region Constructor

		public TaskbarButtonBar2()
		{
			this.IsTabStop = false;
			this.Focusable = false;

			this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

			// The lookups below require the resource's root to be a Grid.
			Grid content = Application.LoadComponent(new Uri("/ObvoRio;component/controls/TaskbarButtonBar2.xaml", UriKind.Relative)) as Grid;
			this.Content = content;

			LeftButtonsPanel = content.FindName("PART_LeftButtons") as Panel;
			RightButtonsPanel = content.FindName("PART_RightButtons") as Panel;
			CenterButtonPanel = content.FindName("PART_CenterButton") as Panel;
			Prio2ButtonsPanel = content.FindName("PART_Prio2Buttons") as Panel;

			PART_LeftButtonSizeHost = content.FindName("PART_LeftButtonSizeHost") as FrameworkElement;
			PART_RightButtonSizeHost = content.FindName("PART_RightButtonSizeHost") as FrameworkElement;
			PART_LeftButtonSizeHostFix = content.FindName("PART_LeftButtonSizeHostFix") as FrameworkElement;
			PART_RightButtonSizeHostFix = content.FindName("PART_RightButtonSizeHostFix") as FrameworkElement;

			this.Loaded += new RoutedEventHandler(TaskbarButtonBar2_Loaded);
			this.Unloaded += new RoutedEventHandler(TaskbarButtonBar2_Unloaded);
			this.SizeChanged += new SizeChangedEventHandler(On_SizeChanged);
		}
		#endregion

		#region Events
		/// <summary>
		/// Removing before adding leaves exactly one subscription, whether or not Unloaded detached
		/// it earlier.
		/// </summary>
		void TaskbarButtonBar2_Loaded(object sender, RoutedEventArgs e)
		{
			this.SizeChanged -= On_SizeChanged;
			this.SizeChanged += On_SizeChanged;
		}

		void TaskbarButtonBar2_Unloaded(object sender, RoutedEventArgs e)
		{
			this.SizeChanged -= On_SizeChanged;
		}

		void On_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Example: at 800 units both sides get the Prio1ButtonSmallModeSize resource, which
			// must exist as a double for the cast. At 1200 they copy the ActualWidth of the Fix
			// hosts or of the normal hosts.
			if (this.ActualWidth <= 900)
			{
				double width = (double)TryFindResource("Prio1ButtonSmallModeSize");
				this.LeftButtonWidth = width;
				this.RightButtonWidth = width;
			}
			else if (Prio1TaskbarItemDescription.UseFixeButtonWidth)
			{
				this.LeftButtonWidth = PART_LeftButtonSizeHostFix.ActualWidth;
				this.RightButtonWidth = PART_RightButtonSizeHostFix.ActualWidth;
			}
			else
			{
				this.LeftButtonWidth = PART_LeftButtonSizeHost.ActualWidth;
				this.RightButtonWidth = PART_RightButtonSizeHost.ActualWidth;
			}
		}
		#endregion
	}
}
