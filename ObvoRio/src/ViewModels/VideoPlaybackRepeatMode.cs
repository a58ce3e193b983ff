using ObvoRio.Helper;
using EvdaZa;
using EvdaZa.Helper;

namespace ObvoRio.ViewModels
{
    /// <summary>
    /// Video playback repeat mode
    /// <remarks>It's belongs to model. Doesn't reference any UI component</remarks>
    /// </summary>
    public enum VideoPlaybackRepeatMode
    {
        /// <summary>
        /// Repeat off
        /// </summary>
        [ImageUri("/ObvoRio;Component/Resources/Icons/icon_loop_24.png")]
        [LocalizableDescription("IDS_AB_REPEAT_OFF")]
        [Generic(PlaylistRepeatMode.None)]
        None = 0,

        /// <summary>
        /// repeat current playing movie
        /// each time when user changes movie to play, repeat mode will be reset
        /// </summary>
        [ImageUri("/ObvoRio;Component/Resources/Icons/icon_loop_toggle_24.png")]
        [LocalizableDescription("IDS_REPEAT_SINGLE")]
        [Generic(PlaylistRepeatMode.SingleFile)]
        SingleFile,

        /// <summary>
        /// repeat all movie in play list
        /// each time when user opens another disc, repeat mode will be reset
        /// </summary>
        [ImageUri("/ObvoRio;Component/Resources/Icons/icon_loop_toggle_24.png")]
        [LocalizableDescription("IDS_REPEAT_ALL")]
        [Generic(PlaylistRepeatMode.All)]
        All
    }
}
