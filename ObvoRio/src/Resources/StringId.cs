namespace ObvoRio.Resources
{
    static class StringId
    {
        /// <summary>
        /// "IDS_APP_TITLE"
        /// </summary>
        public const string IDS_APP_TITLE = "IDS_APP_TITLE";

        /// <summary>
        /// "IDS_APP_NAME"
        /// </summary>
        public const string IDS_APP_NAME = "IDS_APP_NAME";

        /// <summary>
        /// "IDS_MESSAGE_ALREADY_RUNNING_INSTANCE"
        /// </summary>
        public const string IDS_MESSAGE_ALREADY_RUNNING_INSTANCE = "IDS_MESSAGE_ALREADY_RUNNING_INSTANCE";

        /// <summary>
        /// "IDS_OK"
        /// </summary>
        public const string IDS_OK = "IDS_OK";

        /// <summary>
        /// "IDS_MENU_OPTIONS"
        /// </summary>
        public const string IDS_MENU_OPTIONS = "IDS_MENU_OPTIONS";

        /// <summary>
        /// "IDS_MENU_OPEN"
        /// </summary>
        public const string IDS_MENU_OPEN = "IDS_MENU_OPEN";

        /// <summary>
        /// "IDS_MENU_ABOUT_DVDPLAYER"
        /// </summary>
        public const string IDS_MENU_ABOUT_DVDPLAYER = "IDS_MENU_ABOUT_DVDPLAYER";

        /// <summary>
        /// "IDS_NEXT"
        /// </summary>
        public const string IDS_NEXT = "IDS_NEXT";

        /// <summary>
        /// "IDS_BACK"
        /// </summary>
        public const string IDS_BACK = "IDS_BACK";

        /// <summary>
        /// "IDS_GENERAL"
        /// </summary>
        public const string IDS_GENERAL = "IDS_GENERAL";

        /// <summary>
        /// "IDS_BROWSE_BUTTON"
        /// </summary>
        public const string IDS_BROWSE_BUTTON = "IDS_BROWSE_BUTTON";

        /// <summary>
        /// "IDS_CANCEL"
        /// </summary>
        public const string IDS_CANCEL = "IDS_CANCEL";

        /// <summary>
        /// "IDS_NEVER_SHOW_MESSAGE_AGAIN"
        /// </summary>
        public const string IDS_NEVER_SHOW_MESSAGE_AGAIN = "IDS_NEVER_SHOW_MESSAGE_AGAIN";

        /// <summary>
        /// "IDS_YES"
        /// </summary>
        public const string IDS_YES = "IDS_YES";

        /// <summary>
        /// "IDS_NO"
        /// </summary>
        public const string IDS_NO = "IDS_NO";

        /// <summary>
        /// "IDS_LOADING"
        /// </summary>
        public const string IDS_LOADING = "IDS_LOADING";

        /// <summary>
        /// "IDS_OPTIONDLG_AUDIO_TAB_HEADER"
        /// </summary>
        public const string IDS_OPTIONDLG_AUDIO_TAB_HEADER = "IDS_OPTIONDLG_AUDIO_TAB_HEADER";

        /// <summary>
        /// "IDS_OPTIONDLG_AUDIO_PLAYBACK"
        /// </summary>
        public const string IDS_OPTIONDLG_AUDIO_PLAYBACK = "IDS_OPTIONDLG_AUDIO_PLAYBACK";

        /// <summary>
        /// "IDS_OPTIONDLG_AUDIO_AC3_SETTINGS_HEADER"
        /// </summary>
        public const string IDS_OPTIONDLG_AUDIO_AC3_SETTINGS_HEADER = "IDS_OPTIONDLG_AUDIO_AC3_SETTINGS_HEADER";

        /// <summary>
        /// "IDS_OPTIONDLG_DYNAMIC_RANGE_CONTROL"
        /// </summary>
        public const string IDS_OPTIONDLG_DYNAMIC_RANGE_CONTROL = "IDS_OPTIONDLG_DYNAMIC_RANGE_CONTROL";

        /// <summary>
        /// "IDS_OPTIONDLG_COMPRESSION_LEVEL"
        /// </summary>
        public const string IDS_OPTIONDLG_COMPRESSION_LEVEL = "IDS_OPTIONDLG_COMPRESSION_LEVEL";

        /// <summary>
        /// "IDS_OPTIONDLG_AUDIO_OUTPUT"
        /// </summary>
        public const string IDS_OPTIONDLG_AUDIO_OUTPUT = "IDS_OPTIONDLG_AUDIO_OUTPUT";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_USE_WINDOWS_AUDIO_SETTINGS"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_USE_WINDOWS_AUDIO_SETTINGS = "IDS_AUDIO_OUTPUT_MODE_USE_WINDOWS_AUDIO_SETTINGS";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_STEREO"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_STEREO = "IDS_AUDIO_OUTPUT_MODE_STEREO";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_SURROUND_51"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_SURROUND_51 = "IDS_AUDIO_OUTPUT_MODE_SURROUND_51";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_SURROUND_71"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_SURROUND_71 = "IDS_AUDIO_OUTPUT_MODE_SURROUND_71";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_SPDIF"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_SPDIF = "IDS_AUDIO_OUTPUT_MODE_SPDIF";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_HDMI"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_HDMI = "IDS_AUDIO_OUTPUT_MODE_HDMI";

        /// <summary>
        /// "IDS_AUDIO_OUTPUT_MODE_SPDIF_HDMI"
        /// </summary>
        public const string IDS_AUDIO_OUTPUT_MODE_SPDIF_HDMI = "IDS_AUDIO_OUTPUT_MODE_SPDIF_HDMI";

        /// <summary>
        /// "IDS_OPTIONDLG_DISABLE_AUDIO_POST_PROCESSING"
        /// </summary>
        public const string IDS_OPTIONDLG_DISABLE_AUDIO_POST_PROCESSING = "IDS_OPTIONDLG_DISABLE_AUDIO_POST_PROCESSING";

        /// <summary>
        /// "IDS_OPTIONDLG_RESTART_WARNING"
        /// </summary>
        public const string IDS_OPTIONDLG_RESTART_WARNING = "IDS_OPTIONDLG_RESTART_WARNING";

        /// <summary>
        /// "IDS_OPTIONDLG_RESTART_PLAYBACK"
        /// </summary>
        public const string IDS_OPTIONDLG_RESTART_PLAYBACK = "IDS_OPTIONDLG_RESTART_PLAYBACK";

        /// <summary>
        /// "IDS_OPTIONDLG_MUSIC_RECOGNITION"
        /// </summary>
        public const string IDS_OPTIONDLG_MUSIC_RECOGNITION = "IDS_OPTIONDLG_MUSIC_RECOGNITION";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_TAB_HEADER"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_TAB_HEADER = "IDS_OPTIONDLG_VIDEO_TAB_HEADER";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_PLAYBACK"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_PLAYBACK = "IDS_OPTIONDLG_VIDEO_PLAYBACK";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_AUTOSTART_FULLSCREEN"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_AUTOSTART_FULLSCREEN = "IDS_OPTIONDLG_VIDEO_AUTOSTART_FULLSCREEN";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_AUTOSTART_FIT_TO_SCREEN"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_AUTOSTART_FIT_TO_SCREEN = "IDS_OPTIONDLG_VIDEO_AUTOSTART_FIT_TO_SCREEN";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_ENABLE_GPU_DEINTERLACING"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_ENABLE_GPU_DEINTERLACING = "IDS_OPTIONDLG_VIDEO_ENABLE_GPU_DEINTERLACING";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_ENABLE_DEINTERLACING"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_ENABLE_DEINTERLACING = "IDS_OPTIONDLG_VIDEO_ENABLE_DEINTERLACING";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_ENABLE_HARDWARE_ACCELERATION"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_ENABLE_HARDWARE_ACCELERATION = "IDS_OPTIONDLG_VIDEO_ENABLE_HARDWARE_ACCELERATION";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_ASPECT_RATIO"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_ASPECT_RATIO = "IDS_OPTIONDLG_VIDEO_ASPECT_RATIO";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_LANGUAGE"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_LANGUAGE = "IDS_OPTIONDLG_VIDEO_LANGUAGE";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_SUBTITLE_LANGUAGE"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_SUBTITLE_LANGUAGE = "IDS_OPTIONDLG_VIDEO_SUBTITLE_LANGUAGE";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL = "IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL_TOOLTIP"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL_TOOLTIP = "IDS_OPTIONDLG_VIDEO_DISABLE_WPF_HW_ACCEL_TOOLTIP";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_ENCODING"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_ENCODING = "IDS_OPTIONDLG_VIDEO_ENCODING";

        /// <summary>
        /// "IDS_OPTIONDLG_BLU_RAY"
        /// </summary>
        public const string IDS_OPTIONDLG_BLU_RAY = "IDS_OPTIONDLG_BLU_RAY";

        /// <summary>
        /// "IDS_OPTIONDLG_DISABLE_KEYBOARD"
        /// </summary>
        public const string IDS_OPTIONDLG_DISABLE_KEYBOARD = "IDS_OPTIONDLG_DISABLE_KEYBOARD";

        /// <summary>
        /// "IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS"
        /// </summary>
        public const string IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS = "IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS";

        /// <summary>
        /// "IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS_TOOLTIP"
        /// </summary>
        public const string IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS_TOOLTIP = "IDS_OPTIONDLG_ERASE_TEMPORARY_BD_FOLDERS_TOOLTIP";

        /// <summary>
        /// "IDS_DISC_TITLETIME"
        /// </summary>
        public const string IDS_DISC_TITLETIME = "IDS_DISC_TITLETIME";

        /// <summary>
        /// "IDS_DISC_PAUSE_FORWARD"
        /// </summary>
        public const string IDS_DISC_PAUSE_FORWARD = "IDS_DISC_PAUSE_FORWARD";

        /// <summary>
        /// "IDS_DISC_PAUSE_REWIND"
        /// </summary>
        public const string IDS_DISC_PAUSE_REWIND = "IDS_DISC_PAUSE_REWIND";

        /// <summary>
        /// "IDS_DISC_TOOLTIP_BD_CONTROL"
        /// </summary>
        public const string IDS_DISC_TOOLTIP_BD_CONTROL = "IDS_DISC_TOOLTIP_BD_CONTROL";

        /// <summary>
        /// "IDS_DISC_POPUPMENU"
        /// </summary>
        public const string IDS_DISC_POPUPMENU = "IDS_DISC_POPUPMENU";

        /// <summary>
        /// "IDS_DISC_ROOTMENU"
        /// </summary>
        public const string IDS_DISC_ROOTMENU = "IDS_DISC_ROOTMENU";

        /// <summary>
        /// "IDS_DISC_PLAYERMENU_TOOLTIP"
        /// </summary>
        public const string IDS_DISC_PLAYERMENU_TOOLTIP = "IDS_DISC_PLAYERMENU_TOOLTIP";

        /// <summary>
        /// "IDS_DISCDRIVES"
        /// </summary>
        public const string IDS_DISCDRIVES = "IDS_DISCDRIVES";

        /// <summary>
        /// "IDS_MAIN_VIEW_TITLE_DISCBROWSING"
        /// </summary>
        public const string IDS_MAIN_VIEW_TITLE_DISCBROWSING = "IDS_MAIN_VIEW_TITLE_DISCBROWSING";

        /// <summary>
        /// "IDS_MAIN_VIEW_TITLE_DISCPLAYBACK"
        /// </summary>
        public const string IDS_MAIN_VIEW_TITLE_DISCPLAYBACK = "IDS_MAIN_VIEW_TITLE_DISCPLAYBACK";

        /// <summary>
        /// "IDS_EJECT"
        /// </summary>
        public const string IDS_EJECT = "IDS_EJECT";

        /// <summary>
        /// "IDS_DISC_PLAYDISC"
        /// </summary>
        public const string IDS_DISC_PLAYDISC = "IDS_DISC_PLAYDISC";

        /// <summary>
        /// "IDS_DISC_EJECTDISC"
        /// </summary>
        public const string IDS_DISC_EJECTDISC = "IDS_DISC_EJECTDISC";

        /// <summary>
        /// "IDS_VIDEO_TOOLTIP_FIT_SIZE"
        /// </summary>
        public const string IDS_VIDEO_TOOLTIP_FIT_SIZE = "IDS_VIDEO_TOOLTIP_FIT_SIZE";

        /// <summary>
        /// "IDS_VIDEO_SIZE"
        /// </summary>
        public const string IDS_VIDEO_SIZE = "IDS_VIDEO_SIZE";

        /// <summary>
        /// "IDS_ORIGINALSIZE"
        /// </summary>
        public const string IDS_ORIGINALSIZE = "IDS_ORIGINALSIZE";

        /// <summary>
        /// "IDS_ORIGINALASPECTRATIO"
        /// </summary>
        public const string IDS_ORIGINALASPECTRATIO = "IDS_ORIGINALASPECTRATIO";

        /// <summary>
        /// "IDS_ZOOMTOFIT"
        /// </summary>
        public const string IDS_ZOOMTOFIT = "IDS_ZOOMTOFIT";

        /// <summary>
        /// "IDS_LINEARSTRETCHTOFIT"
        /// </summary>
        public const string IDS_LINEARSTRETCHTOFIT = "IDS_LINEARSTRETCHTOFIT";

        /// <summary>
        /// "IDS_NONLINEARSTRETCHTOFIT"
        /// </summary>
        public const string IDS_NONLINEARSTRETCHTOFIT = "IDS_NONLINEARSTRETCHTOFIT";

        /// <summary>
        /// "IDS_GOTOTITLES"
        /// </summary>
        public const string IDS_GOTOTITLES = "IDS_GOTOTITLES";

        /// <summary>
        /// "IDS_GOTOCHAPTERS"
        /// </summary>
        public const string IDS_GOTOCHAPTERS = "IDS_GOTOCHAPTERS";

        /// <summary>
        /// "IDS_GOTOPLAYLISTS"
        /// </summary>
        public const string IDS_GOTOPLAYLISTS = "IDS_GOTOPLAYLISTS";

        /// <summary>
        /// "IDS_NOSUBTITLE"
        /// </summary>
        public const string IDS_NOSUBTITLE = "IDS_NOSUBTITLE";

        /// <summary>
        /// "IDS_SUBTITLESTYLE"
        /// </summary>
        public const string IDS_SUBTITLESTYLE = "IDS_SUBTITLESTYLE";

        /// <summary>
        /// "IDS_VIDEO_ANGLE"
        /// </summary>
        public const string IDS_VIDEO_ANGLE = "IDS_VIDEO_ANGLE";

        /// <summary>
        /// "IDS_SECONDARY_VIDEO_ON"
        /// </summary>
        public const string IDS_SECONDARY_VIDEO_ON = "IDS_SECONDARY_VIDEO_ON";

        /// <summary>
        /// "IDS_SECONDARY_VIDEO_OFF"
        /// </summary>
        public const string IDS_SECONDARY_VIDEO_OFF = "IDS_SECONDARY_VIDEO_OFF";

        /// <summary>
        /// "IDS_SECONDARY_AUDIO_ON"
        /// </summary>
        public const string IDS_SECONDARY_AUDIO_ON = "IDS_SECONDARY_AUDIO_ON";

        /// <summary>
        /// "IDS_SECONDARY_AUDIO_OFF"
        /// </summary>
        public const string IDS_SECONDARY_AUDIO_OFF = "IDS_SECONDARY_AUDIO_OFF";

        /// <summary>
        /// "IDS_OSD_ON"
        /// </summary>
        public const string IDS_OSD_ON = "IDS_OSD_ON";

        /// <summary>
        /// "IDS_OSD_OFF"
        /// </summary>
        public const string IDS_OSD_OFF = "IDS_OSD_OFF";

        /// <summary>
        /// "IDS_RESUME"
        /// </summary>
        public const string IDS_RESUME = "IDS_RESUME";

        /// <summary>
        /// "IDS_STILLOFF"
        /// </summary>
        public const string IDS_STILLOFF = "IDS_STILLOFF";

        /// <summary>
        /// "IDS_SECONDARY_AUDIO"
        /// </summary>
        public const string IDS_SECONDARY_AUDIO = "IDS_SECONDARY_AUDIO";

        /// <summary>
        /// "IDS_SECONDARY_VIDEO"
        /// </summary>
        public const string IDS_SECONDARY_VIDEO = "IDS_SECONDARY_VIDEO";

        /// <summary>
        /// "IDS_DISABLE"
        /// </summary>
        public const string IDS_DISABLE = "IDS_DISABLE";

        /// <summary>
        /// "IDS_ENABLE"
        /// </summary>
        public const string IDS_ENABLE = "IDS_ENABLE";

        /// <summary>
        /// "IDS_PIP_SUBTITLE"
        /// </summary>
        public const string IDS_PIP_SUBTITLE = "IDS_PIP_SUBTITLE";

        /// <summary>
        /// "IDS_TOOLTIP_VIDEO_ORIGINALSIZE"
        /// </summary>
        public const string IDS_TOOLTIP_VIDEO_ORIGINALSIZE = "IDS_TOOLTIP_VIDEO_ORIGINALSIZE";

        /// <summary>
        /// "IDS_TOOLTIP_VIDEO_FITVIDEO"
        /// </summary>
        public const string IDS_TOOLTIP_VIDEO_FITVIDEO = "IDS_TOOLTIP_VIDEO_FITVIDEO";

        /// <summary>
        /// "IDS_TOOLTIP_VIDEO_ZOOMFIT"
        /// </summary>
        public const string IDS_TOOLTIP_VIDEO_ZOOMFIT = "IDS_TOOLTIP_VIDEO_ZOOMFIT";

        /// <summary>
        /// "IDS_TOOLTIP_VIDEO_STRECHFIT"
        /// </summary>
        public const string IDS_TOOLTIP_VIDEO_STRECHFIT = "IDS_TOOLTIP_VIDEO_STRECHFIT";

        /// <summary>
        /// "IDS_TOOLTIP_VIDEO_NON_STRECHFIT"
        /// </summary>
        public const string IDS_TOOLTIP_VIDEO_NON_STRECHFIT = "IDS_TOOLTIP_VIDEO_NON_STRECHFIT";

        /// <summary>
        /// "IDS_TOOLTIP_AUDIO_CHANGETRACK"
        /// </summary>
        public const string IDS_TOOLTIP_AUDIO_CHANGETRACK = "IDS_TOOLTIP_AUDIO_CHANGETRACK";

        /// <summary>
        /// "IDS_TOOLTIP_SUBTITLE_NAME"
        /// </summary>
        public const string IDS_TOOLTIP_SUBTITLE_NAME = "IDS_TOOLTIP_SUBTITLE_NAME";

        /// <summary>
        /// "IDS_TOOLTIP_NO_SUBTITLE"
        /// </summary>
        public const string IDS_TOOLTIP_NO_SUBTITLE = "IDS_TOOLTIP_NO_SUBTITLE";

        /// <summary>
        /// "IDS_TOOLTIP_CHANGE_ANGLE"
        /// </summary>
        public const string IDS_TOOLTIP_CHANGE_ANGLE = "IDS_TOOLTIP_CHANGE_ANGLE";

        /// <summary>
        /// "IDS_TOOLTIP_SECONDARY_VIDEO_OFF"
        /// </summary>
        public const string IDS_TOOLTIP_SECONDARY_VIDEO_OFF = "IDS_TOOLTIP_SECONDARY_VIDEO_OFF";

        /// <summary>
        /// "IDS_TOOLTIP_SECONDARY_AUDIO_OFF"
        /// </summary>
        public const string IDS_TOOLTIP_SECONDARY_AUDIO_OFF = "IDS_TOOLTIP_SECONDARY_AUDIO_OFF";

        /// <summary>
        /// "IDS_TOOLTIP_OSD_ON"
        /// </summary>
        public const string IDS_TOOLTIP_OSD_ON = "IDS_TOOLTIP_OSD_ON";

        /// <summary>
        /// "IDS_TOOLTIP_OSD_OFF"
        /// </summary>
        public const string IDS_TOOLTIP_OSD_OFF = "IDS_TOOLTIP_OSD_OFF";

        /// <summary>
        /// "IDS_FULLSCREEN"
        /// </summary>
        public const string IDS_FULLSCREEN = "IDS_FULLSCREEN";

        /// <summary>
        /// "IDS_EXIT_FULLSCREEN"
        /// </summary>
        public const string IDS_EXIT_FULLSCREEN = "IDS_EXIT_FULLSCREEN";

        /// <summary>
        /// "IDS_GOTO_TIME"
        /// </summary>
        public const string IDS_GOTO_TIME = "IDS_GOTO_TIME";

        /// <summary>
        /// "IDS_ADVANCE_BD_CONTROLS_ON"
        /// </summary>
        public const string IDS_ADVANCE_BD_CONTROLS_ON = "IDS_ADVANCE_BD_CONTROLS_ON";

        /// <summary>
        /// "IDS_ADVANCE_BD_CONTROLS_OFF"
        /// </summary>
        public const string IDS_ADVANCE_BD_CONTROLS_OFF = "IDS_ADVANCE_BD_CONTROLS_OFF";

        /// <summary>
        /// "IDS_DISC_POPUP_MENU"
        /// </summary>
        public const string IDS_DISC_POPUP_MENU = "IDS_DISC_POPUP_MENU";

        /// <summary>
        /// "IDS_DISC_ROOT_MENU"
        /// </summary>
        public const string IDS_DISC_ROOT_MENU = "IDS_DISC_ROOT_MENU";

        /// <summary>
        /// "IDS_DISC_OPENOPTIONS_TIP"
        /// </summary>
        public const string IDS_DISC_OPENOPTIONS_TIP = "IDS_DISC_OPENOPTIONS_TIP";

        /// <summary>
        /// "IDS_DISC_OPEN_TIME_DIALOG_TIP"
        /// </summary>
        public const string IDS_DISC_OPEN_TIME_DIALOG_TIP = "IDS_DISC_OPEN_TIME_DIALOG_TIP";

        /// <summary>
        /// "IDS_OSD_VIDEO_DESCRIPTION"
        /// </summary>
        public const string IDS_OSD_VIDEO_DESCRIPTION = "IDS_OSD_VIDEO_DESCRIPTION";

        /// <summary>
        /// "IDS_OSD_VIDEO_DESCRIPTION1"
        /// </summary>
        public const string IDS_OSD_VIDEO_DESCRIPTION1 = "IDS_OSD_VIDEO_DESCRIPTION1";

        /// <summary>
        /// "IDS_OSD_AUDIO_DESCRIPTION"
        /// </summary>
        public const string IDS_OSD_AUDIO_DESCRIPTION = "IDS_OSD_AUDIO_DESCRIPTION";

        /// <summary>
        /// "IDS_OSD_AUDIO_DESCRIPTION1"
        /// </summary>
        public const string IDS_OSD_AUDIO_DESCRIPTION1 = "IDS_OSD_AUDIO_DESCRIPTION1";

        /// <summary>
        /// "IDS_DISC_AUDIO"
        /// </summary>
        public const string IDS_DISC_AUDIO = "IDS_DISC_AUDIO";

        /// <summary>
        /// "IDS_CHAPTER"
        /// </summary>
        public const string IDS_CHAPTER = "IDS_CHAPTER";

        /// <summary>
        /// "IDS_USER_OPERATION_UNAVAILABLE"
        /// </summary>
        public const string IDS_USER_OPERATION_UNAVAILABLE = "IDS_USER_OPERATION_UNAVAILABLE";

        /// <summary>
        /// "IDS_AUDIO_LANGUAGE_UNKNOWN"
        /// </summary>
        public const string IDS_AUDIO_LANGUAGE_UNKNOWN = "IDS_AUDIO_LANGUAGE_UNKNOWN";

        /// <summary>
        /// "IDS_AUDIO_LANGUAGE_INDEX"
        /// </summary>
        public const string IDS_AUDIO_LANGUAGE_INDEX = "IDS_AUDIO_LANGUAGE_INDEX";

        /// <summary>
        /// "IDS_SUBTITLE_LANGUAGE_UNKNOWN"
        /// </summary>
        public const string IDS_SUBTITLE_LANGUAGE_UNKNOWN = "IDS_SUBTITLE_LANGUAGE_UNKNOWN";

        /// <summary>
        /// "IDS_SUBTITLE_LANGUAGE_INDEX"
        /// </summary>
        public const string IDS_SUBTITLE_LANGUAGE_INDEX = "IDS_SUBTITLE_LANGUAGE_INDEX";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_AC3"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_AC3 = "IDS_DVD_AUDIOFORMAT_AC3";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_AC3_X_CH"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_AC3_X_CH = "IDS_DVD_AUDIOFORMAT_AC3_X_CH";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_AC3_2_CH"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_AC3_2_CH = "IDS_DVD_AUDIOFORMAT_AC3_2_CH";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_HDAUDIO"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_HDAUDIO = "IDS_DVD_AUDIOFORMAT_HDAUDIO";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_LPCM"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_LPCM = "IDS_DVD_AUDIOFORMAT_LPCM";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_MPEG1"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_MPEG1 = "IDS_DVD_AUDIOFORMAT_MPEG1";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_MPEG1_DRC"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_MPEG1_DRC = "IDS_DVD_AUDIOFORMAT_MPEG1_DRC";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_MPEG2"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_MPEG2 = "IDS_DVD_AUDIOFORMAT_MPEG2";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_MPEG2_DRC"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_MPEG2_DRC = "IDS_DVD_AUDIOFORMAT_MPEG2_DRC";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_UNKNOWN"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_UNKNOWN = "IDS_DVD_AUDIOFORMAT_UNKNOWN";

        /// <summary>
        /// "IDS_DVD_AUDIOFORMAT_SDDS"
        /// </summary>
        public const string IDS_DVD_AUDIOFORMAT_SDDS = "IDS_DVD_AUDIOFORMAT_SDDS";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_CAPTION_NORMAL"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_CAPTION_NORMAL = "IDS_DVD_SUBT_EXT_CAPTION_NORMAL";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_CAPTION_BIG"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_CAPTION_BIG = "IDS_DVD_SUBT_EXT_CAPTION_BIG";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_CAPTION_CHILDREN"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_CAPTION_CHILDREN = "IDS_DVD_SUBT_EXT_CAPTION_CHILDREN";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_CC_NORMAL"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_CC_NORMAL = "IDS_DVD_SUBT_EXT_CC_NORMAL";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_CC_BIG"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_CC_BIG = "IDS_DVD_SUBT_EXT_CC_BIG";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_CC_CHILDREN"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_CC_CHILDREN = "IDS_DVD_SUBT_EXT_CC_CHILDREN";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_FORCED"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_FORCED = "IDS_DVD_SUBT_EXT_FORCED";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_NORMAL"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_NORMAL = "IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_NORMAL";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_BIG"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_BIG = "IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_BIG";

        /// <summary>
        /// "IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_CHILDREN"
        /// </summary>
        public const string IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_CHILDREN = "IDS_DVD_SUBT_EXT_DIRECTORCOMMENTS_CHILDREN";

        /// <summary>
        /// "IDS_DVD_REGION_CODE_ERR_PROMPT"
        /// </summary>
        public const string IDS_DVD_REGION_CODE_ERR_PROMPT = "IDS_DVD_REGION_CODE_ERR_PROMPT";

        /// <summary>
        /// "IDS_DVD_SUPPORT_REGION_CODE"
        /// </summary>
        public const string IDS_DVD_SUPPORT_REGION_CODE = "IDS_DVD_SUPPORT_REGION_CODE";

        /// <summary>
        /// "IDS_DVD_CURRENT_REGION_CODE"
        /// </summary>
        public const string IDS_DVD_CURRENT_REGION_CODE = "IDS_DVD_CURRENT_REGION_CODE";

        /// <summary>
        /// "IDS_DVD_REMAIN_CHANGE_TIMES"
        /// </summary>
        public const string IDS_DVD_REMAIN_CHANGE_TIMES = "IDS_DVD_REMAIN_CHANGE_TIMES";

        /// <summary>
        /// "IDS_BLURAY_REMAIN_CHANGE_TIMES"
        /// </summary>
        public const string IDS_BLURAY_REMAIN_CHANGE_TIMES = "IDS_BLURAY_REMAIN_CHANGE_TIMES";

        /// <summary>
        /// "IDS_DVD_CHANGE_REGION_CODE"
        /// </summary>
        public const string IDS_DVD_CHANGE_REGION_CODE = "IDS_DVD_CHANGE_REGION_CODE";

        /// <summary>
        /// "IDS_DVD_CHANGE_REGION_CODE_BD"
        /// </summary>
        public const string IDS_DVD_CHANGE_REGION_CODE_BD = "IDS_DVD_CHANGE_REGION_CODE_BD";

        /// <summary>
        /// "IDS_DVD_TOOLTIP_PLAYTHISTITLE"
        /// </summary>
        public const string IDS_DVD_TOOLTIP_PLAYTHISTITLE = "IDS_DVD_TOOLTIP_PLAYTHISTITLE";

        /// <summary>
        /// "IDS_DVD_TOOLTIP_PLAYTHISCHAPTER"
        /// </summary>
        public const string IDS_DVD_TOOLTIP_PLAYTHISCHAPTER = "IDS_DVD_TOOLTIP_PLAYTHISCHAPTER";

        /// <summary>
        /// "IDS_REGION_PLAYBACK_CONTROL"
        /// </summary>
        public const string IDS_REGION_PLAYBACK_CONTROL = "IDS_REGION_PLAYBACK_CONTROL";

        /// <summary>
        /// "IDS_REGION_TIME_REMAIN"
        /// </summary>
        public const string IDS_REGION_TIME_REMAIN = "IDS_REGION_TIME_REMAIN";

        /// <summary>
        /// "IDS_REGION_SUPPORT_REGION"
        /// </summary>
        public const string IDS_REGION_SUPPORT_REGION = "IDS_REGION_SUPPORT_REGION";

        /// <summary>
        /// "IDS_REGION_SUPPORT_REGION_BLURAY"
        /// </summary>
        public const string IDS_REGION_SUPPORT_REGION_BLURAY = "IDS_REGION_SUPPORT_REGION_BLURAY";

        /// <summary>
        /// "IDS_REGION_USA"
        /// </summary>
        public const string IDS_REGION_USA = "IDS_REGION_USA";

        /// <summary>
        /// "IDS_REGION_WESTERNEUROPE"
        /// </summary>
        public const string IDS_REGION_WESTERNEUROPE = "IDS_REGION_WESTERNEUROPE";

        /// <summary>
        /// "IDS_REGION_ASIA"
        /// </summary>
        public const string IDS_REGION_ASIA = "IDS_REGION_ASIA";

        /// <summary>
        /// "IDS_REGION_AUSTRALIA"
        /// </summary>
        public const string IDS_REGION_AUSTRALIA = "IDS_REGION_AUSTRALIA";

        /// <summary>
        /// "IDS_REGION_EASTERN_EUROPE"
        /// </summary>
        public const string IDS_REGION_EASTERN_EUROPE = "IDS_REGION_EASTERN_EUROPE";

        /// <summary>
        /// "IDS_REGION_CHINA"
        /// </summary>
        public const string IDS_REGION_CHINA = "IDS_REGION_CHINA";

        /// <summary>
        /// "IDS_BD_REGION_USA_ASIA"
        /// </summary>
        public const string IDS_BD_REGION_USA_ASIA = "IDS_BD_REGION_USA_ASIA";

        /// <summary>
        /// "IDS_BD_REGION_EUROPE_AFRICA"
        /// </summary>
        public const string IDS_BD_REGION_EUROPE_AFRICA = "IDS_BD_REGION_EUROPE_AFRICA";

        /// <summary>
        /// "IDS_BD_REGION_EUROPE_ASIA"
        /// </summary>
        public const string IDS_BD_REGION_EUROPE_ASIA = "IDS_BD_REGION_EUROPE_ASIA";

        /// <summary>
        /// "IDS_VIDEOFORMAT_1080P"
        /// </summary>
        public const string IDS_VIDEOFORMAT_1080P = "IDS_VIDEOFORMAT_1080P";

        /// <summary>
        /// "IDS_VIDEOFORMAT_1080I"
        /// </summary>
        public const string IDS_VIDEOFORMAT_1080I = "IDS_VIDEOFORMAT_1080I";

        /// <summary>
        /// "IDS_VIDEOFORMAT_576P"
        /// </summary>
        public const string IDS_VIDEOFORMAT_576P = "IDS_VIDEOFORMAT_576P";

        /// <summary>
        /// "IDS_VIDEOFORMAT_576I"
        /// </summary>
        public const string IDS_VIDEOFORMAT_576I = "IDS_VIDEOFORMAT_576I";

        /// <summary>
        /// "IDS_VIDEOFORMAT_480P"
        /// </summary>
        public const string IDS_VIDEOFORMAT_480P = "IDS_VIDEOFORMAT_480P";

        /// <summary>
        /// "IDS_VIDEOFORMAT_480I"
        /// </summary>
        public const string IDS_VIDEOFORMAT_480I = "IDS_VIDEOFORMAT_480I";

        /// <summary>
        /// "IDS_VIDEOFORMAT_720P"
        /// </summary>
        public const string IDS_VIDEOFORMAT_720P = "IDS_VIDEOFORMAT_720P";

        /// <summary>
        /// "IDS_REGION_CODE"
        /// </summary>
        public const string IDS_REGION_CODE = "IDS_REGION_CODE";

        /// <summary>
        /// "IDS_REGION_CURRENT_DEVICE_REGION"
        /// </summary>
        public const string IDS_REGION_CURRENT_DEVICE_REGION = "IDS_REGION_CURRENT_DEVICE_REGION";

        /// <summary>
        /// "IDS_DVD_REMAIN_CHANGE_DEVICE_TIMES"
        /// </summary>
        public const string IDS_DVD_REMAIN_CHANGE_DEVICE_TIMES = "IDS_DVD_REMAIN_CHANGE_DEVICE_TIMES";

        /// <summary>
        /// "IDS_REGION_NOT_SELECTED"
        /// </summary>
        public const string IDS_REGION_NOT_SELECTED = "IDS_REGION_NOT_SELECTED";

        /// <summary>
        /// "IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_ON"
        /// </summary>
        public const string IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_ON = "IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_ON";

        /// <summary>
        /// "IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_OFF"
        /// </summary>
        public const string IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_OFF = "IDS_DVD_TOOLTIP_CONTEXTMENU_FULLSCREEN_OFF";

        /// <summary>
        /// "IDS_DVD_READ_ERROR"
        /// </summary>
        public const string IDS_DVD_READ_ERROR = "IDS_DVD_READ_ERROR";

        /// <summary>
        /// "IDS_BD_READ_INVALID"
        /// </summary>
        public const string IDS_BD_READ_INVALID = "IDS_BD_READ_INVALID";

        /// <summary>
        /// "IDS_DVD_RETRY_READ"
        /// </summary>
        public const string IDS_DVD_RETRY_READ = "IDS_DVD_RETRY_READ";

        /// <summary>
        /// "IDS_BD_OUTPUT_VERIFICATION_FAILED"
        /// </summary>
        public const string IDS_BD_OUTPUT_VERIFICATION_FAILED = "IDS_BD_OUTPUT_VERIFICATION_FAILED";

        /// <summary>
        /// "IDS_BD_NO_OUTPUT_VERIFICATION_SYSTEM"
        /// </summary>
        public const string IDS_BD_NO_OUTPUT_VERIFICATION_SYSTEM = "IDS_BD_NO_OUTPUT_VERIFICATION_SYSTEM";

        /// <summary>
        /// "IDS_BD_CANNOT_READ_DISC"
        /// </summary>
        public const string IDS_BD_CANNOT_READ_DISC = "IDS_BD_CANNOT_READ_DISC";

        /// <summary>
        /// "IDS_BD_TRY_AGAIN"
        /// </summary>
        public const string IDS_BD_TRY_AGAIN = "IDS_BD_TRY_AGAIN";

        /// <summary>
        /// "IDS_BD_NO_AUDIO_SYATEM"
        /// </summary>
        public const string IDS_BD_NO_AUDIO_SYATEM = "IDS_BD_NO_AUDIO_SYATEM";

        /// <summary>
        /// "IDS_BD_AACS_MKB_EXPIRED"
        /// </summary>
        public const string IDS_BD_AACS_MKB_EXPIRED = "IDS_BD_AACS_MKB_EXPIRED";

        /// <summary>
        /// "IDS_BD_LIVE_CONTENT_VERIFICATION_FAILED"
        /// </summary>
        public const string IDS_BD_LIVE_CONTENT_VERIFICATION_FAILED = "IDS_BD_LIVE_CONTENT_VERIFICATION_FAILED";

        /// <summary>
        /// "IDS_BD_OTHER_ERROR"
        /// </summary>
        public const string IDS_BD_OTHER_ERROR = "IDS_BD_OTHER_ERROR";

        /// <summary>
        /// "IDS_TOOLTIP_VOLUME"
        /// </summary>
        public const string IDS_TOOLTIP_VOLUME = "IDS_TOOLTIP_VOLUME";

        /// <summary>
        /// "IDS_TOOLTIP_VOLUME_MUTE"
        /// </summary>
        public const string IDS_TOOLTIP_VOLUME_MUTE = "IDS_TOOLTIP_VOLUME_MUTE";

        /// <summary>
        /// "IDS_DISC_TOOLTIP_BACK"
        /// </summary>
        public const string IDS_DISC_TOOLTIP_BACK = "IDS_DISC_TOOLTIP_BACK";

        /// <summary>
        /// "IDS_DISC_TOOLTIP_SWITCHTO_FULLSCREEN"
        /// </summary>
        public const string IDS_DISC_TOOLTIP_SWITCHTO_FULLSCREEN = "IDS_DISC_TOOLTIP_SWITCHTO_FULLSCREEN";

        /// <summary>
        /// "IDS_BD_PLAYER"
        /// </summary>
        public const string IDS_BD_PLAYER = "IDS_BD_PLAYER";

        /// <summary>
        /// "IDS_DEVICE"
        /// </summary>
        public const string IDS_DEVICE = "IDS_DEVICE";

        /// <summary>
        /// "IDS_WARN_HARDWARE_ACCEL_MAIN"
        /// </summary>
        public const string IDS_WARN_HARDWARE_ACCEL_MAIN = "IDS_WARN_HARDWARE_ACCEL_MAIN";

        /// <summary>
        /// "IDS_WARN_HARDWARE_ACCEL_FOOTER"
        /// </summary>
        public const string IDS_WARN_HARDWARE_ACCEL_FOOTER = "IDS_WARN_HARDWARE_ACCEL_FOOTER";

        /// <summary>
        /// "IDS_VIDEOTUNER_VIDEO_TUNING"
        /// </summary>
        public const string IDS_VIDEOTUNER_VIDEO_TUNING = "IDS_VIDEOTUNER_VIDEO_TUNING";

        /// <summary>
        /// "IDS_VIDEOTUNER_VIDEO_TUNINER"
        /// </summary>
        public const string IDS_VIDEOTUNER_VIDEO_TUNINER = "IDS_VIDEOTUNER_VIDEO_TUNINER";

        /// <summary>
        /// "IDS_VIDEOTUNER_HD_UPSCALING"
        /// </summary>
        public const string IDS_VIDEOTUNER_HD_UPSCALING = "IDS_VIDEOTUNER_HD_UPSCALING";

        /// <summary>
        /// "IDS_VIDEOTUNER_FRAMERATE_OPT"
        /// </summary>
        public const string IDS_VIDEOTUNER_FRAMERATE_OPT = "IDS_VIDEOTUNER_FRAMERATE_OPT";

        /// <summary>
        /// "IDS_VIDEOTUNER_AUTO_COLOR"
        /// </summary>
        public const string IDS_VIDEOTUNER_AUTO_COLOR = "IDS_VIDEOTUNER_AUTO_COLOR";

        /// <summary>
        /// "IDS_VIDEOTUNER_BUTTON_TOOLTIP"
        /// </summary>
        public const string IDS_VIDEOTUNER_BUTTON_TOOLTIP = "IDS_VIDEOTUNER_BUTTON_TOOLTIP";

        /// <summary>
        /// "IDS_AUDIO_DYNAMIC_RANGE_CONTROL_AUTO"
        /// </summary>
        public const string IDS_AUDIO_DYNAMIC_RANGE_CONTROL_AUTO = "IDS_AUDIO_DYNAMIC_RANGE_CONTROL_AUTO";

        /// <summary>
        /// "IDS_AUDIO_DYNAMIC_RANGE_CONTROL_ON"
        /// </summary>
        public const string IDS_AUDIO_DYNAMIC_RANGE_CONTROL_ON = "IDS_AUDIO_DYNAMIC_RANGE_CONTROL_ON";

        /// <summary>
        /// "IDS_AUDIO_DYNAMIC_RANGE_CONTROL_OFF"
        /// </summary>
        public const string IDS_AUDIO_DYNAMIC_RANGE_CONTROL_OFF = "IDS_AUDIO_DYNAMIC_RANGE_CONTROL_OFF";

        /// <summary>
        /// "IDS_VIDEO_ASPECT_RATIO_HEADER"
        /// </summary>
        public const string IDS_VIDEO_ASPECT_RATIO_HEADER = "IDS_VIDEO_ASPECT_RATIO_HEADER";

        /// <summary>
        /// "IDS_VIDEO_ASPECT_RATIO_ORIGINAL"
        /// </summary>
        public const string IDS_VIDEO_ASPECT_RATIO_ORIGINAL = "IDS_VIDEO_ASPECT_RATIO_ORIGINAL";

        /// <summary>
        /// "IDS_VIDEO_ASPECT_RATIO_STRETCH"
        /// </summary>
        public const string IDS_VIDEO_ASPECT_RATIO_STRETCH = "IDS_VIDEO_ASPECT_RATIO_STRETCH";

        /// <summary>
        /// "IDS_VIDEO_ASPECT_RATIO_ZOOM_PROPORTIONAL"
        /// </summary>
        public const string IDS_VIDEO_ASPECT_RATIO_ZOOM_PROPORTIONAL = "IDS_VIDEO_ASPECT_RATIO_ZOOM_PROPORTIONAL";

        /// <summary>
        /// "IDS_VIDEO_ASPECT_RATIO_NON_LINEAR_STRETCHING"
        /// </summary>
        public const string IDS_VIDEO_ASPECT_RATIO_NON_LINEAR_STRETCHING = "IDS_VIDEO_ASPECT_RATIO_NON_LINEAR_STRETCHING";

        /// <summary>
        /// "IDS_UNKNOWN"
        /// </summary>
        public const string IDS_UNKNOWN = "IDS_UNKNOWN";

        /// <summary>
        /// "IDS_TITLE"
        /// </summary>
        public const string IDS_TITLE = "IDS_TITLE";

        /// <summary>
        /// "IDS_MEDIATYPE_AUDIO"
        /// </summary>
        public const string IDS_MEDIATYPE_AUDIO = "IDS_MEDIATYPE_AUDIO";

        /// <summary>
        /// "IDS_MEDIATYPE_VIDEO"
        /// </summary>
        public const string IDS_MEDIATYPE_VIDEO = "IDS_MEDIATYPE_VIDEO";

        /// <summary>
        /// "IDS_REWIND"
        /// </summary>
        public const string IDS_REWIND = "IDS_REWIND";

        /// <summary>
        /// "IDS_FAST_FORWARD"
        /// </summary>
        public const string IDS_FAST_FORWARD = "IDS_FAST_FORWARD";

        /// <summary>
        /// "IDS_IMAGEEDIT_FITTOSCREEN"
        /// </summary>
        public const string IDS_IMAGEEDIT_FITTOSCREEN = "IDS_IMAGEEDIT_FITTOSCREEN";

        /// <summary>
        /// "IDS_IMAGEEDIT_FIT_1_1"
        /// </summary>
        public const string IDS_IMAGEEDIT_FIT_1_1 = "IDS_IMAGEEDIT_FIT_1_1";

        /// <summary>
        /// "IDS_IMAGEEDIT_FULLSCREEN"
        /// </summary>
        public const string IDS_IMAGEEDIT_FULLSCREEN = "IDS_IMAGEEDIT_FULLSCREEN";

        /// <summary>
        /// "IDS_DAY"
        /// </summary>
        public const string IDS_DAY = "IDS_DAY";

        /// <summary>
        /// "IDS_DAYS"
        /// </summary>
        public const string IDS_DAYS = "IDS_DAYS";

        /// <summary>
        /// "IDS_PLAY"
        /// </summary>
        public const string IDS_PLAY = "IDS_PLAY";

        /// <summary>
        /// "IDS_PAUSE"
        /// </summary>
        public const string IDS_PAUSE = "IDS_PAUSE";

        /// <summary>
        /// "IDS_PREVIOUS"
        /// </summary>
        public const string IDS_PREVIOUS = "IDS_PREVIOUS";

        /// <summary>
        /// "IDS_STOP"
        /// </summary>
        public const string IDS_STOP = "IDS_STOP";

        /// <summary>
        /// "IDS_VOLUME"
        /// </summary>
        public const string IDS_VOLUME = "IDS_VOLUME";

        /// <summary>
        /// "IDS_MUTE"
        /// </summary>
        public const string IDS_MUTE = "IDS_MUTE";

        /// <summary>
        /// "IDS_VIDEO_SUBTITLE"
        /// </summary>
        public const string IDS_VIDEO_SUBTITLE = "IDS_VIDEO_SUBTITLE";

        /// <summary>
        /// "IDS_BUTTON_MORE"
        /// </summary>
        public const string IDS_BUTTON_MORE = "IDS_BUTTON_MORE";

        /// <summary>
        /// "IDS_DISC_INSTANTIATION_ERROR_HEADER"
        /// </summary>
        public const string IDS_DISC_INSTANTIATION_ERROR_HEADER = "IDS_DISC_INSTANTIATION_ERROR_HEADER";

        /// <summary>
        /// "IDS_DISC_INSTANTIATION_ERROR_CONTENT"
        /// </summary>
        public const string IDS_DISC_INSTANTIATION_ERROR_CONTENT = "IDS_DISC_INSTANTIATION_ERROR_CONTENT";

        /// <summary>
        /// "IDS_VIDEOTUNER_FRAMERATE_OPT_TOOLTIP"
        /// </summary>
        public const string IDS_VIDEOTUNER_FRAMERATE_OPT_TOOLTIP = "IDS_VIDEOTUNER_FRAMERATE_OPT_TOOLTIP";

        /// <summary>
        /// "IDS_FAST_BACKWARD"
        /// </summary>
        public const string IDS_FAST_BACKWARD = "IDS_FAST_BACKWARD";

        /// <summary>
        /// "IDS_SELECTDRIVE"
        /// </summary>
        public const string IDS_SELECTDRIVE = "IDS_SELECTDRIVE";

        /// <summary>
        /// "IDS_INVALIDPATH"
        /// </summary>
        public const string IDS_INVALIDPATH = "IDS_INVALIDPATH";

        /// <summary>
        /// "IDS_NODISC"
        /// </summary>
        public const string IDS_NODISC = "IDS_NODISC";

        /// <summary>
        /// "IDS_NOSUPPORTED_DISC"
        /// </summary>
        public const string IDS_NOSUPPORTED_DISC = "IDS_NOSUPPORTED_DISC";

        /// <summary>
        /// "IDS_SEND_FEEDBACK"
        /// </summary>
        public const string IDS_SEND_FEEDBACK = "IDS_SEND_FEEDBACK";

        /// <summary>
        /// "IDS_MENU_SETTINGS"
        /// </summary>
        public const string IDS_MENU_SETTINGS = "IDS_MENU_SETTINGS";

        /// <summary>
        /// "IDS_WELCOME"
        /// </summary>
        public const string IDS_WELCOME = "IDS_WELCOME";

        /// <summary>
        /// "IDS_WELCOME_MESSAGE1"
        /// </summary>
        public const string IDS_WELCOME_MESSAGE1 = "IDS_WELCOME_MESSAGE1";

        /// <summary>
        /// "IDS_WELCOME_MESSAGE2"
        /// </summary>
        public const string IDS_WELCOME_MESSAGE2 = "IDS_WELCOME_MESSAGE2";

        /// <summary>
        /// "IDS_PRICE"
        /// </summary>
        public const string IDS_PRICE = "IDS_PRICE";

        /// <summary>
        /// "IDS_FREE_TRIAL"
        /// </summary>
        public const string IDS_FREE_TRIAL = "IDS_FREE_TRIAL";

        /// <summary>
        /// "IDS_WELCOME_MESSAGE3"
        /// </summary>
        public const string IDS_WELCOME_MESSAGE3 = "IDS_WELCOME_MESSAGE3";

        /// <summary>
        /// "IDS_UPGRADE_NOW"
        /// </summary>
        public const string IDS_UPGRADE_NOW = "IDS_UPGRADE_NOW";

        /// <summary>
        /// "IDS_WELCOME_MESSAGE4"
        /// </summary>
        public const string IDS_WELCOME_MESSAGE4 = "IDS_WELCOME_MESSAGE4";

        /// <summary>
        /// "IDS_EXPIRED_MESSAGE"
        /// </summary>
        public const string IDS_EXPIRED_MESSAGE = "IDS_EXPIRED_MESSAGE";

        /// <summary>
        /// "IDS_NO_CONNECTION"
        /// </summary>
        public const string IDS_NO_CONNECTION = "IDS_NO_CONNECTION";

        /// <summary>
        /// "IDS_NO_CONNECTION_MESSAGE"
        /// </summary>
        public const string IDS_NO_CONNECTION_MESSAGE = "IDS_NO_CONNECTION_MESSAGE";

        /// <summary>
        /// "IDS_BURN"
        /// </summary>
        public const string IDS_BURN = "IDS_BURN";

        /// <summary>
        /// "IDS_CLEAN_DUPLICATE"
        /// </summary>
        public const string IDS_CLEAN_DUPLICATE = "IDS_CLEAN_DUPLICATE";

        /// <summary>
        /// "IDS_RIP"
        /// </summary>
        public const string IDS_RIP = "IDS_RIP";

        /// <summary>
        /// "IDS_EXPLORE_MORE_ELLEMEX_PRODUCT"
        /// </summary>
        public const string IDS_EXPLORE_MORE_ELLEMEX_PRODUCT = "IDS_EXPLORE_MORE_ELLEMEX_PRODUCT";

        /// <summary>
        /// "IDS_ELLEMEX_BURNING_ROM"
        /// </summary>
        public const string IDS_ELLEMEX_BURNING_ROM = "IDS_ELLEMEX_BURNING_ROM";

        /// <summary>
        /// "IDS_ELLEMEX_BURNING_ROM_365"
        /// </summary>
        public const string IDS_ELLEMEX_BURNING_ROM_365 = "IDS_ELLEMEX_BURNING_ROM_365";

        /// <summary>
        /// "IDS_ELLEMEX_DUPLICATE_MANAGER"
        /// </summary>
        public const string IDS_ELLEMEX_DUPLICATE_MANAGER = "IDS_ELLEMEX_DUPLICATE_MANAGER";

        /// <summary>
        /// "IDS_ELLEMEX_RECODE"
        /// </summary>
        public const string IDS_ELLEMEX_RECODE = "IDS_ELLEMEX_RECODE";

        /// <summary>
        /// "IDS_ELLEMEX_RECODE_365"
        /// </summary>
        public const string IDS_ELLEMEX_RECODE_365 = "IDS_ELLEMEX_RECODE_365";

        /// <summary>
        /// "IDS_CPRM_NOT_SUPPORTED"
        /// </summary>
        public const string IDS_CPRM_NOT_SUPPORTED = "IDS_CPRM_NOT_SUPPORTED";

        /// <summary>
        /// "IDS_PRIVACY_POLICY"
        /// </summary>
        public const string IDS_PRIVACY_POLICY = "IDS_PRIVACY_POLICY";

        /// <summary>
        /// "IDS_READ_PRIVACY_POLICY"
        /// </summary>
        public const string IDS_READ_PRIVACY_POLICY = "IDS_READ_PRIVACY_POLICY";

        /// <summary>
        /// "IDS_CREATE_VIDEO"
        /// </summary>
        public const string IDS_CREATE_VIDEO = "IDS_CREATE_VIDEO";

        /// <summary>
        /// "IDS_BACKUP_DATA"
        /// </summary>
        public const string IDS_BACKUP_DATA = "IDS_BACKUP_DATA";

        /// <summary>
        /// "IDS_RIP_NEW"
        /// </summary>
        public const string IDS_RIP_NEW = "IDS_RIP_NEW";

        /// <summary>
        /// "IDS_ELLEMEX_VIDEO"
        /// </summary>
        public const string IDS_ELLEMEX_VIDEO = "IDS_ELLEMEX_VIDEO";

        /// <summary>
        /// "IDS_ELLEMEX_BACKITUP"
        /// </summary>
        public const string IDS_ELLEMEX_BACKITUP = "IDS_ELLEMEX_BACKITUP";

        /// <summary>
        /// "IDS_ENJOY"
        /// </summary>
        public const string IDS_ENJOY = "IDS_ENJOY";

        /// <summary>
        /// "IDS_REVIEW_MESSAGE1"
        /// </summary>
        public const string IDS_REVIEW_MESSAGE1 = "IDS_REVIEW_MESSAGE1";

        /// <summary>
        /// "IDS_REVIEW_MESSAGE2"
        /// </summary>
        public const string IDS_REVIEW_MESSAGE2 = "IDS_REVIEW_MESSAGE2";

        /// <summary>
        /// "IDS_NOT_REALLY"
        /// </summary>
        public const string IDS_NOT_REALLY = "IDS_NOT_REALLY";

        /// <summary>
        /// "IDS_LOVE_IT"
        /// </summary>
        public const string IDS_LOVE_IT = "IDS_LOVE_IT";

        /// <summary>
        /// "IDS_FREE_TRIAL_EXPIRED"
        /// </summary>
        public const string IDS_FREE_TRIAL_EXPIRED = "IDS_FREE_TRIAL_EXPIRED";

        /// <summary>
        /// "IDS_LANGUAGE_SELECTION"
        /// </summary>
        public const string IDS_LANGUAGE_SELECTION = "IDS_LANGUAGE_SELECTION";

        /// <summary>
        /// "IDS_USE_SYSTEM_LANGUAGE"
        /// </summary>
        public const string IDS_USE_SYSTEM_LANGUAGE = "IDS_USE_SYSTEM_LANGUAGE";

        /// <summary>
        /// "IDS_SELECT_LANGUAGE"
        /// </summary>
        public const string IDS_SELECT_LANGUAGE = "IDS_SELECT_LANGUAGE";

        /// <summary>
        /// "IDS_LANGUAGE"
        /// </summary>
        public const string IDS_LANGUAGE = "IDS_LANGUAGE";

        /// <summary>
        /// "IDS_KNOWHOW"
        /// </summary>
        public const string IDS_KNOWHOW = "IDS_KNOWHOW";

        /// <summary>
        /// "IDS_HELP"
        /// </summary>
        public const string IDS_HELP = "IDS_HELP";

        /// <summary>
        /// "IDS_FREQUENTLY_QUESTIONS"
        /// </summary>
        public const string IDS_FREQUENTLY_QUESTIONS = "IDS_FREQUENTLY_QUESTIONS";

        /// <summary>
        /// "IDS_PLABACK_MODE"
        /// </summary>
        public const string IDS_PLABACK_MODE = "IDS_PLABACK_MODE";

        /// <summary>
        /// "IDS_PLABACK_RESUME"
        /// </summary>
        public const string IDS_PLABACK_RESUME = "IDS_PLABACK_RESUME";

        /// <summary>
        /// "IDS_PLAY_VIDEO_FROM_WHERE"
        /// </summary>
        public const string IDS_PLAY_VIDEO_FROM_WHERE = "IDS_PLAY_VIDEO_FROM_WHERE";

        /// <summary>
        /// "IDS_CONTINUE"
        /// </summary>
        public const string IDS_CONTINUE = "IDS_CONTINUE";

        /// <summary>
        /// "IDS_PLAY_VIDEO_WHERE_CONFIRM"
        /// </summary>
        public const string IDS_PLAY_VIDEO_WHERE_CONFIRM = "IDS_PLAY_VIDEO_WHERE_CONFIRM";

        /// <summary>
        /// "IDS_PLABACK_BEGIN"
        /// </summary>
        public const string IDS_PLABACK_BEGIN = "IDS_PLABACK_BEGIN";

        /// <summary>
        /// "IDS_AB_REPEAT_OFF"
        /// </summary>
        public const string IDS_AB_REPEAT_OFF = "IDS_AB_REPEAT_OFF";

        /// <summary>
        /// "IDS_AB_REPEAT_SET"
        /// </summary>
        public const string IDS_AB_REPEAT_SET = "IDS_AB_REPEAT_SET";

        /// <summary>
        /// "IDS_AB_REPEAT_SETA"
        /// </summary>
        public const string IDS_AB_REPEAT_SETA = "IDS_AB_REPEAT_SETA";

        /// <summary>
        /// "IDS_AB_REPEAT_SETB"
        /// </summary>
        public const string IDS_AB_REPEAT_SETB = "IDS_AB_REPEAT_SETB";

        /// <summary>
        /// "IDS_AB_REPEAT_CLEAR"
        /// </summary>
        public const string IDS_AB_REPEAT_CLEAR = "IDS_AB_REPEAT_CLEAR";

        /// <summary>
        /// "IDS_AB_REPEAT_AB"
        /// </summary>
        public const string IDS_AB_REPEAT_AB = "IDS_AB_REPEAT_AB";

        /// <summary>
        /// "IDS_AB_REPEAT_Chapter"
        /// </summary>
        public const string IDS_AB_REPEAT_Chapter = "IDS_AB_REPEAT_Chapter";

        /// <summary>
        /// "IDS_AB_REPEAT_TITLE"
        /// </summary>
        public const string IDS_AB_REPEAT_TITLE = "IDS_AB_REPEAT_TITLE";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_ENABLE_DEFAULT_LANGUAGE"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_ENABLE_DEFAULT_LANGUAGE = "IDS_OPTIONDLG_VIDEO_ENABLE_DEFAULT_LANGUAGE";

        /// <summary>
        /// "IDS_OPTIONDLG_VIDEO_PREFERRED_LANGUAGE"
        /// </summary>
        public const string IDS_OPTIONDLG_VIDEO_PREFERRED_LANGUAGE = "IDS_OPTIONDLG_VIDEO_PREFERRED_LANGUAGE";

        /// <summary>
        /// "IDS_DONT_SHOW_IN_THIS_VERSION"
        /// </summary>
        public const string IDS_DONT_SHOW_IN_THIS_VERSION = "IDS_DONT_SHOW_IN_THIS_VERSION";

        /// <summary>
        /// "IDS_STRING_FILE"
        /// </summary>
        public const string IDS_STRING_FILE = "IDS_STRING_FILE";

        /// <summary>
        /// "IDS_IOERROR_READ_FILEDAMAGED"
        /// </summary>
        public const string IDS_IOERROR_READ_FILEDAMAGED = "IDS_IOERROR_READ_FILEDAMAGED";

        /// <summary>
        /// "IDS_OPEN_IN_WINDOWS_EXPLORER"
        /// </summary>
        public const string IDS_OPEN_IN_WINDOWS_EXPLORER = "IDS_OPEN_IN_WINDOWS_EXPLORER";

        /// <summary>
        /// "IDS_STRING_OPEN_FILE"
        /// </summary>
        public const string IDS_STRING_OPEN_FILE = "IDS_STRING_OPEN_FILE";

        /// <summary>
        /// "IDS_STRING_OPTION_AUTOPLAYFILE"
        /// </summary>
        public const string IDS_STRING_OPTION_AUTOPLAYFILE = "IDS_STRING_OPTION_AUTOPLAYFILE";

        /// <summary>
        /// "IDS_STRING_NOT_SUPPORT"
        /// </summary>
        public const string IDS_STRING_NOT_SUPPORT = "IDS_STRING_NOT_SUPPORT";

        /// <summary>
        /// "IDS_STRING_VIDEO_FILES"
        /// </summary>
        public const string IDS_STRING_VIDEO_FILES = "IDS_STRING_VIDEO_FILES";

        /// <summary>
        /// "IDS_STRING_HEVC_EXTENSIONS"
        /// </summary>
        public const string IDS_STRING_HEVC_EXTENSIONS = "IDS_STRING_HEVC_EXTENSIONS";

        /// <summary>
        /// "IDS_STRING_VP9_EXTENSIONS"
        /// </summary>
        public const string IDS_STRING_VP9_EXTENSIONS = "IDS_STRING_VP9_EXTENSIONS";

        /// <summary>
        /// "IDS_STRING_MPEG2_EXTENSIONS"
        /// </summary>
        public const string IDS_STRING_MPEG2_EXTENSIONS = "IDS_STRING_MPEG2_EXTENSIONS";

        /// <summary>
        /// "IDS_STRING_AV1_EXTENSIONS"
        /// </summary>
        public const string IDS_STRING_AV1_EXTENSIONS = "IDS_STRING_AV1_EXTENSIONS";

        /// <summary>
        /// "IDS_SUBTITLE_OFFSET"
        /// </summary>
        public const string IDS_SUBTITLE_OFFSET = "IDS_SUBTITLE_OFFSET";

        /// <summary>
        /// "IDS_OPEN_SUBTITLE"
        /// </summary>
        public const string IDS_OPEN_SUBTITLE = "IDS_OPEN_SUBTITLE";

        /// <summary>
        /// "IDS_STRING_TRIAL_PERIOD"
        /// </summary>
        public const string IDS_STRING_TRIAL_PERIOD = "IDS_STRING_TRIAL_PERIOD";

        /// <summary>
        /// "IDS_REPEAT_SINGLE"
        /// </summary>
        public const string IDS_REPEAT_SINGLE = "IDS_REPEAT_SINGLE";

        /// <summary>
        /// "IDS_REPEAT_ALL"
        /// </summary>
        public const string IDS_REPEAT_ALL = "IDS_REPEAT_ALL";

        /// <summary>
        /// "IDS_MAIN_VIEW_TITLE_PLAYBACK"
        /// </summary>
        public const string IDS_MAIN_VIEW_TITLE_PLAYBACK = "IDS_MAIN_VIEW_TITLE_PLAYBACK";

        /// <summary>
        /// "IDS_OFFSET_SUBTITLES_ADJUST"
        /// </summary>
        public const string IDS_OFFSET_SUBTITLES_ADJUST = "IDS_OFFSET_SUBTITLES_ADJUST";

        /// <summary>
        /// "IDS_OFFSET_SUBTITLES_DESCRIPTION"
        /// </summary>
        public const string IDS_OFFSET_SUBTITLES_DESCRIPTION = "IDS_OFFSET_SUBTITLES_DESCRIPTION";

        /// <summary>
        /// "IDS_OFFSET_SUBTITLES_MESSAGE"
        /// </summary>
        public const string IDS_OFFSET_SUBTITLES_MESSAGE = "IDS_OFFSET_SUBTITLES_MESSAGE";

        /// <summary>
        /// "IDS_CLOSE"
        /// </summary>
        public const string IDS_CLOSE = "IDS_CLOSE";

        /// <summary>
        /// "IDS_TURN_ON_HDR_TIP"
        /// </summary>
        public const string IDS_TURN_ON_HDR_TIP = "IDS_TURN_ON_HDR_TIP";

        /// <summary>
        /// "IDS_TURN_OFF_HDR_TIP"
        /// </summary>
        public const string IDS_TURN_OFF_HDR_TIP = "IDS_TURN_OFF_HDR_TIP";

        /// <summary>
        /// "IDS_TOOLTIP_VIDEO_REPEAT"
        /// </summary>
        public const string IDS_TOOLTIP_VIDEO_REPEAT = "IDS_TOOLTIP_VIDEO_REPEAT";

        /// <summary>
        /// "IDS_VIDEO_LANGUAGES_HEADER"
        /// </summary>
        public const string IDS_VIDEO_LANGUAGES_HEADER = "IDS_VIDEO_LANGUAGES_HEADER";

        /// <summary>
        /// "IDS_SUBTITLE_FILES"
        /// </summary>
        public const string IDS_SUBTITLE_FILES = "IDS_SUBTITLE_FILES";

        /// <summary>
        /// "IDS_TITLETIME_TOOLTIP"
        /// </summary>
        public const string IDS_TITLETIME_TOOLTIP = "IDS_TITLETIME_TOOLTIP";

        /// <summary>
        /// "IDS_SKIP_BACK"
        /// </summary>
        public const string IDS_SKIP_BACK = "IDS_SKIP_BACK";

        /// <summary>
        /// "IDS_SKIP_FORWARD"
        /// </summary>
        public const string IDS_SKIP_FORWARD = "IDS_SKIP_FORWARD";

        /// <summary>
        /// "IDS_AUTO_PLAY_NEXT_FILE"
        /// </summary>
        public const string IDS_AUTO_PLAY_NEXT_FILE = "IDS_AUTO_PLAY_NEXT_FILE";

        /// <summary>
        /// "IDS_CHANGE_SETTING"
        /// </summary>
        public const string IDS_CHANGE_SETTING = "IDS_CHANGE_SETTING";

        /// <summary>
        /// "IDS_EXPLORE"
        /// </summary>
        public const string IDS_EXPLORE = "IDS_EXPLORE";

        /// <summary>
        /// "IDS_DRAG_DROP_VIDEO"
        /// </summary>
        public const string IDS_DRAG_DROP_VIDEO = "IDS_DRAG_DROP_VIDEO";

        /// <summary>
        /// "IDS_INSERT_DVD"
        /// </summary>
        public const string IDS_INSERT_DVD = "IDS_INSERT_DVD";

        /// <summary>
        /// "IDS_REPEAT"
        /// </summary>
        public const string IDS_REPEAT = "IDS_REPEAT";

        /// <summary>
        /// "IDS_UPGRADE"
        /// </summary>
        public const string IDS_UPGRADE = "IDS_UPGRADE";

        /// <summary>
        /// "IDS_UPGRADE_MESSAGE1"
        /// </summary>
        public const string IDS_UPGRADE_MESSAGE1 = "IDS_UPGRADE_MESSAGE1";

        /// <summary>
        /// "IDS_YEARLY_PLAN"
        /// </summary>
        public const string IDS_YEARLY_PLAN = "IDS_YEARLY_PLAN";

        /// <summary>
        /// "IDS_DRAG_DROP_VIDEO_TO_START"
        /// </summary>
        public const string IDS_DRAG_DROP_VIDEO_TO_START = "IDS_DRAG_DROP_VIDEO_TO_START";

        /// <summary>
        /// "IDS_INSERT_THE_DVD"
        /// </summary>
        public const string IDS_INSERT_THE_DVD = "IDS_INSERT_THE_DVD";

        /// <summary>
        /// "IDS_STRING_DVD"
        /// </summary>
        public const string IDS_STRING_DVD = "IDS_STRING_DVD";

        /// <summary>
        /// "IDS_STRING_IMAGEFILE"
        /// </summary>
        public const string IDS_STRING_IMAGEFILE = "IDS_STRING_IMAGEFILE";

        /// <summary>
        /// "IDS_UPGRADE_MESSAGE2"
        /// </summary>
        public const string IDS_UPGRADE_MESSAGE2 = "IDS_UPGRADE_MESSAGE2";

        /// <summary>
        /// "IDS_UPDATE"
        /// </summary>
        public const string IDS_UPDATE = "IDS_UPDATE";

        /// <summary>
        /// "IDS_SKIP"
        /// </summary>
        public const string IDS_SKIP = "IDS_SKIP";

        /// <summary>
        /// "IDS_NEW_VERSION"
        /// </summary>
        public const string IDS_NEW_VERSION = "IDS_NEW_VERSION";

        /// <summary>
        /// "IDS_NEW_VERSION_TITLE2"
        /// </summary>
        public const string IDS_NEW_VERSION_TITLE2 = "IDS_NEW_VERSION_TITLE2";

        /// <summary>
        /// "IDS_MARKET"
        /// </summary>
        public const string IDS_MARKET = "IDS_MARKET";

        /// <summary>
        /// "IDS_NEW_VERSION_TITLE"
        /// </summary>
        public const string IDS_NEW_VERSION_TITLE = "IDS_NEW_VERSION_TITLE";

        /// <summary>
        /// "IDS_THANKS_FOR_USING_ELLEMEX"
        /// </summary>
        public const string IDS_THANKS_FOR_USING_ELLEMEX = "IDS_THANKS_FOR_USING_ELLEMEX";

        /// <summary>
        /// "IDS_LAUNCH_START_MESSAGE"
        /// </summary>
        public const string IDS_LAUNCH_START_MESSAGE = "IDS_LAUNCH_START_MESSAGE";

        /// <summary>
        /// "IDS_BUTTON_ELLEMEX_START"
        /// </summary>
        public const string IDS_BUTTON_ELLEMEX_START = "IDS_BUTTON_ELLEMEX_START";

        /// <summary>
        /// "IDS_STRING_AWAYLS_ON_TOP"
        /// </summary>
        public const string IDS_STRING_AWAYLS_ON_TOP = "IDS_STRING_AWAYLS_ON_TOP";
    }
}
