using System;
using System.ComponentModel.Composition;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Forms;
using ObvoRio.Models;
using ObvoRio.Views;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// The event arguments of the playback status changed event.
    /// </summary>
    public class PlaybackStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether exits playback view or not.
        /// </summary>
        public bool IsPlaybackViewExit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether resumes the playback or not.
        /// </summary>
        public bool IsResumePlayback { get; set; }

        /// <summary>
        /// Gets the disc path.
        /// <para>This value is empty if it's not disc playback.</para>
        /// </summary>
        public string DiscPath { get; set; }
    }

    public class MediaItemStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether it can resume or not.
        /// </summary>
        public bool CanResume { get; set; }
        public object ContextData { get; set; }
    }

    /// <summary>
    /// The view model for video playback.
    /// </summary>
    [Export]
    public class VideoPlaybackViewModel : VideoPlaybackViewModelBase
    {
        #region Fields

        /// <summary>
        /// Defines the contract name for <see cref="VideoPlaybackViewModel"/>.
        /// </summary>
        public const string ContractName = "Core.VideoPlaybackViewModel";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPlaybackViewModel"/> class.
        /// </summary>
        public VideoPlaybackViewModel()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether it's playback local file or not.
        /// </summary>
        public override bool IsPlaybackLocalFile { get { return true; } }

        #endregion
    }
}
