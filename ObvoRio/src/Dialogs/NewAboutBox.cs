/*
 * The About window: the application's name and the version of the running program, with a button
 * that closes it.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ObvoRio.Resources;

namespace ObvoRio.Dialogs
{
    public class NewAboutBox : Window
    {
        public NewAboutBox()
        {
            Title = Strings.IDS_MENU_ABOUT_DVDPLAYER;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;

            var panel = new StackPanel { Margin = new Thickness(24, 16, 24, 16), MinWidth = 260 };
            panel.Children.Add(new TextBlock { Text = Strings.IDS_APP_NAME, FontSize = 16, FontWeight = FontWeights.SemiBold });
            panel.Children.Add(new TextBlock { Text = Version, Margin = new Thickness(0, 6, 0, 0) });

            var okButton = new Button { Content = Strings.IDS_OK, IsDefault = true, IsCancel = true, MinWidth = 80, Margin = new Thickness(0, 16, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            okButton.Click += (sender, e) => Close();
            panel.Children.Add(okButton);

            Content = panel;
        }

        /// <summary>
        /// The version of the running program.
        /// </summary>
        public static string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}
