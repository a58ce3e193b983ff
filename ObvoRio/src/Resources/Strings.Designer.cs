namespace ObvoRio.Resources
{
internal static class Strings {
        
        public static string IDS_APP_TITLE {
            get {
                return StringLoader.LoadString("IDS_APP_TITLE");
            }
        }
        
        public static string IDS_APP_NAME {
            get {
                return StringLoader.LoadString("IDS_APP_NAME");
            }
        }
        
        public static string IDS_MESSAGE_ALREADY_RUNNING_INSTANCE {
            get {
                return StringLoader.LoadString("IDS_MESSAGE_ALREADY_RUNNING_INSTANCE");
            }
        }
        
        public static string IDS_OK {
            get {
                return StringLoader.LoadString("IDS_OK");
            }
        }
        
        public static string IDS_MENU_OPTIONS {
            get {
                return StringLoader.LoadString("IDS_MENU_OPTIONS");
            }
        }
        
        public static string IDS_MENU_OPEN {
            get {
                return StringLoader.LoadString("IDS_MENU_OPEN");
            }
        }
        
        public static string IDS_MENU_ABOUT_DVDPLAYER {
            get {
                return StringLoader.LoadString("IDS_MENU_ABOUT_DVDPLAYER");
            }
        }
        
        public static string IDS_NEXT {
            get {
                return StringLoader.LoadString("IDS_NEXT");
            }
        }
        
        public static string IDS_BACK {
            get {
                return StringLoader.LoadString("IDS_BACK");
            }
        }
        
        public static string IDS_GENERAL {
            get {
                return StringLoader.LoadString("IDS_GENERAL");
            }
        }
        
        public static string IDS_BROWSE_BUTTON {
            get {
                return StringLoader.LoadString("IDS_BROWSE_BUTTON");
            }
        }
        
        public static string IDS_CANCEL {
            get {
                return StringLoader.LoadString("IDS_CANCEL");
            }
        }
        
        public static string IDS_NEVER_SHOW_MESSAGE_AGAIN {
            get {
                return StringLoader.LoadString("IDS_NEVER_SHOW_MESSAGE_AGAIN");
            }
        }
        
        public static string IDS_YES {
            get {
                return StringLoader.LoadString("IDS_YES");
            }
        }
        
        public static string IDS_NO {
            get {
                return StringLoader.LoadString("IDS_NO");
            }
        }
        
        public static string IDS_LOADING {
            get {
                return StringLoader.LoadString("IDS_LOADING");
            }
        }
        
        public static string IDS_OPTIONDLG_AUDIO_TAB_HEADER {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_AUDIO_TAB_HEADER");
            }
        }
        
        public static string IDS_OPTIONDLG_AUDIO_PLAYBACK {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_AUDIO_PLAYBACK");
            }
        }
        
        public static string IDS_OPTIONDLG_AUDIO_AC3_SETTINGS_HEADER {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_AUDIO_AC3_SETTINGS_HEADER");
            }
        }
        
        public static string IDS_OPTIONDLG_DYNAMIC_RANGE_CONTROL {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_DYNAMIC_RANGE_CONTROL");
            }
        }
        
        public static string IDS_OPTIONDLG_COMPRESSION_LEVEL {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_COMPRESSION_LEVEL");
            }
        }
        
        public static string IDS_OPTIONDLG_AUDIO_OUTPUT {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_AUDIO_OUTPUT");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_USE_WINDOWS_AUDIO_SETTINGS{
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_USE_WINDOWS_AUDIO_SETTINGS");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_STEREO {
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_STEREO");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_SURROUND_51 {
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_SURROUND_51");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_SURROUND_71 {
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_SURROUND_71");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_SPDIF {
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_SPDIF");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_HDMI {
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_HDMI");
            }
        }
        
        public static string IDS_AUDIO_OUTPUT_MODE_SPDIF_HDMI {
            get {
                return StringLoader.LoadString("IDS_AUDIO_OUTPUT_MODE_SPDIF_HDMI");
            }
        }
        
        public static string IDS_OPTIONDLG_DISABLE_AUDIO_POST_PROCESSING {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_DISABLE_AUDIO_POST_PROCESSING");
            }
        }
        
        public static string IDS_OPTIONDLG_RESTART_WARNING {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_RESTART_WARNING");
            }
        }
        
        public static string IDS_OPTIONDLG_RESTART_PLAYBACK {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_RESTART_PLAYBACK");
            }
        }
        
        public static string IDS_OPTIONDLG_MUSIC_RECOGNITION {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_MUSIC_RECOGNITION");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_TAB_HEADER {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_TAB_HEADER");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_PLAYBACK {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_PLAYBACK");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_AUTOSTART_FULLSCREEN {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_AUTOSTART_FULLSCREEN");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_AUTOSTART_FIT_TO_SCREEN {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_AUTOSTART_FIT_TO_SCREEN");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_ENABLE_GPU_DEINTERLACING {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_ENABLE_GPU_DEINTERLACING");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_ENABLE_DEINTERLACING {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_ENABLE_DEINTERLACING");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_ENABLE_HARDWARE_ACCELERATION {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_ENABLE_HARDWARE_ACCELERATION");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_ASPECT_RATIO {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_ASPECT_RATIO");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_LANGUAGE");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_SUBTITLE_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_SUBTITLE_LANGUAGE");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL_TOOLTIP {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL_TOOLTIP");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_ENCODING {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_ENCODING");
            }
        }
        
        public static string IDS_OPTIONDLG_BLU_RAY {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_BLU_RAY");
            }
        }
        
        public static string IDS_OPTIONDLG_DISABLE_KEYBOARD {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_DISABLE_KEYBOARD");
            }
        }
        
        public static string IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS");
            }
        }
        
        public static string IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS_TOOLTIP {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS_TOOLTIP");
            }
        }
        
        public static string IDS_DISC_TITLETIME {
            get {
                return StringLoader.LoadString("IDS_DISC_TITLETIME");
            }
        }
        
        public static string IDS_DISC_PAUSE_FORWARD {
            get {
                return StringLoader.LoadString("IDS_DISC_PAUSE_FORWARD");
            }
        }
        
        public static string IDS_DISC_PAUSE_REWIND {
            get {
                return StringLoader.LoadString("IDS_DISC_PAUSE_REWIND");
            }
        }
        
        public static string IDS_DISC_TOOLTIP_BD_CONTROL {
            get {
                return StringLoader.LoadString("IDS_DISC_TOOLTIP_BD_CONTROL");
            }
        }
        
        public static string IDS_DISC_POPUPMENU {
            get {
                return StringLoader.LoadString("IDS_DISC_POPUPMENU");
            }
        }
        
        public static string IDS_DISC_ROOTMENU {
            get {
                return StringLoader.LoadString("IDS_DISC_ROOTMENU");
            }
        }
        
        public static string IDS_DISC_PLAYERMENU_TOOLTIP {
            get {
                return StringLoader.LoadString("IDS_DISC_PLAYERMENU_TOOLTIP");
            }
        }
        
        public static string IDS_DISCDRIVES {
            get {
                return StringLoader.LoadString("IDS_DISCDRIVES");
            }
        }
        
        public static string IDS_MAIN_VIEW_TITLE_DISCBROWSING {
            get {
                return StringLoader.LoadString("IDS_MAIN_VIEW_TITLE_DISCBROWSING");
            }
        }
        
        public static string IDS_MAIN_VIEW_TITLE_DISCPLAYBACK {
            get {
                return StringLoader.LoadString("IDS_MAIN_VIEW_TITLE_DISCPLAYBACK");
            }
        }
        
        public static string IDS_EJECT {
            get {
                return StringLoader.LoadString("IDS_EJECT");
            }
        }
        
        public static string IDS_DISC_PLAYDISC {
            get {
                return StringLoader.LoadString("IDS_DISC_PLAYDISC");
            }
        }
        
        public static string IDS_DISC_EJECTDISC {
            get {
                return StringLoader.LoadString("IDS_DISC_EJECTDISC");
            }
        }
        
        public static string IDS_VIDEO_TOOLTIP_FIT_SIZE {
            get {
                return StringLoader.LoadString("IDS_VIDEO_TOOLTIP_FIT_SIZE");
            }
        }
        
        public static string IDS_VIDEO_SIZE {
            get {
                return StringLoader.LoadString("IDS_VIDEO_SIZE");
            }
        }
        
        public static string IDS_ORIGINALSIZE {
            get {
                return StringLoader.LoadString("IDS_ORIGINALSIZE");
            }
        }
        
        public static string IDS_ORIGINALASPECTRATIO {
            get {
                return StringLoader.LoadString("IDS_ORIGINALASPECTRATIO");
            }
        }
        
        public static string IDS_ZOOMTOFIT {
            get {
                return StringLoader.LoadString("IDS_ZOOMTOFIT");
            }
        }
        
        public static string IDS_LINEARSTRETCHTOFIT {
            get {
                return StringLoader.LoadString("IDS_LINEARSTRETCHTOFIT");
            }
        }
        
        public static string IDS_NONLINEARSTRETCHTOFIT {
            get {
                return StringLoader.LoadString("IDS_NONLINEARSTRETCHTOFIT");
            }
        }
        
        public static string IDS_GOTOTITLES {
            get {
                return StringLoader.LoadString("IDS_GOTOTITLES");
            }
        }
        
        public static string IDS_GOTOCHAPTERS {
            get {
                return StringLoader.LoadString("IDS_GOTOCHAPTERS");
            }
        }
        
        public static string IDS_GOTOPLAYLISTS {
            get {
                return StringLoader.LoadString("IDS_GOTOPLAYLISTS");
            }
        }
        
        public static string IDS_NOSUBTITLE {
            get {
                return StringLoader.LoadString("IDS_NOSUBTITLE");
            }
        }
        
        public static string IDS_SUBTITLESTYLE {
            get {
                return StringLoader.LoadString("IDS_SUBTITLESTYLE");
            }
        }
        
        public static string IDS_VIDEO_ANGLE {
            get {
                return StringLoader.LoadString("IDS_VIDEO_ANGLE");
            }
        }
        
        public static string IDS_SECONDARY_VIDEO_ON {
            get {
                return StringLoader.LoadString("IDS_SECONDARY_VIDEO_ON");
            }
        }
        
        public static string IDS_SECONDARY_VIDEO_OFF {
            get {
                return StringLoader.LoadString("IDS_SECONDARY_VIDEO_OFF");
            }
        }
        
        public static string IDS_SECONDARY_AUDIO_ON {
            get {
                return StringLoader.LoadString("IDS_SECONDARY_AUDIO_ON");
            }
        }
        
        public static string IDS_SECONDARY_AUDIO_OFF {
            get {
                return StringLoader.LoadString("IDS_SECONDARY_AUDIO_OFF");
            }
        }
        
        public static string IDS_OSD_ON {
            get {
                return StringLoader.LoadString("IDS_OSD_ON");
            }
        }
        
        public static string IDS_OSD_OFF {
            get {
                return StringLoader.LoadString("IDS_OSD_OFF");
            }
        }
        
        public static string IDS_RESUME {
            get {
                return StringLoader.LoadString("IDS_RESUME");
            }
        }
        
        public static string IDS_STILLOFF {
            get {
                return StringLoader.LoadString("IDS_STILLOFF");
            }
        }
        
        public static string IDS_SECONDARY_AUDIO {
            get {
                return StringLoader.LoadString("IDS_SECONDARY_AUDIO");
            }
        }
        
        public static string IDS_SECONDARY_VIDEO {
            get {
                return StringLoader.LoadString("IDS_SECONDARY_VIDEO");
            }
        }
        
        public static string IDS_DISABLE {
            get {
                return StringLoader.LoadString("IDS_DISABLE");
            }
        }
        
        public static string IDS_ENABLE {
            get {
                return StringLoader.LoadString("IDS_ENABLE");
            }
        }
        
        public static string IDS_PIP_SUBTITLE {
            get {
                return StringLoader.LoadString("IDS_PIP_SUBTITLE");
            }
        }
        
        public static string IDS_TOOLTIP_VIDEO_ORIGINALSIZE {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VIDEO_ORIGINALSIZE");
            }
        }
        
        public static string IDS_TOOLTIP_VIDEO_FITVIDEO {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VIDEO_FITVIDEO");
            }
        }
        
        public static string IDS_TOOLTIP_VIDEO_ZOOMFIT {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VIDEO_ZOOMFIT");
            }
        }
        
        public static string IDS_TOOLTIP_VIDEO_STRECHFIT {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VIDEO_STRECHFIT");
            }
        }
        
        public static string IDS_TOOLTIP_VIDEO_NON_STRECHFIT {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VIDEO_NON_STRECHFIT");
            }
        }
        
        public static string IDS_TOOLTIP_AUDIO_CHANGETRACK {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_AUDIO_CHANGETRACK");
            }
        }
        
        public static string IDS_TOOLTIP_SUBTITLE_NAME {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_SUBTITLE_NAME");
            }
        }
        
        public static string IDS_TOOLTIP_NO_SUBTITLE {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_NO_SUBTITLE");
            }
        }
        
        public static string IDS_TOOLTIP_CHANGE_ANGLE {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_CHANGE_ANGLE");
            }
        }
        
        public static string IDS_TOOLTIP_SECONDARY_VIDEO_OFF {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_SECONDARY_VIDEO_OFF");
            }
        }
        
        public static string IDS_TOOLTIP_SECONDARY_AUDIO_OFF {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_SECONDARY_AUDIO_OFF");
            }
        }
        
        public static string IDS_TOOLTIP_OSD_ON {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_OSD_ON");
            }
        }
        
        public static string IDS_TOOLTIP_OSD_OFF {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_OSD_OFF");
            }
        }
        
        public static string IDS_FULLSCREEN {
            get {
                return StringLoader.LoadString("IDS_FULLSCREEN");
            }
        }
        
        public static string IDS_EXIT_FULLSCREEN {
            get {
                return StringLoader.LoadString("IDS_EXIT_FULLSCREEN");
            }
        }
        
        public static string IDS_GOTO_TIME {
            get {
                return StringLoader.LoadString("IDS_GOTO_TIME");
            }
        }
        
        public static string IDS_ADVANCE_BD_CONTROLS_ON {
            get {
                return StringLoader.LoadString("IDS_ADVANCE_BD_CONTROLS_ON");
            }
        }
        
        public static string IDS_ADVANCE_BD_CONTROLS_OFF {
            get {
                return StringLoader.LoadString("IDS_ADVANCE_BD_CONTROLS_OFF");
            }
        }
        
        public static string IDS_DISC_POPUP_MENU {
            get {
                return StringLoader.LoadString("IDS_DISC_POPUP_MENU");
            }
        }
        
        public static string IDS_DISC_ROOT_MENU {
            get {
                return StringLoader.LoadString("IDS_DISC_ROOT_MENU");
            }
        }
        
        public static string IDS_DISC_OPENOPTIONS_TIP {
            get {
                return StringLoader.LoadString("IDS_DISC_OPENOPTIONS_TIP");
            }
        }
        
        public static string IDS_DISC_OPEN_TIME_DIALOG_TIP {
            get {
                return StringLoader.LoadString("IDS_DISC_OPEN_TIME_DIALOG_TIP");
            }
        }
        
        public static string IDS_OSD_VIDEO_DESCRIPTION {
            get {
                return StringLoader.LoadString("IDS_OSD_VIDEO_DESCRIPTION");
            }
        }
        
        public static string IDS_OSD_VIDEO_DESCRIPTION1 {
            get {
                return StringLoader.LoadString("IDS_OSD_VIDEO_DESCRIPTION1");
            }
        }
        
        public static string IDS_OSD_AUDIO_DESCRIPTION {
            get {
                return StringLoader.LoadString("IDS_OSD_AUDIO_DESCRIPTION");
            }
        }
        
        public static string IDS_OSD_AUDIO_DESCRIPTION1 {
            get {
                return StringLoader.LoadString("IDS_OSD_AUDIO_DESCRIPTION1");
            }
        }
        
        public static string IDS_DISC_AUDIO {
            get {
                return StringLoader.LoadString("IDS_DISC_AUDIO");
            }
        }
        
        public static string IDS_CHAPTER {
            get {
                return StringLoader.LoadString("IDS_CHAPTER");
            }
        }
        
        public static string IDS_USER_OPERATION_UNAVAILABLE {
            get {
                return StringLoader.LoadString("IDS_USER_OPERATION_UNAVAILABLE");
            }
        }
        
        public static string IDS_AUDIO_LANGUAGE_UNKNOWN {
            get {
                return StringLoader.LoadString("IDS_AUDIO_LANGUAGE_UNKNOWN");
            }
        }
        
        public static string IDS_AUDIO_LANGUAGE_INDEX {
            get {
                return StringLoader.LoadString("IDS_AUDIO_LANGUAGE_INDEX");
            }
        }
        
        public static string IDS_SUBTITLE_LANGUAGE_UNKNOWN {
            get {
                return StringLoader.LoadString("IDS_SUBTITLE_LANGUAGE_UNKNOWN");
            }
        }
        
        public static string IDS_SUBTITLE_LANGUAGE_INDEX {
            get {
                return StringLoader.LoadString("IDS_SUBTITLE_LANGUAGE_INDEX");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_AC3 {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_AC3");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_AC3_X_CH {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_AC3_X_CH");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_AC3_2_CH {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_AC3_2_CH");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_HDAUDIO {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_HDAUDIO");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_LPCM {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_LPCM");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_MPEG1 {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_MPEG1");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_MPEG1_DRC {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_MPEG1_DRC");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_MPEG2 {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_MPEG2");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_MPEG2_DRC {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_MPEG2_DRC");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_UNKNOWN {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_UNKNOWN");
            }
        }
        
        public static string IDS_DVD_AUDIOFORMAT_SDDS {
            get {
                return StringLoader.LoadString("IDS_DVD_AUDIOFORMAT_SDDS");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_CAPTION_NORMAL {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_CAPTION_NORMAL");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_CAPTION_BIG {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_CAPTION_BIG");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_CAPTION_CHILDREN {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_CAPTION_CHILDREN");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_CC_NORMAL {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_CC_NORMAL");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_CC_BIG {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_CC_BIG");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_CC_CHILDREN {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_CC_CHILDREN");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_FORCED {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_FORCED");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_NORMAL {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_NORMAL");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_BIG {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_BIG");
            }
        }
        
        public static string IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_CHILDREN {
            get {
                return StringLoader.LoadString("IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_CHILDREN");
            }
        }
        
        public static string IDS_DVD_REGION_CODE_ERR_PROMPT {
            get {
                return StringLoader.LoadString("IDS_DVD_REGION_CODE_ERR_PROMPT");
            }
        }
        
        public static string IDS_DVD_SUPPORT_REGION_CODE {
            get {
                return StringLoader.LoadString("IDS_DVD_SUPPORT_REGION_CODE");
            }
        }
        
        public static string IDS_DVD_CURRENT_REGION_CODE {
            get {
                return StringLoader.LoadString("IDS_DVD_CURRENT_REGION_CODE");
            }
        }
        
        public static string IDS_DVD_REMAIN_CHANGE_TIMES {
            get {
                return StringLoader.LoadString("IDS_DVD_REMAIN_CHANGE_TIMES");
            }
        }
        
        public static string IDS_BLURAY_REMAIN_CHANGE_TIMES {
            get {
                return StringLoader.LoadString("IDS_BLURAY_REMAIN_CHANGE_TIMES");
            }
        }
        
        public static string IDS_DVD_CHANGE_REGION_CODE {
            get {
                return StringLoader.LoadString("IDS_DVD_CHANGE_REGION_CODE");
            }
        }
        
        public static string IDS_DVD_CHANGE_REGION_CODE_BD {
            get {
                return StringLoader.LoadString("IDS_DVD_CHANGE_REGION_CODE_BD");
            }
        }
        
        public static string IDS_DVD_TOOLTIP_PLAYTHISTITLE {
            get {
                return StringLoader.LoadString("IDS_DVD_TOOLTIP_PLAYTHISTITLE");
            }
        }
        
        public static string IDS_DVD_TOOLTIP_PLAYTHISCHAPTER {
            get {
                return StringLoader.LoadString("IDS_DVD_TOOLTIP_PLAYTHISCHAPTER");
            }
        }
        
        public static string IDS_REGION_PLAYBACK_CONTROL {
            get {
                return StringLoader.LoadString("IDS_REGION_PLAYBACK_CONTROL");
            }
        }
        
        public static string IDS_REGION_TIME_REMAIN {
            get {
                return StringLoader.LoadString("IDS_REGION_TIME_REMAIN");
            }
        }
        
        public static string IDS_REGION_SUPPORT_REGION {
            get {
                return StringLoader.LoadString("IDS_REGION_SUPPORT_REGION");
            }
        }
        
        public static string IDS_REGION_SUPPORT_REGION_BLURAY {
            get {
                return StringLoader.LoadString("IDS_REGION_SUPPORT_REGION_BLURAY");
            }
        }
        
        public static string IDS_REGION_USA {
            get {
                return StringLoader.LoadString("IDS_REGION_USA");
            }
        }
        
        public static string IDS_REGION_WESTERNEUROPE {
            get {
                return StringLoader.LoadString("IDS_REGION_WESTERNEUROPE");
            }
        }
        
        public static string IDS_REGION_ASIA {
            get {
                return StringLoader.LoadString("IDS_REGION_ASIA");
            }
        }
        
        public static string IDS_REGION_AUSTRALIA {
            get {
                return StringLoader.LoadString("IDS_REGION_AUSTRALIA");
            }
        }
        
        public static string IDS_REGION_EASTERN_EUROPE {
            get {
                return StringLoader.LoadString("IDS_REGION_EASTERN_EUROPE");
            }
        }
        
        public static string IDS_REGION_CHINA {
            get {
                return StringLoader.LoadString("IDS_REGION_CHINA");
            }
        }
        
        public static string IDS_BD_REGION_USA_ASIA {
            get {
                return StringLoader.LoadString("IDS_BD_REGION_USA_ASIA");
            }
        }
        
        public static string IDS_BD_REGION_EUROPE_AFRICA {
            get {
                return StringLoader.LoadString("IDS_BD_REGION_EUROPE_AFRICA");
            }
        }
        
        public static string IDS_BD_REGION_EUROPE_ASIA {
            get {
                return StringLoader.LoadString("IDS_BD_REGION_EUROPE_ASIA");
            }
        }
        
        public static string IDS_VIDEOFORMAT_1080P {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_1080P");
            }
        }
        
        public static string IDS_VIDEOFORMAT_1080I {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_1080I");
            }
        }
        
        public static string IDS_VIDEOFORMAT_576P {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_576P");
            }
        }
        
        public static string IDS_VIDEOFORMAT_576I {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_576I");
            }
        }
        
        public static string IDS_VIDEOFORMAT_480P {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_480P");
            }
        }
        
        public static string IDS_VIDEOFORMAT_480I {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_480I");
            }
        }
        
        public static string IDS_VIDEOFORMAT_720P {
            get {
                return StringLoader.LoadString("IDS_VIDEOFORMAT_720P");
            }
        }
        
        public static string IDS_REGION_CODE {
            get {
                return StringLoader.LoadString("IDS_REGION_CODE");
            }
        }
        
        public static string IDS_REGION_CURRENT_DEVICE_REGION {
            get {
                return StringLoader.LoadString("IDS_REGION_CURRENT_DEVICE_REGION");
            }
        }
        
        public static string IDS_DVD_REMAIN_CHANGE_DEVICE_TIMES {
            get {
                return StringLoader.LoadString("IDS_DVD_REMAIN_CHANGE_DEVICE_TIMES");
            }
        }
        
        public static string IDS_REGION_NOT_SELECTED {
            get {
                return StringLoader.LoadString("IDS_REGION_NOT_SELECTED");
            }
        }
        
        public static string IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_ON {
            get {
                return StringLoader.LoadString("IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_ON");
            }
        }
        
        public static string IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_OFF {
            get {
                return StringLoader.LoadString("IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_OFF");
            }
        }
        
        public static string IDS_DVD_READ_ERROR {
            get {
                return StringLoader.LoadString("IDS_DVD_READ_ERROR");
            }
        }
        
        public static string IDS_BD_READ_INVALID {
            get {
                return StringLoader.LoadString("IDS_BD_READ_INVALID");
            }
        }
        
        public static string IDS_DVD_RETRY_READ {
            get {
                return StringLoader.LoadString("IDS_DVD_RETRY_READ");
            }
        }
        
        public static string IDS_BD_OUTPUT_VERIFICATION_FAILED {
            get {
                return StringLoader.LoadString("IDS_BD_OUTPUT_VERIFICATION_FAILED");
            }
        }
        
        public static string IDS_BD_NO_OUTPUT_VERIFICATION_SYSTEM {
            get {
                return StringLoader.LoadString("IDS_BD_NO_OUTPUT_VERIFICATION_SYSTEM");
            }
        }
        
        public static string IDS_BD_CANNOT_READ_DISC {
            get {
                return StringLoader.LoadString("IDS_BD_CANNOT_READ_DISC");
            }
        }
        
        public static string IDS_BD_TRY_AGAIN {
            get {
                return StringLoader.LoadString("IDS_BD_TRY_AGAIN");
            }
        }
        
        public static string IDS_BD_NO_AUDIO_SYATEM {
            get {
                return StringLoader.LoadString("IDS_BD_NO_AUDIO_SYATEM");
            }
        }
        
        public static string IDS_BD_AACS_MKB_EXPIRED {
            get {
                return StringLoader.LoadString("IDS_BD_AACS_MKB_EXPIRED");
            }
        }
        
        public static string IDS_BD_LIVE_CONTENT_VERIFICATION_FAILED {
            get {
                return StringLoader.LoadString("IDS_BD_LIVE_CONTENT_VERIFICATION_FAILED");
            }
        }
        
        public static string IDS_BD_OTHER_ERROR {
            get {
                return StringLoader.LoadString("IDS_BD_OTHER_ERROR");
            }
        }
        
        public static string IDS_TOOLTIP_VOLUME {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VOLUME");
            }
        }
        
        public static string IDS_TOOLTIP_VOLUME_MUTE {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VOLUME_MUTE");
            }
        }
        
        public static string IDS_DISC_TOOLTIP_BACK {
            get {
                return StringLoader.LoadString("IDS_DISC_TOOLTIP_BACK");
            }
        }
        
        public static string IDS_DISC_TOOLTIP_SWITCHTO_FULLSCREEN {
            get {
                return StringLoader.LoadString("IDS_DISC_TOOLTIP_SWITCHTO_FULLSCREEN");
            }
        }
        
        public static string IDS_BD_PLAYER {
            get {
                return StringLoader.LoadString("IDS_BD_PLAYER");
            }
        }
        
        public static string IDS_DEVICE {
            get {
                return StringLoader.LoadString("IDS_DEVICE");
            }
        }
        
        public static string IDS_WARN_HARDWARE_ACCEL_MAIN {
            get {
                return StringLoader.LoadString("IDS_WARN_HARDWARE_ACCEL_MAIN");
            }
        }
        
        public static string IDS_WARN_HARDWARE_ACCEL_FOOTER {
            get {
                return StringLoader.LoadString("IDS_WARN_HARDWARE_ACCEL_FOOTER");
            }
        }
        
        public static string IDS_VIDEOTUNER_VIDEO_TUNING {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_VIDEO_TUNING");
            }
        }
        
        public static string IDS_VIDEOTUNER_VIDEO_TUNINER {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_VIDEO_TUNINER");
            }
        }
        
        public static string IDS_VIDEOTUNER_HD_UPSCALING {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_HD_UPSCALING");
            }
        }
        
        public static string IDS_VIDEOTUNER_FRAMERATE_OPT {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_FRAMERATE_OPT");
            }
        }
        
        public static string IDS_VIDEOTUNER_AUTO_COLOR {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_AUTO_COLOR");
            }
        }
        
        public static string IDS_VIDEOTUNER_BUTTON_TOOLTIP {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_BUTTON_TOOLTIP");
            }
        }
        
        public static string IDS_AUDIO_DYNAMIC_RANGE_CONTROL_AUTO {
            get {
                return StringLoader.LoadString("IDS_AUDIO_DYNAMIC_RANGE_CONTROL_AUTO");
            }
        }
        
        public static string IDS_AUDIO_DYNAMIC_RANGE_CONTROL_ON {
            get {
                return StringLoader.LoadString("IDS_AUDIO_DYNAMIC_RANGE_CONTROL_ON");
            }
        }
        
        public static string IDS_AUDIO_DYNAMIC_RANGE_CONTROL_OFF {
            get {
                return StringLoader.LoadString("IDS_AUDIO_DYNAMIC_RANGE_CONTROL_OFF");
            }
        }
        
        public static string IDS_VIDEO_ASPECT_RATIO_HEADER {
            get {
                return StringLoader.LoadString("IDS_VIDEO_ASPECT_RATIO_HEADER");
            }
        }
        
        public static string IDS_VIDEO_ASPECT_RATIO_ORIGINAL {
            get {
                return StringLoader.LoadString("IDS_VIDEO_ASPECT_RATIO_ORIGINAL");
            }
        }
        
        public static string IDS_VIDEO_ASPECT_RATIO_STRETCH {
            get {
                return StringLoader.LoadString("IDS_VIDEO_ASPECT_RATIO_STRETCH");
            }
        }
        
        public static string IDS_VIDEO_ASPECT_RATIO_ZOOM_PROPORTIONAL {
            get {
                return StringLoader.LoadString("IDS_VIDEO_ASPECT_RATIO_ZOOM_PROPORTIONAL");
            }
        }
        
        public static string IDS_VIDEO_ASPECT_RATIO_NON_LINEAR_STRETCHING {
            get {
                return StringLoader.LoadString("IDS_VIDEO_ASPECT_RATIO_NON_LINEAR_STRETCHING");
            }
        }
        
        public static string IDS_UNKNOWN {
            get {
                return StringLoader.LoadString("IDS_UNKNOWN");
            }
        }
        
        public static string IDS_TITLE {
            get {
                return StringLoader.LoadString("IDS_TITLE");
            }
        }
        
        public static string IDS_MEDIATYPE_AUDIO {
            get {
                return StringLoader.LoadString("IDS_MEDIATYPE_AUDIO");
            }
        }
        
        public static string IDS_MEDIATYPE_VIDEO {
            get {
                return StringLoader.LoadString("IDS_MEDIATYPE_VIDEO");
            }
        }
        
        public static string IDS_REWIND {
            get {
                return StringLoader.LoadString("IDS_REWIND");
            }
        }
        
        public static string IDS_FAST_FORWARD {
            get {
                return StringLoader.LoadString("IDS_FAST_FORWARD");
            }
        }
        
        public static string IDS_IMAGEEDIT_FITTOSCREEN {
            get {
                return StringLoader.LoadString("IDS_IMAGEEDIT_FITTOSCREEN");
            }
        }
        
        public static string IDS_IMAGEEDIT_FIT_1_1 {
            get {
                return StringLoader.LoadString("IDS_IMAGEEDIT_FIT_1_1");
            }
        }
        
        public static string IDS_IMAGEEDIT_FULLSCREEN {
            get {
                return StringLoader.LoadString("IDS_IMAGEEDIT_FULLSCREEN");
            }
        }
        
        public static string IDS_DAY {
            get {
                return StringLoader.LoadString("IDS_DAY");
            }
        }
        
        public static string IDS_DAYS {
            get {
                return StringLoader.LoadString("IDS_DAYS");
            }
        }
        
        public static string IDS_PLAY {
            get {
                return StringLoader.LoadString("IDS_PLAY");
            }
        }
        
        public static string IDS_PAUSE {
            get {
                return StringLoader.LoadString("IDS_PAUSE");
            }
        }
        
        public static string IDS_PREVIOUS {
            get {
                return StringLoader.LoadString("IDS_PREVIOUS");
            }
        }
        
        public static string IDS_STOP {
            get {
                return StringLoader.LoadString("IDS_STOP");
            }
        }
        
        public static string IDS_VOLUME {
            get {
                return StringLoader.LoadString("IDS_VOLUME");
            }
        }
        
        public static string IDS_MUTE {
            get {
                return StringLoader.LoadString("IDS_MUTE");
            }
        }
        
        public static string IDS_VIDEO_SUBTITLE {
            get {
                return StringLoader.LoadString("IDS_VIDEO_SUBTITLE");
            }
        }
        
        public static string IDS_BUTTON_MORE {
            get {
                return StringLoader.LoadString("IDS_BUTTON_MORE");
            }
        }
        
        public static string IDS_DISC_INSTANTIATION_ERROR_HEADER {
            get {
                return StringLoader.LoadString("IDS_DISC_INSTANTIATION_ERROR_HEADER");
            }
        }
        
        public static string IDS_DISC_INSTANTIATION_ERROR_CONTENT {
            get {
                return StringLoader.LoadString("IDS_DISC_INSTANTIATION_ERROR_CONTENT");
            }
        }
        
        public static string IDS_VIDEOTUNER_FRAMERATE_OPT_TOOLTIP {
            get {
                return StringLoader.LoadString("IDS_VIDEOTUNER_FRAMERATE_OPT_TOOLTIP");
            }
        }
        
        public static string IDS_FAST_BACKWARD {
            get {
                return StringLoader.LoadString("IDS_FAST_BACKWARD");
            }
        }
        
        public static string IDS_SELECTDRIVE {
            get {
                return StringLoader.LoadString("IDS_SELECTDRIVE");
            }
        }
        
        public static string IDS_INVALIDPATH {
            get {
                return StringLoader.LoadString("IDS_INVALIDPATH");
            }
        }
        
        public static string IDS_NODISC {
            get {
                return StringLoader.LoadString("IDS_NODISC");
            }
        }
        
        public static string IDS_NOSUPPORTED_DISC {
            get {
                return StringLoader.LoadString("IDS_NOSUPPORTED_DISC");
            }
        }
        
        public static string IDS_SEND_FEEDBACK {
            get {
                return StringLoader.LoadString("IDS_SEND_FEEDBACK");
            }
        }
        
        public static string IDS_MENU_SETTINGS {
            get {
                return StringLoader.LoadString("IDS_MENU_SETTINGS");
            }
        }
        
        public static string IDS_WELCOME {
            get {
                return StringLoader.LoadString("IDS_WELCOME");
            }
        }
        
        public static string IDS_WELCOME_MESSAGE1 {
            get {
                return StringLoader.LoadString("IDS_WELCOME_MESSAGE1");
            }
        }
        
        public static string IDS_WELCOME_MESSAGE2 {
            get {
                return StringLoader.LoadString("IDS_WELCOME_MESSAGE2");
            }
        }
        
        public static string IDS_PRICE {
            get {
                return StringLoader.LoadString("IDS_PRICE");
            }
        }
        
        public static string IDS_FREE_TRIAL {
            get {
                return StringLoader.LoadString("IDS_FREE_TRIAL");
            }
        }
        
        public static string IDS_WELCOME_MESSAGE3 {
            get {
                return StringLoader.LoadString("IDS_WELCOME_MESSAGE3");
            }
        }
        
        public static string IDS_UPGRADE_NOW {
            get {
                return StringLoader.LoadString("IDS_UPGRADE_NOW");
            }
        }
        
        public static string IDS_WELCOME_MESSAGE4 {
            get {
                return StringLoader.LoadString("IDS_WELCOME_MESSAGE4");
            }
        }
        
        public static string IDS_EXPIRED_MESSAGE {
            get {
                return StringLoader.LoadString("IDS_EXPIRED_MESSAGE");
            }
        }
        
        public static string IDS_NO_CONNECTION {
            get {
                return StringLoader.LoadString("IDS_NO_CONNECTION");
            }
        }
        
        public static string IDS_NO_CONNECTION_MESSAGE {
            get {
                return StringLoader.LoadString("IDS_NO_CONNECTION_MESSAGE");
            }
        }
        
        public static string IDS_BURN {
            get {
                return StringLoader.LoadString("IDS_BURN");
            }
        }
        
        public static string IDS_CLEAN_DUPLICATE {
            get {
                return StringLoader.LoadString("IDS_CLEAN_DUPLICATE");
            }
        }
        
        public static string IDS_RIP {
            get {
                return StringLoader.LoadString("IDS_RIP");
            }
        }
        
        public static string IDS_EXPLORE_MORE_ELLEMEX_PRODUCT {
            get {
                return StringLoader.LoadString("IDS_EXPLORE_MORE_ELLEMEX_PRODUCT");
            }
        }
        
        public static string IDS_ELLEMEX_BURNING_ROM {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_BURNING_ROM");
            }
        }
        
        public static string IDS_ELLEMEX_BURNING_ROM_365 {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_BURNING_ROM_365");
            }
        }
        
        public static string IDS_ELLEMEX_DUPLICATE_MANAGER {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_DUPLICATE_MANAGER");
            }
        }
        
        public static string IDS_ELLEMEX_RECODE {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_RECODE");
            }
        }
        
        public static string IDS_ELLEMEX_RECODE_365 {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_RECODE_365");
            }
        }
        
        public static string IDS_CPRM_NOT_SUPPORTED {
            get {
                return StringLoader.LoadString("IDS_CPRM_NOT_SUPPORTED");
            }
        }
        
        public static string IDS_PRIVACY_POLICY {
            get {
                return StringLoader.LoadString("IDS_PRIVACY_POLICY");
            }
        }
        
        public static string IDS_READ_PRIVACY_POLICY {
            get {
                return StringLoader.LoadString("IDS_READ_PRIVACY_POLICY");
            }
        }
        
        public static string IDS_CREATE_VIDEO {
            get {
                return StringLoader.LoadString("IDS_CREATE_VIDEO");
            }
        }
        
        public static string IDS_BACKUP_DATA {
            get {
                return StringLoader.LoadString("IDS_BACKUP_DATA");
            }
        }
        
        public static string IDS_RIP_NEW {
            get {
                return StringLoader.LoadString("IDS_RIP_NEW");
            }
        }
        
        public static string IDS_ELLEMEX_VIDEO {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_VIDEO");
            }
        }
        
        public static string IDS_ELLEMEX_BACKITUP {
            get {
                return StringLoader.LoadString("IDS_ELLEMEX_BACKITUP");
            }
        }
        
        public static string IDS_ENJOY {
            get {
                return StringLoader.LoadString("IDS_ENJOY");
            }
        }
        
        public static string IDS_REVIEW_MESSAGE1 {
            get {
                return StringLoader.LoadString("IDS_REVIEW_MESSAGE1");
            }
        }
        
        public static string IDS_REVIEW_MESSAGE2 {
            get {
                return StringLoader.LoadString("IDS_REVIEW_MESSAGE2");
            }
        }
        
        public static string IDS_NOT_REALLY {
            get {
                return StringLoader.LoadString("IDS_NOT_REALLY");
            }
        }
        
        public static string IDS_LOVE_IT {
            get {
                return StringLoader.LoadString("IDS_LOVE_IT");
            }
        }
        
        public static string IDS_FREE_TRIAL_EXPIRED {
            get {
                return StringLoader.LoadString("IDS_FREE_TRIAL_EXPIRED");
            }
        }
        
        public static string IDS_LANGUAGE_SELECTION {
            get {
                return StringLoader.LoadString("IDS_LANGUAGE_SELECTION");
            }
        }
        
        public static string IDS_USE_SYSTEM_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_USE_SYSTEM_LANGUAGE");
            }
        }
        
        public static string IDS_SELECT_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_SELECT_LANGUAGE");
            }
        }
        
        public static string IDS_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_LANGUAGE");
            }
        }
        
        public static string IDS_KNOWHOW {
            get {
                return StringLoader.LoadString("IDS_KNOWHOW");
            }
        }
        
        public static string IDS_HELP {
            get {
                return StringLoader.LoadString("IDS_HELP");
            }
        }
        
        public static string IDS_FREQUENTLY_QUESTIONS {
            get {
                return StringLoader.LoadString("IDS_FREQUENTLY_QUESTIONS");
            }
        }
        
        public static string IDS_PLABACK_MODE {
            get {
                return StringLoader.LoadString("IDS_PLABACK_MODE");
            }
        }
        
        public static string IDS_PLABACK_RESUME {
            get {
                return StringLoader.LoadString("IDS_PLABACK_RESUME");
            }
        }
        
        public static string IDS_PLAY_VIDEO_FROM_WHERE {
            get {
                return StringLoader.LoadString("IDS_PLAY_VIDEO_FROM_WHERE");
            }
        }
        
        public static string IDS_CONTINUE {
            get {
                return StringLoader.LoadString("IDS_CONTINUE");
            }
        }
        
        public static string IDS_PLAY_VIDEO_WHERE_CONFIRM {
            get {
                return StringLoader.LoadString("IDS_PLAY_VIDEO_WHERE_CONFIRM");
            }
        }
        
        public static string IDS_PLABACK_BEGIN {
            get {
                return StringLoader.LoadString("IDS_PLABACK_BEGIN");
            }
        }
        
        public static string IDS_AB_REPEAT_OFF {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_OFF");
            }
        }
        
        public static string IDS_AB_REPEAT_SET {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_SET");
            }
        }
        
        public static string IDS_AB_REPEAT_SETA {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_SETA");
            }
        }
        
        public static string IDS_AB_REPEAT_SETB {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_SETB");
            }
        }
        
        public static string IDS_AB_REPEAT_CLEAR {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_CLEAR");
            }
        }
        
        public static string IDS_AB_REPEAT_AB {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_AB");
            }
        }
        
        public static string IDS_AB_REPEAT_Chapter {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_Chapter");
            }
        }
        
        public static string IDS_AB_REPEAT_TITLE {
            get {
                return StringLoader.LoadString("IDS_AB_REPEAT_TITLE");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_ENABLE_DEFAULT_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_ENABLE_DEFAULT_LANGUAGE");
            }
        }
        
        public static string IDS_OPTIONDLG_VIDEO_PREFERRED_LANGUAGE {
            get {
                return StringLoader.LoadString("IDS_OPTIONDLG_VIDEO_PREFERRED_LANGUAGE");
            }
        }
        
        public static string IDS_DONT_SHOW_IN_THIS_VERSION {
            get {
                return StringLoader.LoadString("IDS_DONT_SHOW_IN_THIS_VERSION");
            }
        }
        
        public static string IDS_STRING_FILE {
            get {
                return StringLoader.LoadString("IDS_STRING_FILE");
            }
        }
        
        public static string IDS_IOERROR_READ_FILEDAMAGED {
            get {
                return StringLoader.LoadString("IDS_IOERROR_READ_FILEDAMAGED");
            }
        }
        
        public static string IDS_OPEN_IN_WINDOWS_EXPLORER {
            get {
                return StringLoader.LoadString("IDS_OPEN_IN_WINDOWS_EXPLORER");
            }
        }
        
        public static string IDS_STRING_OPEN_FILE {
            get {
                return StringLoader.LoadString("IDS_STRING_OPEN_FILE");
            }
        }
        
        public static string IDS_STRING_OPTION_AUTOPLAYFILE {
            get {
                return StringLoader.LoadString("IDS_STRING_OPTION_AUTOPLAYFILE");
            }
        }
        
        public static string IDS_STRING_NOT_SUPPORT {
            get {
                return StringLoader.LoadString("IDS_STRING_NOT_SUPPORT");
            }
        }
        
        public static string IDS_STRING_VIDEO_FILES {
            get {
                return StringLoader.LoadString("IDS_STRING_VIDEO_FILES");
            }
        }
        
        public static string IDS_STRING_HEVC_EXTENSIONS {
            get {
                return StringLoader.LoadString("IDS_STRING_HEVC_EXTENSIONS");
            }
        }
        
        public static string IDS_STRING_VP9_EXTENSIONS {
            get {
                return StringLoader.LoadString("IDS_STRING_VP9_EXTENSIONS");
            }
        }
        
        public static string IDS_STRING_MPEG2_EXTENSIONS {
            get {
                return StringLoader.LoadString("IDS_STRING_MPEG2_EXTENSIONS");
            }
        }
        
        public static string IDS_STRING_AV1_EXTENSIONS {
            get {
                return StringLoader.LoadString("IDS_STRING_AV1_EXTENSIONS");
            }
        }
        
        public static string IDS_SUBTITLE_OFFSET {
            get {
                return StringLoader.LoadString("IDS_SUBTITLE_OFFSET");
            }
        }
        
        public static string IDS_OPEN_SUBTITLE {
            get {
                return StringLoader.LoadString("IDS_OPEN_SUBTITLE");
            }
        }
        
        public static string IDS_STRING_TRIAL_PERIOD {
            get {
                return StringLoader.LoadString("IDS_STRING_TRIAL_PERIOD");
            }
        }
        
        public static string IDS_REPEAT_SINGLE {
            get {
                return StringLoader.LoadString("IDS_REPEAT_SINGLE");
            }
        }
        
        public static string IDS_REPEAT_ALL {
            get {
                return StringLoader.LoadString("IDS_REPEAT_ALL");
            }
        }
        
        public static string IDS_MAIN_VIEW_TITLE_PLAYBACK {
            get {
                return StringLoader.LoadString("IDS_MAIN_VIEW_TITLE_PLAYBACK");
            }
        }
        
        public static string IDS_OFFSET_SUBTITLES_ADJUST {
            get {
                return StringLoader.LoadString("IDS_OFFSET_SUBTITLES_ADJUST");
            }
        }
        
        public static string IDS_OFFSET_SUBTITLES_DESCRIPTION {
            get {
                return StringLoader.LoadString("IDS_OFFSET_SUBTITLES_DESCRIPTION");
            }
        }
        
        public static string IDS_OFFSET_SUBTITLES_MESSAGE {
            get {
                return StringLoader.LoadString("IDS_OFFSET_SUBTITLES_MESSAGE");
            }
        }
        
        public static string IDS_CLOSE {
            get {
                return StringLoader.LoadString("IDS_CLOSE");
            }
        }
        
        public static string IDS_TURN_ON_HDR_TIP {
            get {
                return StringLoader.LoadString("IDS_TURN_ON_HDR_TIP");
            }
        }
        
        public static string IDS_TURN_OFF_HDR_TIP {
            get {
                return StringLoader.LoadString("IDS_TURN_OFF_HDR_TIP");
            }
        }
        
        public static string IDS_TOOLTIP_VIDEO_REPEAT {
            get {
                return StringLoader.LoadString("IDS_TOOLTIP_VIDEO_REPEAT");
            }
        }
        
        public static string IDS_VIDEO_LANGUAGES_HEADER {
            get {
                return StringLoader.LoadString("IDS_VIDEO_LANGUAGES_HEADER");
            }
        }
        
        public static string IDS_SUBTITLE_FILES {
            get {
                return StringLoader.LoadString("IDS_SUBTITLE_FILES");
            }
        }
        
        public static string IDS_TITLETIME_TOOLTIP {
            get {
                return StringLoader.LoadString("IDS_TITLETIME_TOOLTIP");
            }
        }
        
        public static string IDS_SKIP_BACK {
            get {
                return StringLoader.LoadString("IDS_SKIP_BACK");
            }
        }
        
        public static string IDS_SKIP_FORWARD {
            get {
                return StringLoader.LoadString("IDS_SKIP_FORWARD");
            }
        }
        
        public static string IDS_AUTO_PLAY_NEXT_FILE {
            get {
                return StringLoader.LoadString("IDS_AUTO_PLAY_NEXT_FILE");
            }
        }
        
        public static string IDS_CHANGE_SETTING {
            get {
                return StringLoader.LoadString("IDS_CHANGE_SETTING");
            }
        }
        
        public static string IDS_EXPLORE {
            get {
                return StringLoader.LoadString("IDS_EXPLORE");
            }
        }
        
        public static string IDS_DRAG_DROP_VIDEO {
            get {
                return StringLoader.LoadString("IDS_DRAG_DROP_VIDEO");
            }
        }
        
        public static string IDS_INSERT_DVD {
            get {
                return StringLoader.LoadString("IDS_INSERT_DVD");
            }
        }
        
        public static string IDS_REPEAT {
            get {
                return StringLoader.LoadString("IDS_REPEAT");
            }
        }
        
        public static string IDS_UPGRADE {
            get {
                return StringLoader.LoadString("IDS_UPGRADE");
            }
        }
        
        public static string IDS_UPGRADE_MESSAGE1 {
            get {
                return StringLoader.LoadString("IDS_UPGRADE_MESSAGE1");
            }
        }
        
        public static string IDS_YEARLY_PLAN {
            get {
                return StringLoader.LoadString("IDS_YEARLY_PLAN");
            }
        }
        
        public static string IDS_DRAG_DROP_VIDEO_TO_START {
            get {
                return StringLoader.LoadString("IDS_DRAG_DROP_VIDEO_TO_START");
            }
        }
        
        public static string IDS_INSERT_THE_DVD {
            get {
                return StringLoader.LoadString("IDS_INSERT_THE_DVD");
            }
        }
        
        public static string IDS_STRING_DVD {
            get {
                return StringLoader.LoadString("IDS_STRING_DVD");
            }
        }
        
        public static string IDS_STRING_IMAGEFILE {
            get {
                return StringLoader.LoadString("IDS_STRING_IMAGEFILE");
            }
        }
        
        public static string IDS_UPGRADE_MESSAGE2 {
            get {
                return StringLoader.LoadString("IDS_UPGRADE_MESSAGE2");
            }
        }
        
        public static string IDS_UPDATE {
            get {
                return StringLoader.LoadString("IDS_UPDATE");
            }
        }
        
        public static string IDS_SKIP {
            get {
                return StringLoader.LoadString("IDS_SKIP");
            }
        }
        
        public static string IDS_NEW_VERSION {
            get {
                return StringLoader.LoadString("IDS_NEW_VERSION");
            }
        }
        
        public static string IDS_NEW_VERSION_TITLE2 {
            get {
                return StringLoader.LoadString("IDS_NEW_VERSION_TITLE2");
            }
        }
        
        public static string IDS_MARKET {
            get {
                return StringLoader.LoadString("IDS_MARKET");
            }
        }
        
        public static string IDS_NEW_VERSION_TITLE {
            get {
                return StringLoader.LoadString("IDS_NEW_VERSION_TITLE");
            }
        }
        
        public static string IDS_THANKS_FOR_USING_ELLEMEX {
            get {
                return StringLoader.LoadString("IDS_THANKS_FOR_USING_ELLEMEX");
            }
        }
        
        public static string IDS_LAUNCH_START_MESSAGE {
            get {
                return StringLoader.LoadString("IDS_LAUNCH_START_MESSAGE");
            }
        }
        
        public static string IDS_BUTTON_ELLEMEX_START {
            get {
                return StringLoader.LoadString("IDS_BUTTON_ELLEMEX_START");
            }
        }
        
        public static string IDS_STRING_AWAYLS_ON_TOP {
            get {
                return StringLoader.LoadString("IDS_STRING_AWAYLS_ON_TOP");
            }
        }
    }
}
