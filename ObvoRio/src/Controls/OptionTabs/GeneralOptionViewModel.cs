/*
 * Holds the general playback options in a view model. Booleans are copied from the two settings
 * stores, and each list choice is a lazily built collection view whose current item is the
 * selection. The default-language flag and the compression level are dependency properties. Apply
 * writes back the values that differ, clears the stored playback positions when resuming is turned
 * off, and saves both stores. It then pushes dynamic range, compression, audio output and
 * post-processing to the media player of the current disc playback, if there is one. Save errors
 * are traced and do not stop that push.
 */
using ObvoRio.Helper;
using ObvoRio.Models;
using ObvoRio.Properties;
using ObvoRio.ViewModels;
using Ellemex.Framework.Wpf;
using EvdaZa.Helper;
using PlaybackLibrary;
using AudioOutputMode = ObvoRio.Helper.AudioOutputMode;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace ObvoRio.Controls.OptionTabs
{
    /// <summary>
    /// ViewModel for GeneralOption
    /// </summary>
    public class GeneralOptionViewModel : ViewModelBase, IOptionsDialog
    {
        private ICollectionView renderingModesView;
        private ICollectionView audioOutputView;
        private ICollectionView dynamicRangeControlView;
        private ICollectionView videoLanguagesView;
        private bool isFullScreenAutoStartEnabled;
        private bool isHardwareDeinterlacingEnabled;
        private bool isHardwareAccelerationOn;
        private bool isAutoPlayNextFile;
        private bool isEnableAudioPostProcessing;

        /// <summary>
        /// Resolved from the MEF container when the object is constructed. The export's value is
        /// only created when ApplyToPlayback reaches a live media player.
        /// </summary>
        private readonly Lazy<DiscPlaybackViewModel> lazyDiscPlaybackViewModel = CompositionHelper.Default.Container.GetExport<DiscPlaybackViewModel>();
        /// <summary>
        /// Set by the field initializer from the stored setting rather than in Load, so it is
        /// already valid before the constructor body runs.
        /// </summary>
        private bool isPlayFromLastPosition = CommonSettings.Instance.IsPlayFromLastPosition;

        /// <summary>
        /// Stored as dependency properties, read and written through GetValue/SetValue, with
        /// defaults of false and 0.0 until Load sets them.
        /// </summary>
        public static readonly DependencyProperty IsDefaultLanguageEnabledProperty =
            DependencyProperty.Register("IsDefaultLanguageEnabled", typeof(bool), typeof(GeneralOptionViewModel), new UIPropertyMetadata(false));

        public static readonly DependencyProperty CompressionLevelProperty =
            DependencyProperty.Register("CompressionLevel", typeof(double), typeof(GeneralOptionViewModel), new UIPropertyMetadata(0d));

        public Window Owner { get; set; }

        public GeneralOptionViewModel()
        {
            Load();
        }

        public bool IsFullScreenAutoStartEnabled
        {
            get { return isFullScreenAutoStartEnabled; }
            set
            {
                isFullScreenAutoStartEnabled = value;
                ReportPropertyChanged("IsFullScreenAutoStartEnabled");
            }
        }

        public bool IsHardwareDeinterlacingEnabled
        {
            get { return isHardwareDeinterlacingEnabled; }
            set
            {
                isHardwareDeinterlacingEnabled = value;
                ReportPropertyChanged("IsHardwareDeinterlacingEnabled");
            }
        }

        public bool IsHardwareAccelerationOn
        {
            get { return isHardwareAccelerationOn; }
            set
            {
                isHardwareAccelerationOn = value;
                ReportPropertyChanged("IsHardwareAccelerationOn");
            }
        }

        public bool IsAutoPlayNextFile
        {
            get { return isAutoPlayNextFile; }
            set
            {
                isAutoPlayNextFile = value;
                ReportPropertyChanged("IsAutoPlayNextFile");
            }
        }

        public bool IsDefaultLanguageEnabled
        {
            get { return (bool)GetValue(IsDefaultLanguageEnabledProperty); }
            set { SetValue(IsDefaultLanguageEnabledProperty, value); }
        }

        public ICollectionView PlayerVideoLanguages
        {
            get
            {
                if (videoLanguagesView == null)
                {
                    videoLanguagesView = typeof(PlayerVideoLanguage).CreateViewFromEnum();
                }
                return videoLanguagesView;
            }
        }

        /// <summary>
        /// This property and IsPlayFromStart share one field; each setter raises a change only for
        /// its own name.
        /// </summary>
        public bool IsPlayFromLastPosition
        {
            get { return isPlayFromLastPosition; }
            set
            {
                if (isPlayFromLastPosition != value)
                {
                    isPlayFromLastPosition = value;
                    ReportPropertyChanged("IsPlayFromLastPosition");
                }
            }
        }

        public bool IsPlayFromStart
        {
            get { return !isPlayFromLastPosition; }
            set
            {
                // This property is the inverse of the field, so setting it to true is a change
                // only while the field is true. Example: the field is true and true is assigned,
                // so the field becomes false.
                if (isPlayFromLastPosition == value)
                {
                    isPlayFromLastPosition = !value;
                    ReportPropertyChanged("IsPlayFromStart");
                }
            }
        }

        public bool IsEnableAudioPostProcessing
        {
            get { return isEnableAudioPostProcessing; }
            set
            {
                isEnableAudioPostProcessing = value;
                ReportPropertyChanged("IsEnableAudioPostProcessing");
            }
        }

        public ICollectionView PlayerRenderingModesView
        {
            get
            {
                if (renderingModesView == null)
                {
                    renderingModesView = PlayerExtensions.CreateDefaultRenderingModesView();
                }
                return renderingModesView;
            }
        }

        public ICollectionView AudioOutputView
        {
            get
            {
                if (audioOutputView == null)
                {
                    audioOutputView = typeof(AudioOutputMode).CreateViewFromEnum();
                }
                return audioOutputView;
            }
        }

        public ICollectionView DynamicRangeControlView
        {
            get
            {
                if (dynamicRangeControlView == null)
                {
                    dynamicRangeControlView = typeof(DynamicRangeControlType).CreateViewFromEnum();
                }
                return dynamicRangeControlView;
            }
        }

        public double CompressionLevel
        {
            get { return (double)GetValue(CompressionLevelProperty); }
            set { SetValue(CompressionLevelProperty, value); }
        }

        private void Load()
        {
            // Fields are set directly here, except for a few properties whose setters also raise
            // notifications. This runs in the constructor, before any binding exists.
            isFullScreenAutoStartEnabled = CommonSettings.Instance.IsFullScreenAutoStartEnabled;
            isHardwareDeinterlacingEnabled = Settings.Default.IsHardwareDeinterlacingEnabled;
            IsHardwareAccelerationOn = Settings.Default.PlayerHardwareAcceleration;
            isEnableAudioPostProcessing = Settings.Default.IsEnableAudioPostProcessing;
            IsAutoPlayNextFile = CommonSettings.Instance.IsAutoPlayNextFile;
            CompressionLevel = Settings.Default.CompressionLevel;
            IsDefaultLanguageEnabled = CommonSettings.Instance.IsDefaultLanguageEnabled;
            // Selects the stored value in each view; Apply later reads these CurrentItem values
            // back as the user's choice.
            PlayerRenderingModesView.MoveCurrentToItemOrFirst(Settings.Default.PlayerRenderingMode);
            DynamicRangeControlView.MoveCurrentToItemOrFirst(Settings.Default.DynamicRangeControl);
            AudioOutputView.MoveCurrentToItemOrFirst(Settings.Default.AudioOutputMode);
            PlayerVideoLanguages.MoveCurrentToItemOrFirst(CommonSettings.Instance.PlayerVideoLanguage);
        }

        #region IOptionsDialog Members
        public void Apply()
        {
            try
            {
                // Each of these settings is assigned only when it differs from the edited value.
                if (CommonSettings.Instance.IsFullScreenAutoStartEnabled != isFullScreenAutoStartEnabled)
                {
                    CommonSettings.Instance.IsFullScreenAutoStartEnabled = isFullScreenAutoStartEnabled;
                }
                if (Settings.Default.IsHardwareDeinterlacingEnabled != isHardwareDeinterlacingEnabled)
                {
                    Settings.Default.IsHardwareDeinterlacingEnabled = isHardwareDeinterlacingEnabled;
                }
                if (Settings.Default.PlayerHardwareAcceleration != IsHardwareAccelerationOn)
                {
                    Settings.Default.PlayerHardwareAcceleration = IsHardwareAccelerationOn;
                }
                if (Settings.Default.IsEnableAudioPostProcessing != isEnableAudioPostProcessing)
                {
                    Settings.Default.IsEnableAudioPostProcessing = isEnableAudioPostProcessing;
                }
                if (CommonSettings.Instance.IsAutoPlayNextFile != isAutoPlayNextFile)
                {
                    CommonSettings.Instance.IsAutoPlayNextFile = isAutoPlayNextFile;
                }
                if (CommonSettings.Instance.PlayerVideoLanguage != (PlayerVideoLanguage)videoLanguagesView.CurrentItem)
                {
                    // Choosing a video language also turns off UseCultureLanguageForSubtitle. That
                    // flag is only cleared here, never set.
                    CommonSettings.Instance.PlayerVideoLanguage = (PlayerVideoLanguage)videoLanguagesView.CurrentItem;
                    Settings.Default.UseCultureLanguageForSubtitle = false;
                }
                if (CommonSettings.Instance.IsDefaultLanguageEnabled != IsDefaultLanguageEnabled)
                {
                    CommonSettings.Instance.IsDefaultLanguageEnabled = IsDefaultLanguageEnabled;
                }
                if (CommonSettings.Instance.IsPlayFromLastPosition != isPlayFromLastPosition)
                {
                    CommonSettings.Instance.IsPlayFromLastPosition = isPlayFromLastPosition;
                    // Turning resume off deletes the bookmarks folder with its whole contents and
                    // empties PlaybackPositions. Turning it on changes only the flag.
                    if (!isPlayFromLastPosition)
                    {
                        // forget the stored playback positions
                        string localAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                        // Path.Combine with one argument returns it unchanged. The local
                        // application data folder is created if missing, then the bookmarks path
                        // is built under it by concatenation.
                        if (!Directory.Exists(localAppData))
                        {
                            Directory.CreateDirectory(localAppData);
                        }
                        string bookmarksFolder = localAppData + "\\Ellemex\\ObvoRio365\\Bookmarks";
                        if (Directory.Exists(bookmarksFolder))
                        {
                            // If the delete throws, the error is traced and the assignments
                            // and both saves below still run.
                            try
                            {
                                Directory.Delete(bookmarksFolder, true);
                            }
                            catch (Exception deleteException)
                            {
                                MHStackTrace.Instance.Trace(deleteException);
                            }
                        }
                        CommonSettings.Instance.PlaybackPositions = "";
                    }
                }
                // These four values are written every time, whether they changed or not.
                Settings.Default.CompressionLevel = CompressionLevel;
                Settings.Default.PlayerRenderingMode = (PlayerRenderingMode)renderingModesView.CurrentItem;
                Settings.Default.DynamicRangeControl = (DynamicRangeControlType)dynamicRangeControlView.CurrentItem;
                Settings.Default.AudioOutputMode = (AudioOutputMode)audioOutputView.CurrentItem;
                Settings.Default.Save();
                CommonSettings.Instance.Save(false);
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            // Runs outside the try, so the player gets the values even when saving failed.
            // Exceptions from here reach the caller.
            ApplyToPlayback();
        }

        public bool CanApply()
        {
            return true;
        }

        public void Revert()
        {
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// Pushes the current view selections to the player only when the main window's playback
        /// view model has a DiscPlaybackController with a non-null MediaPlayer; otherwise it does
        /// nothing. The compression level is cast to int, so 7.8 becomes 7. Post-processing is read
        /// from Settings.Default.IsAudioPostProcessingDisabled, not from this view model.
        /// </summary>
        private void ApplyToPlayback()
        {
            var dynamicRangeControl = (DynamicRangeControlType)dynamicRangeControlView.CurrentItem;
            var audioOutputMode = (AudioOutputMode)audioOutputView.CurrentItem;
            var playbackViewModel = (EllemexApplication.Current.MainWindow as MainWindow).CurrentPlaybackViewModel;
            if (playbackViewModel != null && playbackViewModel.Controller != null)
            {
                var discController = playbackViewModel.Controller as DiscPlaybackController;
                if (discController != null)
                {
                    var mediaPlayer = discController.MediaPlayer;
                    if (mediaPlayer != null)
                    {
                        mediaPlayer.SetDynamicRangeControl(dynamicRangeControl.ToPlatformString(), (int)CompressionLevel);
                        mediaPlayer.SetAudioOutputMode(DiscViewModelHelper.OptionAudioSettingToDiscPlayerSetting(audioOutputMode));
                        mediaPlayer.SetAudioPostProcessing(Settings.Default.IsAudioPostProcessingDisabled);
                        // Records the chosen audio output on the shared disc playback view model;
                        // this is where the Lazy export is first created.
                        lazyDiscPlaybackViewModel.Value.LastAudioOutputMode = audioOutputMode;
                    }
                }
            }
        }

        #endregion
    }
}
