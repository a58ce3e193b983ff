namespace ObvoRio
{
    /// <summary>
    /// Event actions
    /// </summary>
    public static class EventActions
    {
        /// <summary>
        /// open the disc by clicking "DVD/BD folder" button when no DVD in the device
        /// </summary>
        public const string OpenDVDFolder = "Open DVD folder";

        /// <summary>
        ///  open the disc by clicking "Image file" button when no DVD in the device
        /// </summary>
        public const string OpenImageFile = "Open image file";

        /// <summary>
        /// open option settings by clicking "Options - Settings" menu item
        /// </summary>
        public const string OptionsSetting = "Click options setting";

        /// <summary>
        /// open policy setting by clicking "Options - Policy" menu item
        /// </summary>
        public const string OptionsPolicy = "Click options policy";

        /// <summary>
        /// open help dialog by clicking Options - Know-how & Help" 
        /// </summary>
        public const string OptionsKnowHowHelp = "Click options help";

        /// <summary>
        /// open Feedback dialog by clicking "Options - Feedback", and send feedback info 
        /// </summary>
        public const string OptionsFeedback = "Click options feedback";

        /// <summary>
        /// open about dialog by clicking "Options - About" 
        /// </summary>
        public const string OptionsAbout = "Click about";

        /// <summary>
        /// open the disc in the main view  via click open DVD/Bluray article 
        /// </summary>
        public const string MainViewClickDVD = "Main view open DVD";

        /// <summary>
        /// open the disc by Drag-Drop dev DVD unit path folder to the player
        /// </summary>
        public const string DragDropDVD = "Drag drop DVD";

        /// <summary>
        /// open the disc by Drag-Drop image file to the player
        /// </summary>
        public const string DragDropImageFile = "Drag drop image file";

        /// <summary>
        /// Click stop button
        /// </summary>
        public const string ClickStop = "Click stop";

        /// <summary>
        /// Click play button
        /// </summary>
        public const string ClickPlay = "Click play";

        /// <summary>
        /// Click pause button
        /// </summary>
        public const string ClickPause = "Click pause";

        /// <summary>
        /// Seek
        /// </summary>
        public const string Seek = "Seek";

        /// <summary>
        /// Change volume
        /// </summary>
        public const string ChangeVolume = "Change volume";

        /// <summary>
        /// mute volume
        /// </summary>
        public const string MuteVolume = "Mute volume";

        /// <summary>
        /// Click next 
        /// </summary>
        public const string ClickNext = "Click next";

        /// <summary>
        /// Click previous
        /// </summary>
        public const string ClickPrevious = "Click previous";

        /// <summary>
        /// Click fast forward
        /// </summary>
        public const string ClickFastForward = "Click fast forward";

        /// <summary>
        /// Click rewind
        /// </summary>
        public const string ClickRewind = "Click rewind";

        /// <summary>
         /// Repeat title
         /// </summary>
        public const string RepeatTitle = "Repeat title";

        /// <summary>
         /// Repeat chapter
         /// </summary>
        public const string RepeatChapter = "Repeat chapter";

        /// <summary>
        /// set "A" point for AB repeat
        /// </summary>
        public const string SetA = "Set A point";

        /// <summary>
        /// Set "B" point for AB repeat
        /// </summary>
        public const string SetB = "Set B point";

        /// <summary>
        /// Repeat off
        /// </summary>
        public const string RepeatOff = "Repeat off";

        /// <summary>
        /// click Eject icon to eject the disc
        /// </summary>
        public const string Eject = "Eject";

        /// <summary>
        /// show the OSD info during playing disc via clicking OSD toggle button
        /// </summary>
        public const string ShowOSD = "On screen on";

        /// <summary>
        /// Change angle
        /// </summary>
        public const string ChangeAngle = "Change angle";

        /// <summary>
        /// Change subtitle
        /// </summary>
        public const string ChangeSubtitle = "Change subtitle";

        /// <summary>
        /// Change audio
        /// </summary>
        public const string ChangeAudio = "Change audio";

        /// <summary>
        /// enter the full screen player mode
        /// </summary>
        public const string EnterFullScreen = "Enter full screen";

        /// <summary>
        /// exit the full screen player mode
        /// </summary>
        public const string ExitFullScreen = "Exit full screen";

        /// <summary>
        /// click back button to back to main view
        /// </summary>
        public const string Back = "Click back button";

        /// <summary>
        /// "Go to" via the seek bar timer 
        /// </summary>
        public const string GotoTimes = "Go to times";

        /// <summary>
        /// "Root" in title popup menu via click on the movie view 
        /// </summary>
        public const string OpenRootMenu = "Open root menu";
    }
}
