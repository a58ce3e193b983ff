/*
 * Base content control for taskbar button bars. It holds three plain CLR widths, each 50 at first,
 * and raises INotifyPropertyChanged on every set so bindings refresh. It also registers a
 * ShowPrio2ButtonsDecorator dependency property that defaults to true.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ObvoRio.Controls
{
	public class TaskbarButtonBarBase : ContentControl, INotifyPropertyChanged
	{
		#region Dependency Properties

		#region ShowPrio2ButtonsDecorator
		public static readonly DependencyProperty ShowPrio2ButtonsDecoratorProperty = DependencyProperty.Register(
		"ShowPrio2ButtonsDecorator", typeof(bool), typeof(TaskbarButtonBarBase), new UIPropertyMetadata(true));

		public bool ShowPrio2ButtonsDecorator
		{
			get { return (bool)GetValue(ShowPrio2ButtonsDecoratorProperty); }
			set { SetValue(ShowPrio2ButtonsDecoratorProperty, value); }
		}
		#endregion

		#endregion

		#region member variables
		double buttonWidth = 50;
		double leftButtonWidth = 50;
		double rightButtonWidth = 50;
		#endregion

		#region Properties

		public double ButtonWidth
		{
			get
			{
				return this.buttonWidth;
			}
			set
			{
				// No equality check is made, so setting the same value still raises the
				// notification.
				this.buttonWidth = value;
				this.ReportPropertyChanged("ButtonWidth");
			}
		}

		public double LeftButtonWidth
		{
			get
			{
				return this.leftButtonWidth;
			}
			set
			{
				this.leftButtonWidth = value;
				this.ReportPropertyChanged("LeftButtonWidth");
			}
		}

		public double RightButtonWidth
		{
			get
			{
				return this.rightButtonWidth;
			}
			set
			{
				this.rightButtonWidth = value;
				this.ReportPropertyChanged("RightButtonWidth");
			}
		}
		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		void ReportPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

	}
}
