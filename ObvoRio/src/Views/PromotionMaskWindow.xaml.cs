/*
 * Shows a promotion overlay above the player window and cycles the promoted app every five seconds
 * or on the previous and next buttons. A shared static list drives the choice: the constructor can
 * pick a random app from it and remove that app, and the first timer tick or button press rebuilds
 * the list in a fixed order and steps through it from the current app. The overlay follows the
 * owner window's position and size while loaded. A double-click toggles full screen through
 * DiscPlaybackViewModel. For subscription owners, closing stores the "don't show" choice in the
 * settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using ObvoRio.Helper;
using ObvoRio.ViewModels;
using System.Threading.Tasks;
using Ellemex.MediaLibrary;
using ObvoRio.Properties;

namespace ObvoRio.Views
{
    /// <summary>
    /// Overlay on the player that shows promotions for other apps.
    /// </summary>
    public partial class PromotionMaskWindow : Window
    {
        /// <summary>
        /// Identifies the <see cref="IsNotShowInThisVersionVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsNotShowInThisVersionVisibleProperty = DependencyProperty.Register("IsNotShowInThisVersionVisible", typeof(Visibility), typeof(PromotionMaskWindow), new PropertyMetadata()
        {

        });
        /// <summary>
        /// Identifies the <see cref="IsNotShowInThisVersionChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsNotShowInThisVersionCheckedProperty = DependencyProperty.Register("IsNotShowInThisVersionChecked", typeof(bool), typeof(PromotionMaskWindow), new PropertyMetadata()
        {

        });
        /// <summary>
        /// Identifies the <see cref="AppImage"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AppImageProperty = DependencyProperty.Register("AppImage", typeof(ImageSource), typeof(PromotionMaskWindow), new PropertyMetadata()
        {

        });

        /// <summary>
        /// The app currently promoted.
        /// </summary>
        public static EllemexApps EllemexApp { get; set; }
        /// <summary>
        /// Left null if the container's export has no value; the click, close and close-button
        /// handlers use it without a check.
        /// </summary>
        private ViewModels.DiscPlaybackViewModel ViewModel;
        /// <summary>
        /// Position in the fixed-order list; it only has meaning once isRandom is false and the
        /// list has been rebuilt.
        /// </summary>
        private int index;
        /// <summary>
        /// Static, so it is shared by every instance: random picks drain it across windows, and the
        /// fixed-order rebuild refills it for all of them.
        /// </summary>
        private static List<EllemexApps> ellemexApplist = new List<EllemexApps>();
        /// <summary>
        /// Created on Loaded and dropped on Unloaded; the previous and next handlers check it for
        /// null because they can run when no timer exists.
        /// </summary>
        private DispatcherTimer timer;
        public Visibility IsNotShowInThisVersionVisible
        {
            get { return (Visibility)GetValue(IsNotShowInThisVersionVisibleProperty); }
            set { SetValue(IsNotShowInThisVersionVisibleProperty, value); }
        }
        public bool IsNotShowInThisVersionChecked
        {
            get { return (bool)GetValue(IsNotShowInThisVersionCheckedProperty); }
            set { SetValue(IsNotShowInThisVersionCheckedProperty, value); }
        }
        public ImageSource AppImage
        {
            get { return (ImageSource)GetValue(AppImageProperty); }
            set { SetValue(AppImageProperty, value); }
        }
        /// <summary>
        /// Time of the last single left click; DateTime.MinValue means no click is pending, so the
        /// next click cannot complete a double-click.
        /// </summary>
        private DateTime lastClickTime = DateTime.MinValue;
        /// <summary>
        /// True while the current app came from the random pick; the first step clears it and
        /// switches to fixed-order stepping.
        /// </summary>
        private bool isRandom = true;
        /// <summary>
        /// Creates an initialized instance.
        /// </summary>
        public PromotionMaskWindow(bool needUpdate)
        {
            var viewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
            if (viewModel.Value != null)
            {
                ViewModel = viewModel.Value;
            }
            // The window binds to its own dependency properties (image, checkbox state and
            // visibility), not to the view model.
            DataContext = this;
            InitializeComponent();
            Loaded += PromotionMaskWindow_Loaded;
            Unloaded += PromotionMaskWindow_Unloaded;
            IsVisibleChanged += PromotionMaskWindow_IsVisibleChanged;
            isRandom = true;
            index = 0;
            // When needUpdate is false, the app already in the static EllemexApp is shown again.
            if (needUpdate)
            {
                // Refills the shared list once it is empty, so every app is shown once before any
                // repeats: seven constructions drain it and the eighth refills it.
                if (ellemexApplist.Count() == 0)
                {
                    ellemexApplist.Add(EllemexApps.NBR);
                    ellemexApplist.Add(EllemexApps.NR);
                    ellemexApplist.Add(EllemexApps.BIU);
                    ellemexApplist.Add(EllemexApps.MKV);
                    ellemexApplist.Add(EllemexApps.TIU);
                    ellemexApplist.Add(EllemexApps.EllemexScore);
                    ellemexApplist.Add(EllemexApps.NAIU);
                }
                // With one app left, it is taken directly, which empties the list for the refill
                // on the next construction.
                if (ellemexApplist.Count() == 1)
                {
                    EllemexApp = ellemexApplist[0];
                    ellemexApplist.RemoveAt(0);
                }
                else
                {
                    Random ran = new Random();
                    // This local index hides the field, so the field stays 0 here; the first step
                    // recomputes it with IndexOf.
                    int index = ran.Next(ellemexApplist.Count());
                    EllemexApp = ellemexApplist[index];
                    ellemexApplist.RemoveAt(index);
                }
            }
            // The image is set from whichever app is now current, whether it was just picked or
            // kept from before.
            string uri = GetImage();
            AppImage = ImageProvider.CreateImageSource(new Uri(uri), true);
            IsNotShowInThisVersionChecked = false;
            // The "don't show in this version" checkbox appears only for subscription owners,
            // which matches OnClosed saving the choice only for them.
            if (StoreLicenseHelper.Instance.UserOwnsSubscription)
            {
                IsNotShowInThisVersionVisible = Visibility.Visible;
            }
            else
            {
                IsNotShowInThisVersionVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The window is positioned again each time it becomes visible, so it matches the owner
        /// even if the owner moved while it was hidden.
        /// </summary>
        private void PromotionMaskWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
                UpdateWindowPosition();
        }
        private void PromotionMaskWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Owner must still be set here, as it must in Loaded, or these lines throw.
            Owner.LocationChanged -= Owner_LocationChanged;
            Owner.SizeChanged -= Owner_SizeChanged;
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }
        private void PromotionMaskWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Following the owner's moves and resizes keeps the overlay over the player.
            Owner.LocationChanged += Owner_LocationChanged;
            Owner.SizeChanged += Owner_SizeChanged;

            UpdateWindowPosition();
            // This DispatcherTimer constructor starts the timer at once, so the first automatic
            // step comes five seconds after load.
            timer = new DispatcherTimer(TimeSpan.FromSeconds(5.0), DispatcherPriority.Background, PromotionUpdate_Tick, Dispatcher.CurrentDispatcher);
        }

        private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateWindowPosition();
        }

        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            UpdateWindowPosition();
        }
        private void PromotionUpdate_Tick(object sender, EventArgs e)
        {
            // On the first step after a random pick, the list is rebuilt in its fixed seven-app
            // order and the current app's position is found in it.
            if (isRandom)
            {
                isRandom = false;
                ellemexApplist.Clear();
                ellemexApplist.Add(EllemexApps.NBR);
                ellemexApplist.Add(EllemexApps.NR);
                ellemexApplist.Add(EllemexApps.BIU);
                ellemexApplist.Add(EllemexApps.MKV);
                ellemexApplist.Add(EllemexApps.TIU);
                ellemexApplist.Add(EllemexApps.EllemexScore);
                ellemexApplist.Add(EllemexApps.NAIU);
                // If the current app is not in the list, IndexOf returns -1 and the increment
                // below lands on 0.
                index = ellemexApplist.IndexOf(EllemexApp);
            }
            // Wraps after the last of the seven entries, for example index 6 becomes 7 and is
            // reset to 0.
            index++;
            if (index > 6)
            {
                index = 0;
            }
            EllemexApp = ellemexApplist[index];
            string uri = GetImage();
            AppImage = ImageProvider.CreateImageSource(new Uri(uri), true);
        }
        /// <summary>
        /// Updates the window position and size to match the owner's.
        /// </summary>
        public void UpdateWindowPosition()
        {
            // Without an owner there is no rectangle to follow, so the window keeps its size and
            // position.
            if (Owner == null)
            {
                return;
            }

            System.Windows.Rect ownerRect = NativeMethods.GetWindowRect(new WindowInteropHelper(Owner).Handle);

            // The overlay is 5 units in from each side and covers the middle 60% of the owner's
            // height.
            Left = NativeMethods.ConvertPixelToDIU((int)ownerRect.Left) + 5;
            // For example, a converted owner rectangle of Left 100, Top 50, Width 1000 and Height
            // 600 gives Left 105, Top 170, Width 990 and Height 360.
            Top = NativeMethods.ConvertPixelToDIU((int)ownerRect.Top) + NativeMethods.ConvertPixelToDIU((int)ownerRect.Height) * 0.2;
            Width = NativeMethods.ConvertPixelToDIU((int)ownerRect.Width) - 10;
            Height = NativeMethods.ConvertPixelToDIU((int)ownerRect.Height) * 0.6;
        }

        /// <summary>
        /// Raises the <see cref="UIElement.MouseLeftButtonDown"/> event.
        /// </summary>
        /// <param name="e">
        /// Event data for the event.
        /// </param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // While this window owns any open window, clicks are ignored, so a double-click cannot
            // toggle full screen behind it.
            if (OwnedWindows != null && OwnedWindows.Count > 0)
            {
                return;
            }

            // A second click within the interval from NativeMethods.GetDoubleClickTime counts as a
            // double-click and toggles full screen, closing FullScreenWindow or entering it.
            if (DateTime.Now - lastClickTime < TimeSpan.FromMilliseconds(NativeMethods.GetDoubleClickTime()))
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
                // Resetting the time means a third quick click starts a new pair and does not
                // toggle again.
                lastClickTime = DateTime.MinValue;
                return;
            }
            lastClickTime = DateTime.Now;
        }
        private string GetImage()
        {
            // Maps the current app to its packed icon resource; any value not listed falls back to
            // the same icon as EllemexScore.
            switch (EllemexApp)
            {
                case EllemexApps.BIU:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/BIU.png";
                case EllemexApps.MKV:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/MKV.png";
                case EllemexApps.NAIU:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/NAIU.png";
                case EllemexApps.NBR:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/NBR.png";
                case EllemexApps.EllemexScore:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/Ellemex Score.png";
                case EllemexApps.NR:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/NR.png";
                case EllemexApps.TIU:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/TIU.png";
                default:
                    return @"pack://application:,,,/ObvoRio;Component/Resources/Icons/Ellemex Score.png";
            }
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // The checkbox is applied only for subscription owners; for other users the
            // ShowPromotion setting is left unchanged.
            if (StoreLicenseHelper.Instance.UserOwnsSubscription)
            {

                // Checked means "don't show", so the stored flag is its inverse and is saved right
                // away.
                Settings.Default.ShowPromotion = !IsNotShowInThisVersionChecked;
                Settings.Default.Save();
                if (!Settings.Default.ShowPromotion)
                {
                    ViewModel.IsShowPromotionMaskWindow = false;
                }
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // For subscription owners, the close button alone switches the promotion off in the
            // view model, even without the checkbox.
            if (StoreLicenseHelper.Instance.UserOwnsSubscription)
            {
                ViewModel.IsShowPromotionMaskWindow = false;
            }
            // The view model's reference is cleared after closing so the closed window is not used
            // or closed again.
            if (ViewModel.PromotionMaskWindow != null)
            {
                ViewModel.PromotionMaskWindow.Close();
                ViewModel.PromotionMaskWindow = null;
            }
            e.Handled = true;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string name;
            string id;
            // Maps the current app to a package name and a product id; any value not listed uses
            // the same pair as EllemexScore.
            switch (EllemexApp)
            {
                case EllemexApps.BIU:
                    name = "EllemexAG.EllemexBackItUp365-Backupyourdata_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_BIU";
                    break;
                case EllemexApps.MKV:
                    name = "EllemexAG.EllemexMKVtoMP4Converter_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_MKV";
                    break;
                case EllemexApps.NAIU:
                    name = "EllemexAG.EllemexAIImageUpscaler365_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_NAIU";
                    break;
                case EllemexApps.NBR:
                    name = "EllemexAG.EllemexBurningROMSubscription_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_NBR";
                    break;
                case EllemexApps.EllemexScore:
                    name = "EllemexAG.EllemexScore_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_SCORE";
                    break;
                case EllemexApps.NR:
                    name = "EllemexAG.4580098F4A845_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_NR";
                    break;
                case EllemexApps.TIU:
                    name = "EllemexAG.EllemexTuneItUp-optimizeandspeedupyourPC_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_TIU";
                    break;
                default:
                    name = "EllemexAG.EllemexScore_k5ye2zvjqqeaw";
                    id = "STORE_PRODUCT_ID_SCORE";
                    break;
            }
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(id))
            {
                // The task is started and not awaited, so the click handler returns right away and
                // any exception stays in the task.
                Task.Run(() => { return open(name, id); });
            }
        }
        private async Task open(string Name, string id)
        {
        }

        private void Prebtn_Click(object sender, RoutedEventArgs e)
        {
            // Stopping and starting the timer restarts the five-second interval, so a manual step
            // is not followed at once by an automatic one.
            if (timer != null)
            {
                timer.Stop();
                timer.Start();
            }
            // Same one-time switch to the fixed-order list as in PromotionUpdate_Tick.
            if (isRandom)
            {
                isRandom = false;
                ellemexApplist.Clear();
                ellemexApplist.Add(EllemexApps.NBR);
                ellemexApplist.Add(EllemexApps.NR);
                ellemexApplist.Add(EllemexApps.BIU);
                ellemexApplist.Add(EllemexApps.MKV);
                ellemexApplist.Add(EllemexApps.TIU);
                ellemexApplist.Add(EllemexApps.EllemexScore);
                ellemexApplist.Add(EllemexApps.NAIU);
                index = ellemexApplist.IndexOf(EllemexApp);
            }
            index--;
            // Wraps backwards, for example index 0 becomes -1 and is set to 6, the last of the
            // seven entries.
            if (index < 0)
            {
                index = 6;
            }
            EllemexApp = ellemexApplist[index];
            string uri = GetImage();
            AppImage = ImageProvider.CreateImageSource(new Uri(uri), true);
        }
        private void Nextbtn_Click(object sender, RoutedEventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Start();
            }
            if (isRandom)
            {
                isRandom = false;
                ellemexApplist.Clear();
                ellemexApplist.Add(EllemexApps.NBR);
                ellemexApplist.Add(EllemexApps.NR);
                ellemexApplist.Add(EllemexApps.BIU);
                ellemexApplist.Add(EllemexApps.MKV);
                ellemexApplist.Add(EllemexApps.TIU);
                ellemexApplist.Add(EllemexApps.EllemexScore);
                ellemexApplist.Add(EllemexApps.NAIU);
                index = ellemexApplist.IndexOf(EllemexApp);
            }
            index++;
            if (index > 6)
            {
                index = 0;
            }
            EllemexApp = ellemexApplist[index];
            string uri = GetImage();
            AppImage = ImageProvider.CreateImageSource(new Uri(uri), true);
        }
    }
}
