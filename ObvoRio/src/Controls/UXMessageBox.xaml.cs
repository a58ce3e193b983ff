/*
 * Shows a modal message dialog and returns the chosen button as a MessageBoxResult. Each shorter
 * static Show overload fills in defaults and forwards to the full Show. Defaults include the
 * active window as owner, a null caption, OK buttons and no icon. The full Show picks the default
 * result and default button, and may skip the dialog when a NeverShowAgain says so. Otherwise it
 * builds an instance bound to itself, shows it modally and writes the checkbox state back. The
 * instance derives button visibility from Button for its XAML, marks the default button on load,
 * and sets Result from the clicked button's Tag before closing.
 */
using ObvoRio.Resources;
using Ellemex.Framework.UXLibrary.Helper.Bbcode;
using EvdaZa;
using EvdaZa.Extensions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace ObvoRio.Controls
{
	/// <summary>
	/// Pairs a getter and a setter for a stored never-show-again flag; Show reads the flag before
	/// displaying the dialog and writes the checkbox state afterwards.
	/// </summary>
	public class NeverShowAgain
	{
		/// <summary>
		/// Both delegates are required; a null one throws ArgumentNullException naming that
		/// parameter.
		/// </summary>
		public NeverShowAgain(Func<bool> getValue, Action<bool> setValue)
		{
			if (getValue == null)
				throw new ArgumentNullException("getValue");

			if (setValue == null)
				throw new ArgumentNullException("setValue");

			Get = getValue;
			Set = setValue;
		}

		/// <summary>
		/// When true, the dialog is shown even if Get returns true, and its checkbox starts
		/// checked.
		/// </summary>
		public bool AlwaysShow { get; set; }

		public Func<bool> Get { get; private set; }

		public Action<bool> Set { get; private set; }
	}

	/// <summary>
	/// Interaction logic for UXMessageBox.xaml
	/// </summary>
	public partial class UXMessageBox : Window
	{
		// Elementi dialogo
		private readonly Button[] buttonControls;

		#region Costruttori

		/// <summary>
		/// Loaded is hooked before InitializeComponent, and the button array is filled after it,
		/// because the named button fields are assigned inside InitializeComponent.
		/// </summary>
		public UXMessageBox()
		{
			Loaded += self_Loaded;

			InitializeComponent();

			buttonControls = new[] { okButton, cancelButton, yesButton, noButton };
		}

		#endregion

		public Action DialogCommandAction { get; set; }

		/// <summary>
		/// Returns a new command on each read; it can always execute, and it runs
		/// DialogCommandAction when that is set, doing nothing otherwise.
		/// </summary>
		public System.Windows.Input.ICommand DialogCommand
		{
			get
			{
				return new GenericCommand
				{
					CanExecuteCallback = a => { return true; },
					ExecuteCallback = parameter =>
					{
						if (DialogCommandAction != null)
							DialogCommandAction();
                    }
				};
			}
		}

		#region Dependecy properties

		/// <summary>
		/// Bbcode markup shown in place of Text; it defaults to null, and Show sets IsBbcodeEnabled
		/// only when the markup is non-empty.
		/// </summary>
		public static readonly DependencyProperty BbcodeProperty =
		DependencyProperty.Register("Bbcode", typeof(string), typeof(UXMessageBox), new UIPropertyMetadata(null));

		public string Bbcode
		{
			get { return (string)GetValue(BbcodeProperty); }
			set { SetValue(BbcodeProperty, value); }
		}

		public static readonly DependencyProperty TextProperty =
		DependencyProperty.Register("Text", typeof(string), typeof(UXMessageBox));

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public static readonly DependencyProperty LinkTextProperty =
		DependencyProperty.Register("LinkText", typeof(string), typeof(UXMessageBox));

		public string LinkText
		{
			get { return (string)GetValue(LinkTextProperty); }
			set { SetValue(LinkTextProperty, value); }
		}

		/// <summary>
		/// Plain CLR property with no change notification, unlike the three dependency properties
		/// above.
		/// </summary>
		public int LinkId { get; set; }

		#endregion

		#region Proprietà pubbliche

		/// <summary>
		/// Selects which buttons are visible through the three visibility properties below; it
		/// raises no change notification.
		/// </summary>
		public MessageBoxButton Button { get; set; }

		public bool IsHyperlinkEnabled { get; private set; }

		public bool IsBbcodeEnabled { get; private set; }

		/// <summary>
		/// Gets a value indicating if the never show this message dialog again check box is enabled.
		/// </summary>
		public bool IsNeverShowAgainEnabled { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating if the never show this message dialog again check box is checked.
		/// </summary>
		public bool IsNeverShowAgainSelected { get; set; }

		/// <summary>
		/// Finds the button whose Tag equals DefaultButtonTag, so each button's Tag must hold a
		/// MessageBoxResult; returns null when none matches.
		/// </summary>
		public Button DefaultButton
		{
			get
			{
				return buttonControls.FirstOrDefault(button => button.Tag.Equals(DefaultButtonTag));
			}
		}

		/// <summary>
		/// Visible for OK and OKCancel; for example, with Button set to YesNoCancel the three
		/// properties show Cancel, Yes and No but not OK.
		/// </summary>
		public Visibility OkButtonVisibility
		{
			get
			{
				if (Button == MessageBoxButton.OK || Button == MessageBoxButton.OKCancel)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		public Visibility CancelButtonVisibility
		{
			get
			{
				if (Button == MessageBoxButton.YesNoCancel || Button == MessageBoxButton.OKCancel)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Yes and No share one visibility and are shown for YesNo and YesNoCancel.
		/// </summary>
		public Visibility YesNoButtonVisibility
		{
			get
			{
				if (Button == MessageBoxButton.YesNoCancel || Button == MessageBoxButton.YesNo)
				{
					return Visibility.Visible;
				}
				else
				{
					return Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Starts as the default result chosen in Show, so closing the window without pressing a
		/// button leaves that value.
		/// </summary>
		public MessageBoxResult Result { get; set; }

		#endregion

		#region Proprietà private

		/// <summary>
		/// MessageBoxResult tag of the button made default on load; it stays None unless Show or
		/// DetermineDefaultButton sets it.
		/// </summary>
		private MessageBoxResult DefaultButtonTag { get; set; }

		#endregion

		#region Event Handlers

		/// <summary>
		/// Runs once the window has loaded and makes the button matched by DefaultButtonTag respond
		/// to Enter.
		/// </summary>
		private void self_Loaded(object sender, RoutedEventArgs e)
		{
			DefaultButton.IsDefault = true;
		}

		/// <summary>
		/// The clicked element's Tag is unboxed directly to MessageBoxResult, so it must hold one;
		/// the dialog then closes and Show returns this Result.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Result = (MessageBoxResult)((FrameworkElement)sender).Tag;
			Close();
		}

		#endregion

		#region Metodi privati statici

		/// <summary>
		/// Result returned when the window is closed without a button: YesNo gives No, OKCancel and
		/// YesNoCancel give Cancel, and any other value gives None.
		/// </summary>
		private static MessageBoxResult GetDefaultResult(MessageBoxButton button)
		{
			// Default result virtuale (ritorno su close manuale finestra)
			switch (button)
			{
				case MessageBoxButton.OK:
					return MessageBoxResult.OK;

				case MessageBoxButton.YesNo:
					return MessageBoxResult.No;

				case MessageBoxButton.OKCancel:
				case MessageBoxButton.YesNoCancel:
					return MessageBoxResult.Cancel;

				default:
					return MessageBoxResult.None;
			}
		}

		/// <summary>
		/// Result whose button is made default: OK for OK and OKCancel, Yes for YesNo and
		/// YesNoCancel, and Cancel for anything else.
		/// </summary>
		private static MessageBoxResult GetDefaultButtonTag(MessageBoxButton button)
		{
			// Default result reale
			switch (button)
			{
				case MessageBoxButton.OK:
				case MessageBoxButton.OKCancel:
					return MessageBoxResult.OK;

				case MessageBoxButton.YesNo:
				case MessageBoxButton.YesNoCancel:
					return MessageBoxResult.Yes;
			}
			return MessageBoxResult.Cancel;
		}

		/// <summary>
		/// Overloads without an owner use whatever window FindActiveWindow reports; it may be null,
		/// and the full Show handles that case.
		/// </summary>
		private static Window FindOwner()
		{
			return Application.Current.FindActiveWindow();
		}

		#endregion

		#region Metodi pubblici statici

		public static MessageBoxResult Show(string messageBoxText)
		{
			return Show(FindOwner(), messageBoxText);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption)
		{
			return Show(FindOwner(), messageBoxText, caption);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
		{
			return Show(FindOwner(), messageBoxText, caption, button);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, BitmapFrame icon)
		{
			return Show(FindOwner(), messageBoxText, caption, button, icon);
		}

		/// <summary>
		/// Goes straight to the full Show so that showAtStartup can be passed; the default result
		/// is still derived from button.
		/// </summary>
		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button,
			BitmapFrame icon, bool showAtStartup)
		{
			return Show(null, FindOwner(), messageBoxText, caption, button, icon, MessageBoxResult.None, 0, null, null, showAtStartup, null);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button,
			BitmapFrame icon, int linkId, string linkText)
		{
			return Show(null, FindOwner(), messageBoxText, caption, button, icon, MessageBoxResult.None, linkId, linkText, null);
		}

		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button,
			BitmapFrame icon, MessageBoxResult defaultResult)
		{
			return Show(FindOwner(), messageBoxText, caption, button, icon, defaultResult);
		}

		public static MessageBoxResult Show(Window owner, string messageBoxText)
		{
			return Show(owner, messageBoxText, null);
		}

		public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
		{
			return Show(owner, messageBoxText, caption, MessageBoxButton.OK);
		}

		public static MessageBoxResult Show(Window owner, string messageBoxText, string caption,
			MessageBoxButton button)
		{
			return Show(owner, messageBoxText, caption, button, null);
		}

		public static MessageBoxResult Show(Window owner, string messageBoxText, string caption,
			MessageBoxButton button, BitmapFrame icon)
		{
			return Show(owner, messageBoxText, caption, button, icon, MessageBoxResult.None);
		}

		public static MessageBoxResult Show(Window owner, string messageBoxText, string caption,
			MessageBoxButton button, BitmapFrame icon, MessageBoxResult defaultResult)
		{
			return Show(null, owner, messageBoxText, caption, button, icon, defaultResult);
		}

		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, Window owner, string messageBoxText, string caption,
			MessageBoxButton button, BitmapFrame icon, MessageBoxResult defaultResult)
		{
			return Show(neverShowAgain, owner, messageBoxText, caption, button, icon, defaultResult, 0, null, null);
		}

		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, Window owner, string messageBoxText,
			MessageBoxButton button)
		{
			return Show(neverShowAgain, owner, messageBoxText, null, button, null, MessageBoxResult.None);
		}

		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, string bbcodeText, Action dialogCommandAction,
			Window owner, MessageBoxButton button)
		{
			return Show(neverShowAgain, owner, null, null, button, null, MessageBoxResult.None, 0, null, bbcodeText, false, dialogCommandAction);
		}

		/// <summary>
		/// Passes OK as defaultResult, so the OK button is the default and closing the window also
		/// returns OK.
		/// </summary>
		public static MessageBoxResult ShowBbcode(NeverShowAgain neverShowAgain, Window owner, string bbCode)
		{
			return Show(neverShowAgain, owner, string.Empty, null, MessageBoxButton.OK, null, MessageBoxResult.OK, 0, null, bbCode);
		}


		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, int linkId, string linkText, bool showAtStartup)
		{
			return Show(null, FindOwner(), messageBoxText, caption, button, null, MessageBoxResult.None, linkId, linkText, null, showAtStartup);
		}

		/// <summary>
		/// Every overload ends here. Example: with button YesNo and defaultResult None,
		/// defaultResult becomes No and defaultTag becomes Yes. If neverShowAgain.Get returns true
		/// and AlwaysShow is false, No is returned and nothing is shown.
		/// </summary>
		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, Window owner, string messageBoxText, string caption,
			MessageBoxButton button, BitmapFrame icon, MessageBoxResult defaultResult, int linkId, string linkText, string bbCode, bool showAtStartup = false
			, Action dialogCommandAction = null)
		{
			IntPtr ownerHandle = IntPtr.Zero;

			// With no owner and not at startup, a native active window handle is required; when
			// none exists this throws ArgumentNullException for owner. At startup no owner is
			// needed.
			if (owner == null)
			{
				if (!showAtStartup)
				{
					ownerHandle = Application.Current.FindActiveWindowHandle();

					if (IntPtr.Zero == ownerHandle)
						throw new ArgumentNullException("owner");

					NativeMethods.SetForegroundWindow(ownerHandle);
				}
			}
			else
			{
				// The owner window is activated so the modal dialog appears above it.
				if (!owner.IsActive)
					owner.Activate();
			}

			//
			// Imposta il result di default se richiesto
			//
			MessageBoxResult defaultTag;

			// An explicit defaultResult serves as both the close result and the default button
			// tag; None derives each of them separately from button.
			if (defaultResult == MessageBoxResult.None)
			{
				defaultResult = GetDefaultResult(button);

				defaultTag = GetDefaultButtonTag(button);
			}
			else
			{
				defaultTag = defaultResult;
			}

			// The check comes after the defaults are chosen, so a skipped dialog returns the same
			// value that closing it would.
			if (neverShowAgain != null)
			{
				if (neverShowAgain.Get.Invoke())
				{
					if (!neverShowAgain.AlwaysShow)
					{
						return defaultResult;
					}
				}
			}

			//
			// Crea e configura il costruttore
			//

			var me = new UXMessageBox
			{
				Bbcode = bbCode,
				Owner = owner,
				Text = messageBoxText,
				Button = button,
				Icon = icon,
				Result = defaultResult,
				DefaultButtonTag = defaultTag,
				IsNeverShowAgainEnabled = (neverShowAgain != null),
				IsNeverShowAgainSelected = (neverShowAgain != null && neverShowAgain.AlwaysShow),
				IsHyperlinkEnabled = !string.IsNullOrEmpty(linkText),
				IsBbcodeEnabled = !string.IsNullOrEmpty(bbCode),
				LinkId = linkId,
				LinkText = linkText,
				Title = caption ?? Strings.IDS_APP_NAME,
				DialogCommandAction = dialogCommandAction
			};
			// Set after the values above: Button and the Is*Enabled flags raise no change
			// notification, so the bindings must first read them here.
			me.DataContext = me;

			// One of three display paths runs: centred on a WPF owner, centred on the screen at
			// startup, or attached to a native window handle below.
			if (owner != null)
			{
				me.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				me.ShowDialog();
			}
			else
			{
				if (owner == null & showAtStartup)
				{
					me.WindowStartupLocation = WindowStartupLocation.CenterScreen;
					me.ShowDialog();
				}
			}

			//
			// Nasconde l'owner e si posiziona in modale
			//

			if (IntPtr.Zero != ownerHandle)
			{
				// Parents the dialog to the native window and disables that window, so it takes no
				// input while the dialog is modal.
				var helper = new WindowInteropHelper(me) { Owner = ownerHandle };
				IntPtr ownedDialogHandle = helper.Handle;
				NativeMethods.SetParent(ownedDialogHandle, ownerHandle);

				NativeMethods.EnableWindow(ownerHandle, false);

				me.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				try
				{
					me.ShowDialog();
				}
				finally
				{
					// Re-enabled in finally so the owner regains input even if ShowDialog throws.
					NativeMethods.EnableWindow(ownerHandle, true);
				}
			}

			// The checkbox state is written back whether or not the user changed it.
			if (neverShowAgain != null)
				neverShowAgain.Set(me.IsNeverShowAgainSelected);

			return me.Result;
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
		}

		#endregion
		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, string messageBoxText)
		{
			return Show(neverShowAgain, messageBoxText, MessageBoxButton.OK);
		}

		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, string messageBoxText, MessageBoxButton button)
		{
			return Show(neverShowAgain, FindOwner(), messageBoxText, null, button, null, MessageBoxResult.None);
		}

		public static MessageBoxResult Show(NeverShowAgain neverShowAgain, string messageBoxText, string caption, MessageBoxButton button)
		{
			return Show(neverShowAgain, FindOwner(), messageBoxText, caption, button, null, MessageBoxResult.None);
		}

		/// <summary>
		/// For instances built without Show: call this after setting Button so that
		/// DefaultButtonTag matches a button before Loaded runs.
		/// </summary>
		public void DetermineDefaultButton()
		{
			DefaultButtonTag = GetDefaultButtonTag(Button);
		}

		/// <summary>
		/// Drags the window while the left mouse button is held over the element wired to this
		/// handler.
		/// </summary>
		private void Move_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				this.DragMove();
			}
		}

		/// <summary>
		/// Closes with DialogResult false, which leaves Result at the default set by Show.
		/// </summary>
		private void CloseDilogButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
	}
}
