using System.Windows;

namespace ObvoRio.Dialogs
{
	/// <summary>
	/// Asks whether playback resumes from the last position or starts from the beginning.
	/// </summary>
	public partial class PlaybackResumeDialog : Window
	{
		public PlaybackResumeDialog()
		{
			this.InitializeComponent();
		}

		public string Prompt
		{
			get { return promptText.Text; }
			set { promptText.Text = value; }
		}

		public bool ResumePlayback { get; private set; }

		public bool NeverShowAgain
		{
			get { return neverShowAgainCheckBox.IsChecked == true; }
			set { neverShowAgainCheckBox.IsChecked = value; }
		}

		private void ResumeButton_Click(object sender, RoutedEventArgs e)
		{
			ResumePlayback = true;
			DialogResult = true;
		}
	}
}
