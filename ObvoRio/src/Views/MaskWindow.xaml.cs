/*
 * Shows a trial overlay over disc playback with purchase, close and help-link actions. It takes
 * the shared DiscPlaybackViewModel from the MEF container and is visible only when no disc menu is
 * active, playback is not initializing and the store licence helper has initialized. In playback
 * mode it tracks and covers its owner's central area, and a double click toggles full screen;
 * otherwise it is opaque with narrow side columns. A successful purchase updates the main window
 * and closes the overlay, and restarts the current disc if the trial had expired.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ObvoRio.Helper;
using ObvoRio.ViewModels;

namespace ObvoRio.Views
{
  public partial class MaskWindow : Window
	{
    private DiscPlaybackViewModel ViewModel
    {
      get
      {
        return (DiscPlaybackViewModel)DataContext;
      }
    }

    public bool IsPlayback
    {
      get
      {
        return (bool)GetValue(IsPlaybackProperty);
      }
      set
      {
        SetValue(IsPlaybackProperty, value);
      }
    }

    /// <summary>
    /// Defaults to true; set by the constructor and read at load to choose between tracking the
    /// owner and the standalone layout.
    /// </summary>
    public static readonly DependencyProperty IsPlaybackProperty = DependencyProperty.Register("IsPlayback", typeof(bool), typeof(MaskWindow), new UIPropertyMetadata(true));

    /// <summary>
    /// MinValue ensures the first press never counts as a double click.
    /// </summary>
    private DateTime lastClickTime = DateTime.MinValue;

    public MaskWindow(bool isPlayback = true)
    {
      IsPlayback = isPlayback;
      var viewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
      if (viewModel.Value != null)
      {
        DataContext = viewModel.Value;
      }
      InitializeComponent();
      Loaded += new RoutedEventHandler(MaskWindow_Loaded);
      Unloaded += new RoutedEventHandler(MaskWindow_Unloaded);
      IsVisibleChanged += MaskWindow_IsVisibleChanged;
    }

    /// <summary>
    /// Recomputes the position each time the overlay becomes visible; UpdateWindowPosition returns
    /// early outside playback mode.
    /// </summary>
    private void MaskWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (Visibility == Visibility.Visible)
      {
        UpdateWindowPosition();
      }
    }

    private void MaskWindow_Unloaded(object sender, RoutedEventArgs e)
    {
      if (ViewModel != null)
      {
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
      }
      if (Owner != null)
      {
        Owner.LocationChanged -= Owner_LocationChanged;
        Owner.SizeChanged -= Owner_SizeChanged;
      }
    }

    /// <summary>
    /// Only IsMenuActive changes re-evaluate visibility.
    /// </summary>
    private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "IsMenuActive")
      {
        UpdateVisibility();
      }
    }

    /// <summary>
    /// Owner handlers are attached only in playback mode. In the other mode the background is made
    /// fully opaque and both side columns shrink to 10 units.
    /// </summary>
    private void MaskWindow_Loaded(object sender, RoutedEventArgs e)
    {
      if (ViewModel != null)
      {
        ViewModel.PropertyChanged += ViewModel_PropertyChanged;
      }
      UpdateVisibility();
      if (IsPlayback)
      {
        SizeToContent = SizeToContent.Manual;
        this.Owner.LocationChanged += Owner_LocationChanged;
        this.Owner.SizeChanged += Owner_SizeChanged;
        UpdateWindowPosition();
      }
      else
      {
        Background.Opacity = 1;
        Cloumn.Width = new GridLength(10);
        Cloumn2.Width = new GridLength(10);
      }
    }

    /// <summary>
    /// isForceDisplay shows the overlay unconditionally. Otherwise it is shown only when all three
    /// conditions hold, and hidden, not collapsed, in every other case. UpdateStoreInfo runs on
    /// every call, whatever the outcome.
    /// </summary>
    public void UpdateVisibility(bool isForceDisplay = false)
    {
      if (isForceDisplay)
      {
        Visibility = Visibility.Visible;
      }
      else if (!ViewModel.IsMenuActive &&
               !ViewModel.IsPlaybackInitializing &&
               //if initialized successful
               StoreLicenseHelper.Instance.IsInitialized)
      {
        Visibility = Visibility.Visible;
      }
      else
      {
        Visibility = Visibility.Hidden;
      }

      ViewModel.UpdateStoreInfo();
    }

    private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      UpdateWindowPosition();
    }

    /// <summary>
    /// Follows the owner with the same placement as UpdateWindowPosition.
    /// </summary>
    private void Owner_LocationChanged(object sender, EventArgs e)
    {
      UpdateWindowPosition();
    }

    /// <summary>
    /// Sizes the overlay from the owner's native window rectangle, converted from pixels to DIU. It
    /// leaves a 5-unit inset on each side and covers a band starting 80 units plus 10% of (height −
    /// 200) below the top and 80% of (height − 200) tall. With no scaling, a 1000×800 owner gives
    /// Width = 990, Top = owner top + 80 + 60, and Height = 480.
    /// </summary>
    public void UpdateWindowPosition()
    {
      if (Owner == null || !IsPlayback)
      {
        return;
      }
      Rect ownerRect = NativeMethods.GetWindowRect(new System.Windows.Interop.WindowInteropHelper(Owner).Handle);
      Left = NativeMethods.ConvertPixelToDIU((int)ownerRect.Left) + 5;
      Top = NativeMethods.ConvertPixelToDIU((int)ownerRect.Top) + 80 + NativeMethods.ConvertPixelToDIU((int)ownerRect.Height - 200) * 0.1;
      Width = NativeMethods.ConvertPixelToDIU((int)ownerRect.Width) - 10;
      Height = NativeMethods.ConvertPixelToDIU((int)ownerRect.Height - 200) * 0.8;
    }

    /// <summary>
    /// Presses are ignored while the overlay owns other windows or is not in playback mode. Two
    /// presses within the system double-click time close the full-screen window when already full
    /// screen, or otherwise enter full screen, and the event is marked handled.
    /// </summary>
    protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
    {
      if (this.OwnedWindows != null && this.OwnedWindows.Count > 0)
      {
        return;
      }

      if (!IsPlayback)
      {
        return;
      }
        

      if ((DateTime.Now - lastClickTime) < TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime()))
      {
        if (ViewModel.IsFullScreen)
        {
          ViewModel.FullScreenWindow.Close();
        }
        else
        {
          ViewModel.GoToFullScreen();
        }
        if (e == null)
        {
          throw new ArgumentNullException("e");
        }
        e.Handled = true;
        lastClickTime = DateTime.MinValue;
        return;
      }
      lastClickTime = DateTime.Now;
    }

    /// <summary>
    /// Detaches from the view model on closing, as the Unloaded handler also does.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
      if (ViewModel != null)
      {
        ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
      }
    }

    /// <summary>
    /// Subscribes before starting the purchase so the completion is not missed, and disables the
    /// button until StorePurchaseDone decides the outcome.
    /// </summary>
    private void BuyNowButton_Click(object sender, RoutedEventArgs e)
    {
      StoreLicenseHelper.Instance._purchaseDone += StorePurchaseDone;
      // Disabled before the purchase starts: a store that answers at once calls StorePurchaseDone
      // inside PurchaseFullLicense, which re-enables the button when nothing was bought.
      BuyNowButton.IsEnabled = false;
      StoreLicenseHelper.Instance.PurchaseFullLicense();
    }

    /// <summary>
    /// Unsubscribes first, so each purchase is handled once. On success the view model's overlay is
    /// closed and cleared, a non-playback overlay closes itself, and after an expired trial the
    /// current disc is restarted from its local path with its disc info. When the subscription is
    /// not owned, the button is re-enabled.
    /// </summary>
    private void StorePurchaseDone(object sender, EventArgs e)
    {
      StoreLicenseHelper.Instance._purchaseDone -= StorePurchaseDone;
      var mainWindow = Application.Current.MainWindow as MainWindow;
      if (mainWindow != null)
      {
        mainWindow.IsPurchased = StoreLicenseHelper.Instance.UserOwnsSubscription;
      }
      if (StoreLicenseHelper.Instance.UserOwnsSubscription)
      {
        //User has bought the full version, we're ready to rock'n roll
        if (ViewModel.MaskWindow != null)
        {
          ViewModel.MaskWindow.Close();
          ViewModel.MaskWindow = null;

        }
        if (!IsPlayback)
        {
          this.Close();
        }
        if (StoreLicenseHelper.Instance.IsTrialExpired && ViewModel.MediaItem != null && ViewModel.MediaItem.Uri != null)
        {
          ViewModel.StartPlayback(new DiscMediaItem(ViewModel.MediaItem.Uri.LocalPath, ViewModel.MediaItem.DiscInfo), false);
        }
      }
      else
      {
        BuyNowButton.IsEnabled = true;
      }
    }

    /// <summary>
    /// Closes the overlay referenced by the view model and, outside playback mode, this window as
    /// well.
    /// </summary>
    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
      if (ViewModel.MaskWindow != null)
      {
        ViewModel.MaskWindow.Close();
        ViewModel.MaskWindow = null;
      }
      if (!IsPlayback)
      {
        this.Close();
      }
    }

    /// <summary>
    /// Handles the Click event of the Hyperlink control.
    /// used to jump to the "more information" link.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      // Opens one help page when the UI culture's LCID is 1031 and another for every other
      // culture.
      if (CultureInfo.CurrentUICulture.LCID == 1031)
      {
        System.Diagnostics.Process.Start("https://help.example/?p=29434&lang=de");
      }
      else
      {
        System.Diagnostics.Process.Start("https://help.example/?p=29428");
      }
    }
  }
}
