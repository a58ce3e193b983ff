using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using Ellemex.Framework.Toolkit;
using EvdaZa.Helper;
using NMCoFoundationLib;
using NMPlaybackComponentLib;

namespace ObvoRio.Playback
{
    public static class AdvancedMediaPlaybackExtensions
    {
        #region Seek

        /// <summary>
        /// Sets the current playback position to a new position.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="position">New playback position as timespan</param>
        /// <returns></returns>
        public static bool TrySeek(this NMPCAdvancedMediaPlaybackClass mediaPlayback, TimeSpan position)
        {
            INMPCRTSeeking seeking;
            if (!mediaPlayback.RequestRuntimeControlInterface(out seeking)) // valid input, return output
                return false;

            seeking.Seek(position.Ticks);
            Marshal.ReleaseComObject(seeking);
            return true;
        }

        #endregion Seek

        #region Playback

        /// <summary>
        /// Unfreezes playback and continues with rendering.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <returns><c>true</c> if continued playback; otherwise <c>false</c>.</returns>
        public static bool TryPlay(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCRTPlayback playback;
            if (!mediaPlayback.RequestRuntimeControlInterface(out playback)) // valid input, return output
                return false;

            playback.Play();
            Marshal.ReleaseComObject(playback);
            return true;
        }

        #endregion Playback

        #region Settings

        #region Video filters

        /// <summary>
        /// Enables Smart Sharpen plug-in.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <returns><c>true</c> if currently enabled; otherwise <c>false</c>.</returns>
        public static bool TryEnableSmartSharpen(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCSASmartSharpen smartSharpen;
            if (!mediaPlayback.RequestSettingsInterface(out smartSharpen)) // valid input, return output
                return false;

            if (!smartSharpen.EnableSmartSharpenPlugin)
                smartSharpen.EnableSmartSharpenPlugin = true;

            Marshal.ReleaseComObject(smartSharpen);
            return true;
        }

        /// <summary>
        /// Enables Smart Color plug-in.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <returns><c>true</c> if currently enabled; otherwise <c>false</c>.</returns>
        public static bool TryEnableSmartColor(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCSASmartColor color;
            if (!mediaPlayback.RequestSettingsInterface(out color)) // valid input, return output
                return false;

            if (!color.EnableSmartColorPlugin)
                color.EnableSmartColorPlugin = true;

            Marshal.ReleaseComObject(color);
            return true;
        }

        /// <summary>
        /// Enables Smart Resize plug-in.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <returns><c>true</c> if currently enabled; otherwise <c>false</c>.</returns>
        public static bool TryEnableSmartResize(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCSASmartResize smartResize;
            if (!mediaPlayback.RequestSettingsInterface(out smartResize)) // valid input, return output
                return false;

            if (!smartResize.EnableSmartResizePlugin)
                smartResize.EnableSmartResizePlugin = true;

            Marshal.ReleaseComObject(smartResize);
            return true;
        }

        #endregion Video filters

        #region Basic Video

        /// <summary>
        /// Enables or disables hardware acceleration.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="enabled"><c>true</c> if hardware acceleration is enabled; otherwise <c>false</c>.</param>
        /// <returns><c>true</c> if hardware acceleration is set as requested; otherwise <c>false</c>.</returns>
        public static bool TrySetHardwareAcceleration(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            INMPCSABasicVideo basicVideo;
            if (!mediaPlayback.RequestSettingsInterface(out basicVideo)) // valid input, return output
                return false;
            basicVideo.UseHardwareAcceleration = enabled;
            Marshal.ReleaseComObject(basicVideo);
            return true;
        }

        #endregion Basic Video

        #region Frame rate

        /// <summary>
        /// When playing a video clip that has a different frame rate than the monitor, this option can be enabled to interpolate frames between the existing frames and also change the monitor frame rate to match the playback video, to have smoothest result.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="enabled"><c>true</c> if framerate optimization is enabled; otherwise <c>false</c>.</param>
        /// <returns><c>true</c> if framerate optimization is set as requested; otherwise <c>false</c>.</returns>
        public static bool TrySetFrameRateOptimization(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            INMPCSAForcedFramerate frameRate;
            if (mediaPlayback.RequestSettingsInterface(out frameRate)) // valid input, return output
            {
                using (new ComAutoPtr<INMPCSAForcedFramerate>(frameRate))
                {
                    frameRate.FramerateConversionMethod = enabled
                        ? "NMPC.Settings.Value.Framerate.Conversion.Method.Interpolate..{E9ABC976-E982-4064-ABBA-6ACC838F1362}"
                        : "NMPC.Settings.Value.Framerate.Conversion.Method.None..{4AFD8896-F5EC-4006-9661-6F63FC5EBF3B}";

                    // match refresh rate only if framerate optimization is enabled
                    if (enabled)
                        frameRate.MatchFramerateToRefreshrate = true;
                    return true;
                }
            }
            return false;
        }

        #endregion Frame rate
        #endregion Settings

        #region Hardware acceleration

        /// <summary>
        /// Outputs the result of the codec's request for a hardware accelerated surface. 
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        public static bool IsHardwareAccelerationSet(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                INMPCRTVideoCodecInfo videoCodecInfo;
                if (mediaPlayback.RequestRuntimeControlInterface(out videoCodecInfo)) // valid input, return output
                {
                    using (new ComAutoPtr<INMPCRTVideoCodecInfo>(videoCodecInfo))
                    {
                        var videoStreamInfo = videoCodecInfo.GetVideoStreamInfo();
                        if (videoStreamInfo != null)
                        {
                            using (new ComAutoPtr<INMPCRTVideoStreamInfo>(videoStreamInfo))
                            {
                                return videoStreamInfo.GetDXVA();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            return false;
        }

        #endregion Hardware acceleration

         #region Deinterlace

        public static bool TryEnableDeinterlacingMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode)
        {
            INMPCSADeinterlacing deinterlacingSettings;
            if (!mediaPlayback.RequestSettingsInterface(out deinterlacingSettings)) // valid input, return output
                return false;
            
            deinterlacingSettings.DeinterlacingMode = mode;
            
            Marshal.ReleaseComObject(deinterlacingSettings);
            return true;
        }

        #endregion Deinterlace

        #region Volume & Dynamic Range Control (DRC)

        /// <summary>
        ///   Set mute on playback. Adjust mute settings from the calling thread to ensure it works 
        ///   in a robust way even if decode-thread is busy.
        /// </summary>
        /// <param name="mediaPlayback">Handles to the NMPCPlaybackClass</param>
        /// <param name="mute">Whether to mute audio</param>
        public static void SetMute(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool mute)
        {
            try
            {
                INMPCSABasicAudio basicAudio;
                if (mediaPlayback.RequestSettingsInterface(out basicAudio)) // valid input, return output
                {
                    basicAudio.Mute = mute;
                    Marshal.ReleaseComObject(basicAudio);
                }
            }
            catch (ArgumentException ex)
            {
                Trace.Fail("Invalid argument exception " + mute + " - " + ex);
            }
        }


        /// <summary>
        /// Sets the volume level for the current playback.
        /// </summary>
        /// <param name="mediaPlayback">Handles to the NMPCPlaybackClass</param>
        /// <param name="volume">The new volume level in range -96dB to 0dB</param>
        public static void SetVolume(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Double volume)
        {
            try
            {
                INMPCSABasicAudio basicAudio;
                if (mediaPlayback.RequestSettingsInterface(out basicAudio)) // valid input, return output
                {
                    basicAudio.Volume = volume;
                    Marshal.ReleaseComObject(basicAudio);
                }
            }
            catch (ArgumentException ex)
            {
                Trace.Fail("Invalid argument exception " + volume + " - " + ex);
            }
        }

        /// <summary>
        /// Sets the dynamic range control settings for both low&high scale.
        /// </summary>
        /// <param name="mediaPlayback">Handles to the NMPCPlaybackClass.</param>
        /// <param name="mode">The target mode of the Dynamic Range Control.<see cref="NMPlaybackLibraryGuids">NMPC_SETTING_AUDIO_DRC_*</see></param>
        /// <param name="compressionLevel">Sets both low and high scales to the same compression level <see cref="NMPC_SETTINGS_DRC_VALUE_MIN">Min</see>, <see cref="NMPC_SETTINGS_DRC_VALUE_MAX">Max</see>.</param>
        public static void SetDynamicRangeControl(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode, int compressionLevel)
        {
            try
            {
                INMPCSAAudioDrc audioDrc;
                if (mediaPlayback.RequestSettingsInterface(out audioDrc)) // valid input, return output
                {
                    audioDrc.Mode = mode;
                    audioDrc.ScaleLow = compressionLevel;
                    audioDrc.ScaleHigh = compressionLevel;
                    Marshal.ReleaseComObject(audioDrc);
                }
            }
            catch (ArgumentException ex)
            {
                Trace.Fail("Invalid argument exception " + mode + " - " + ex);
            }
        }
        #endregion

        #region Audio Output

        /// <summary>
        /// Extension method to set audio output mode.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="mode">one of the defined <see cref="AudioOutputMode">Audio output modes</see></param>
        public static void SetAudioOutputMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback, AudioOutputMode mode)
        {
            INMPCSAAudioRemix remix;
            if (mediaPlayback.RequestSettingsInterface(out remix)) // valid input, return output
            {
                SetAudioOutputMode(remix, mode);
                Marshal.ReleaseComObject(remix);
            }
        }
        /// <summary>
        /// Extension method to set audio output mode.
        /// </summary>
        /// <param name="remixSettings">Player interface</param>
        /// <param name="mode">one of the defined <see cref="AudioOutputMode">Audio output modes</see></param>
        public static void SetAudioOutputMode(this INMPCSAAudioRemix remixSettings, AudioOutputMode mode)
        {
            if (remixSettings == null)
            {
                throw new ArgumentNullException("remixSettings"); 
            }
            switch (mode)
            {
                case AudioOutputMode.AC3SurroundCompatible20:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ac3.Surround.Compatible..{2C92797B-677C-44fa-9622-ECC94CC213A4}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                    break;

                case AudioOutputMode.AC3ProLogic51:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ac3.Prologic2..{4CF2C603-00EC-4c95-9395-2D59AC70CFE2}";
                    break;

                case AudioOutputMode.AC3EX71:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ac3.DigitalEx..{B8611816-B4FD-44f9-928F-AC354926E71C}";
                    break;

                case AudioOutputMode.EllemexSurround20:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    break;
                    
                case AudioOutputMode.EllemexSurround51:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    break;
                    
                case AudioOutputMode.EllemexSurround71:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    break;

                case AudioOutputMode.SPDIF:
                    remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}";
                    remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                    remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                    break;
                 
                default:
                    var adv = remixSettings as INMPCSAAudioRemixSystemSettings;
                    if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                    }
                    else if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    }
                    else if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    }
                    else if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.220..{9AD0B8AB-EE93-4e67-8F3A-856185F8A240}"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.220..{9AD0B8AB-EE93-4e67-8F3A-856185F8A240}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    }
                    else if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.310..{8BBDDF54-BBA2-4bdd-8FBD-0F700B8152E7}"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.310..{8BBDDF54-BBA2-4bdd-8FBD-0F700B8152E7}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                    }
                    else if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                    }
                    else if (adv.SystemSpeakerConfig.Equals(
                        "NMPC.Settings.Value.Preferred.Output.Hardware.Headphone..{187DDBD1-F5A8-422f-B4EC-A60F14BFCD74}"))
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Headphone..{187DDBD1-F5A8-422f-B4EC-A60F14BFCD74}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                    }
                    else
                    {
                        remixSettings.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Default..{CCFED861-AA06-49e0-A084-BDFCCC1B384D}";
                        remixSettings.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        remixSettings.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                    }
                    adv = null;
                    break;
            }
        }
        #endregion Audio Output

        #region Audio Post Processing
        /// <summary>
        /// Extension method to set audio output post processing.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="isDisabled">
        /// if true disables audio remix & downmix - used for microphone feature
        /// </param>
        public static void SetAudioPostProcessing(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isDisabled)
        {
            INMPCSAAudioRemix remix;
            if (isDisabled && mediaPlayback.RequestSettingsInterface(out remix)) // valid input, return output
            {
                remix.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Basic..{4E288968-84F6-45b9-A91C-4839EACFD073}";
                remix.UpmixMode = "NMPC.Settings.Value.Downmix.Mode.Basic..{C03482B0-C230-4419-BB21-D462CA28B0B2}";
                Marshal.ReleaseComObject(remix);
                remix = null;
            }
        }
        #endregion Audio Post Processing

        
        public static void SetupQueue(this NMPCAdvancedMediaPlaybackClass mediaPlayback, INMCFEventQueue receiver)
        {
            INMPCSetupEventQueue setupEventQueue;
            if (mediaPlayback.RequestSetupInterface(out setupEventQueue)) // valid input, return output
            {
                setupEventQueue.SetupEventQueue(receiver, null);
                Marshal.ReleaseComObject(setupEventQueue);
            }
        }

        #region Playback Control
        /// <summary>
        /// Returns if currently in a paused state
        /// This strictly applies on/to a paused condition and NOT stopped, freezed, etc...
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <returns>true if paused (when pausing), false if not.</returns>
        public static bool IsPaused(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            bool Result = false;
            INMPCRTPlayback playback;
            if (mediaPlayback.RequestRuntimeControlInterface(out playback))
            {
                Result = playback.IsPaused();
                Marshal.ReleaseComObject(playback);
            }
            return Result;
        }
        #endregion Playback Control
        
        #region Playback Speed
        public static bool TrySetPlaybackSpeedTo(this NMPCAdvancedMediaPlaybackClass mediaPlayback, double speed)
        {
            bool Result = false;
            INMPCRTPlaybackSpeed playbackSpeed;
            if (mediaPlayback.RequestRuntimeControlInterface(out playbackSpeed))
            {
                if (speed == 1.0)
                {
                    Result = playbackSpeed.TrySetPlaybackSpeedTo(1.0);
                }
                else if (speed > 0)
                {
                    Result = playbackSpeed.TrySetForwardPlaybackSpeedTo(speed);
                }
                else if (speed < 0)
                {
                    Result = playbackSpeed.TrySetBackwardPlaybackSpeedTo(speed);
                }
                Marshal.ReleaseComObject(playbackSpeed);
            }
            return Result;
        }

        public static bool TryGetCurrentPlaybackSpeed(this NMPCAdvancedMediaPlaybackClass mediaPlayback, out double speed)
        {
            bool Result = false;
            speed = 0.0;
            try
            {
                INMPCRTPlaybackSpeed playbackSpeed;
                if (mediaPlayback.RequestRuntimeControlInterface(out playbackSpeed))
                {
                    speed = playbackSpeed.GetCurrentPlaybackSpeed();
                    Marshal.ReleaseComObject(playbackSpeed);
                    Result = true;
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }

            return Result;
        }
        #endregion Playback Speed

        #region Frame Stepping

        public static void FrameStepGoForward(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCRTFrameStep frameStepping;
            if (!mediaPlayback.RequestRuntimeControlInterface(out frameStepping)) // valid input, return output
                return;
            
            frameStepping.FrameStepGoForward();
            
            Marshal.ReleaseComObject(frameStepping);
        }

        public static void FrameStepGoBackward(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCRTFrameStep frameStepping;
            if (!mediaPlayback.RequestRuntimeControlInterface(out frameStepping)) // valid input, return output
                return;

            frameStepping.FrameStepGoBackward();

            Marshal.ReleaseComObject(frameStepping);
        }

        #endregion Frame Stepping

        #region Settings

        #region Video quality enhancements

        /// <summary>
        /// Sets or disables Smart Color.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="enabled">if set to <c>true</c> Smart Color is enabled.</param>
        public static void SetSmartColor(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            INMPCSASmartColor color;
            if (!mediaPlayback.RequestSettingsInterface(out color)) // valid input, return output
                return;

            color.UseAutoEnhancement = enabled;

            Marshal.ReleaseComObject(color);
        }

        /// <summary>
        /// Sets or disables Smart sharpen.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        /// <param name="enabled">if set to <c>true</c> Smart Sharpen is enabled.</param>
        public static void SetSmartSharpen(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            INMPCSASmartSharpen sharpen;
            if (!mediaPlayback.RequestSettingsInterface(out sharpen)) // valid input, return output
                return;

            sharpen.SmartSharpenStrength = enabled ? sharpen.SmartSharpenStrength_Max / 2d : sharpen.SmartSharpenStrength_Min;

            Marshal.ReleaseComObject(sharpen);
        }

        #endregion Video quality enhancements

        #endregion Settings

        #region Get Position

        /// <summary>
        /// Gets the current playback position.
        /// </summary>
        /// <param name="mediaPlayback">Player interface</param>
        public static TimeSpan GetPosition(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            var result = TimeSpan.Zero;

            INMPCRTSeeking seeking;
            if (mediaPlayback.RequestRuntimeControlInterface(out seeking)) // valid input, return output
            {
                result = TimeSpan.FromTicks(seeking.GetCurrentPosition());
                Marshal.ReleaseComObject(seeking);
            }

            return result;
        }

        public static void SeekToPosition(this INMPCRTSeeking seeking, TimeSpan position)
        {
            if (seeking == null)
            {
                Trace.TraceInformation("INMPCRTSeeking was null in SeekToPosition {0}", position.ToString());
                return;
            }

            long minimum, maximum;
            seeking.GetSeekRange(out minimum, out maximum);

            // Ensure 0.3 seconds from the end of the chapter/movie, otherwise it will skip to the next chapter/movie
            var seekRange = new TimeSpan(maximum - 3000000L);

            if (seekRange < position)
                position = seekRange;

            seeking.Seek(position.Ticks);
        }

        #endregion Get Position

        #region Rotation
        public static void SetVideoRotation(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int videoRotation)
        {
            switch (videoRotation)
            {
                case 90:
                    mediaPlayback.SetVideoRotation(NMPCVideoRotation.NMPC_VIDEO_ROTATION_90);
                    break;
                case 180:
                    mediaPlayback.SetVideoRotation(NMPCVideoRotation.NMPC_VIDEO_ROTATION_180);
                    break;
                case 270:
                    mediaPlayback.SetVideoRotation(NMPCVideoRotation.NMPC_VIDEO_ROTATION_270);
                    break;
                default:
                    mediaPlayback.SetVideoRotation(NMPCVideoRotation.NMPC_VIDEO_ROTATION_DEFAULT);
                    break;
            }
        }

        /// <summary>
        /// sets the video rotation to the value given in videoRotation
        /// </summary>
        /// <param name="mediaPlayback">The handle of the player</param>
        /// <param name="rotation">valid values are 
        /// NMPCVideoRotation.NMPC_VIDEO_ROTATION_DEFAULT
        /// NMPCVideoRotation.NMPC_VIDEO_ROTATION_90
        /// NMPCVideoRotation.NMPC_VIDEO_ROTATION_180
        /// or NMPCVideoRotation.NMPC_VIDEO_ROTATION_270
        /// </param>
        public static void SetVideoRotation(this NMPCAdvancedMediaPlaybackClass mediaPlayback, NMPCVideoRotation rotation)
        {
            INMPCRTVideoRotation VideoRotation = null;
            try
            {
                if ((mediaPlayback.RequestRuntimeControlInterface(out VideoRotation)) && (VideoRotation != null))
                {
                    VideoRotation.RotateVideo(rotation);
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            finally
            {
                if (VideoRotation != null)
                {
                    Marshal.ReleaseComObject(VideoRotation);
                }
            }

        }

        /// <summary>
        /// rotates the video in 90 degree steps either clockwise or counterclockwise round
        /// </summary>
        /// <param name="mediaPlayback">The handle of the player</param>
        /// <param name="clockwise">set to true to rotate clockwise, false to rotate counterclockwise round (angle 360-90)</param>
        /// <returns>The current video rotation</returns>
        public static NMPCVideoRotation RotateVideo(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool clockwise)
        {
            INMPCRTVideoRotation VideoRotation = null;
            NMPCVideoRotation rotation = NMPCVideoRotation.NMPC_VIDEO_ROTATION_DEFAULT;
            try
            {
                if ((mediaPlayback.RequestRuntimeControlInterface(out VideoRotation)) && (VideoRotation != null))
                {
                    rotation = VideoRotation.GetVideoRotation();
                    if (clockwise)
                    {
                        if (rotation == NMPCVideoRotation.NMPC_VIDEO_ROTATION_DEFAULT)
                        {
                            rotation = NMPCVideoRotation.NMPC_VIDEO_ROTATION_90;
                        }
                        else
                        {
                            rotation--;
                        }
                    }
                    else
                    {
                        if (rotation == NMPCVideoRotation.NMPC_VIDEO_ROTATION_90)
                        {
                            rotation = NMPCVideoRotation.NMPC_VIDEO_ROTATION_DEFAULT;
                        }
                        else
                        {
                            rotation++;
                        }
                    }
                    VideoRotation.RotateVideo(rotation);
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            finally
            {
                if (VideoRotation != null)
                {
                    Marshal.ReleaseComObject(VideoRotation);
                }
            }
            return rotation;
        }

        public static bool CanRotateVideo(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCRTVideoRotation VideoRotation = null;
            try
            {
                return mediaPlayback.RequestRuntimeControlInterface(out VideoRotation);
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            finally
            {
                if (VideoRotation != null)
                {
                    Marshal.ReleaseComObject(VideoRotation);
                }
            }

            return false;
        }

        #endregion Rotation

        #region Selectable video / audio / subtitle streams
        /// <summary>
        /// Gets the array of values identified by field for stream given by name
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <param name="name">The name of the stream ie. NMPC.ElementSelection.SwitchableStreams.Selection.Video..{7C3C5F1F-3326-4A32-BB7D-F175775245F1}</param>
        /// <param name="field">the field to get ie. NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_TYPE_LABEL</param>
        /// <returns>the collection of all fields for given stream names (ordered by name) containing of type object</returns>
        public static IList<Object> GetElementFields(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string name, NMPC_ELEMENTINFO_VALUE_TYPE field)
        {
            var result = new List<Object>();
            try
            {
                INMPCRTElementSelectionProvider provider;
                if (mediaPlayback.RequestRuntimeControlInterface(out provider))
                {
                    INMPCRTElementSelection element = provider.GetElementSelection(name);
                    if (element != null)
                    {
                        int count = element.GetElementCount();
                        if (count > 0)
                        {
                            for (int i = 0; i < count; ++i)
                            {
                                INMPCRTElementInfo info = element.GetElementInfo(i);
                                if (info != null)
                                {
                                    var jval = info.GetValue(field);
                                    result.Add(jval);
                                    Marshal.ReleaseComObject(info);
                                    info = null;
                                }
                            }
                        }
                        Marshal.ReleaseComObject(element);
                        element = null;
                    }
                    Marshal.ReleaseComObject(provider);
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            return result;
        }

		
		/// <summary>
        /// Selects the subtitle if it is a normal SPU not being dynamically generated from another source
        /// And makes sure to switch off the Switchable text subtitle if it is active
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <param name="index">The index of the subtitle to select ie. the index to the collection of the return values from GetElementFields</param>
        /// <returns>true if operation succeeded, else false</returns>
        public static bool TrySelectSubtitle(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int index)
        {
            INMPCRTElementSelectionProvider provider = null;
            INMPCRTElementSelection subpictureElements = null;
            INMPCRTElementSelection externalElements = null;
            if (mediaPlayback.RequestRuntimeControlInterface(out provider))
            {
                try
                {
					subpictureElements = provider.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}");
                    if (subpictureElements != null)
                    {
                        int count = subpictureElements.GetElementCount();
                        if (index >= 0 && index < count)
                        {
                            subpictureElements.SelectElement(index);
                            subpictureElements.SetElementState(index, true);
                        }

                        externalElements = provider.GetElementSelection("NMPC.ElementSelection.SubtitlesPrimary..{AC938A45-244A-4675-8BB7-99E97B593115}");
                        if (externalElements != null && externalElements.GetElementCount() > 0 &&
                            externalElements.GetCurrentElement() >= 0 && externalElements.GetElementState(externalElements.GetCurrentElement()))
                        {
                            // deactivating dynamically generated external subtitle if it is still active
                            externalElements.SetElementState(externalElements.GetCurrentElement(), false);
                        }
                        return subpictureElements.GetCurrentElement() == index && subpictureElements.GetElementState(index);
                    }
                }
                catch (Exception exception)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
                finally
                {
                    if (subpictureElements != null)
                    {
                        Marshal.ReleaseComObject(subpictureElements);
                        subpictureElements = null;
                    }
                    if (externalElements != null)
                    {
                        Marshal.ReleaseComObject(externalElements);
                        externalElements = null;
                    }
                    if (provider != null)
                    {
                        Marshal.ReleaseComObject(provider);
                        provider = null;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the subtitle if it is a switchable text subtitle being dynamically generated from another source
        /// And makes sure to switch off the SPU if it is active
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <param name="index">The index of the subtitle to select ie. the index to the collection of the return values from GetElementFields</param>
        /// <returns>true if operation succeeded, else false</returns>
        public static bool TrySelectExternalSubtitle(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int index)
        {
			INMPCRTElementSelectionProvider provider = null;
            INMPCRTElementSelection subpictureElements = null;
            INMPCRTElementSelection externalElements = null;
            if (mediaPlayback.RequestRuntimeControlInterface(out provider))
            {
                try
                {
					externalElements = provider.GetElementSelection("NMPC.ElementSelection.SubtitlesPrimary..{AC938A45-244A-4675-8BB7-99E97B593115}");
                    if (externalElements != null)
                    {
                        int count = externalElements.GetElementCount();
                        if (index >= 0 && index < count)
                        {
                            externalElements.SelectElement(index);
                            externalElements.SetElementState(index, true);
                        }

						subpictureElements = provider.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}");
                        if (subpictureElements != null && subpictureElements.GetElementCount() > 0 &&
                            subpictureElements.GetCurrentElement() >= 0 && subpictureElements.GetElementState(subpictureElements.GetCurrentElement()))
                        {
                            // disable currently active subpicture (SPU) in order to show the external subtitle
                            subpictureElements.SetElementState(subpictureElements.GetCurrentElement(), false);
                        }
                        return externalElements.GetCurrentElement() == index && externalElements.GetElementState(index);
                    }
                }
                catch (Exception exception)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
                finally
                {
                    if (externalElements != null)
                    {
                        Marshal.ReleaseComObject(externalElements);
                        externalElements = null;
                    }
                    if (subpictureElements != null)
                    {
                        Marshal.ReleaseComObject(subpictureElements);
                        subpictureElements = null;
                    }
                    if (provider != null)
                    {
                        Marshal.ReleaseComObject(provider);
                        provider = null;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the current subtitle to "None"
        /// make sure to switch off the Switchable text subtitle as well as the SPU, depending which active
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <returns>true if operation succeeded, else false</returns>
        public static bool TrySetNoSubtitle(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            INMPCRTElementSelectionProvider provider = null;
            INMPCRTElementSelection subpictureElements = null;
            INMPCRTElementSelection externalElements = null;
            if (mediaPlayback.RequestRuntimeControlInterface(out provider))
            {
                try	// (1)
                {
					subpictureElements = provider.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}");
                    if (subpictureElements != null && subpictureElements.GetElementCount() > 0 && 
                        subpictureElements.GetCurrentElement() >= 0 && subpictureElements.GetElementState(subpictureElements.GetCurrentElement()))
                    {
                        subpictureElements.SetElementState(subpictureElements.GetCurrentElement(), false);
                        bool subpictureOff = !subpictureElements.GetElementState(subpictureElements.GetCurrentElement());
                        Marshal.ReleaseComObject(subpictureElements);
                        subpictureElements = null;
                        Marshal.ReleaseComObject(provider);
                        provider = null;
                        return subpictureOff;
                    }
                }
                catch (Exception exception)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
                try	// (2)
                {
					externalElements = provider.GetElementSelection("NMPC.ElementSelection.SubtitlesPrimary..{AC938A45-244A-4675-8BB7-99E97B593115}");
                    if (externalElements != null && externalElements.GetElementCount() > 0 &&
                        externalElements.GetCurrentElement() >= 0 && externalElements.GetElementState(externalElements.GetCurrentElement()))
                    {
                        // deactivating dynamically generated external subtitle if it is still active
                        externalElements.SetElementState(externalElements.GetCurrentElement(), false);
                        return !externalElements.GetElementState(externalElements.GetCurrentElement());
                    }
                }
                catch (Exception exception)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
                finally
				{
					// (1, 2)
                    if (subpictureElements != null)
                    {
                        Marshal.ReleaseComObject(subpictureElements);
                        subpictureElements = null;
                    }
                    if (externalElements != null)
                    {
                        Marshal.ReleaseComObject(externalElements);
                        externalElements = null;
                    }
                    if (provider != null)
                    {
                        Marshal.ReleaseComObject(provider);
                        provider = null;
                    }
					// end (1, 2)
			    }
            }
            return false;
        }

		/// <summary>
        /// Selects the audio language for a video
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <param name="index">The index of the audio language to select ie. the index to the collection of the return values from GetElementFields</param>
        /// <returns>true if operation succeeded, else false</returns>
        public static bool TrySelectVideoLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int index)
        {
			INMPCRTElementSelectionProvider provider = null;
            INMPCRTElementSelection audioElements = null;
            if (mediaPlayback.RequestRuntimeControlInterface(out provider))
            {
				try
                {
					audioElements = provider.GetElementSelection("NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}");
                    if (audioElements != null)
                    {
                        int elementcount = audioElements.GetElementCount();
                        if (index >= 0 && index < elementcount)
						{
                            audioElements.SelectElement(index);
							return true;
						}
                    }
				}
                catch (Exception exception)
                {
                    MHStackTrace.Instance.Trace(exception);
                }
                finally
                {
                    if (audioElements != null)
						{
                        Marshal.ReleaseComObject(audioElements);
                        audioElements = null;
						}
                    if (provider != null)
                    {
                        Marshal.ReleaseComObject(provider);
                        provider = null;
                    }
                }
            }
			return false;
        }
        #endregion Selectable video / audio / subtitle streams

		#region releasing media source
		public static void Release(this INMPCMediaSource source)
		{ 
			if(source != null)
			{
				Marshal.ReleaseComObject(source);
			} 
		}
		#endregion releasing media source

		#region releasing media target
		public static void Release(this INMPCMediaTarget target)
		{ 
			if(target != null)
			{
				Marshal.ReleaseComObject(target);
			} 
		}
		#endregion releasing media target

        /// <summary>
        /// Sets the video display area to the given size.
        /// Use this to "resize" the image while playing back, depending on the video renderer.
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <param name="displayArea">the new display area</param>
        public static void SetDisplayArea(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Size displayArea)
        {
            try
            {
                INMPCRTVideoWindow videoWindow;
                if (mediaPlayback.RequestRuntimeControlInterface(out videoWindow)) // valid input, return output
                {
                    using (new ComAutoPtr<INMPCRTVideoWindow>(videoWindow))
                    {
                        videoWindow.SetDisplayArea(0, 0, (int)displayArea.Width, (int)displayArea.Height);
                    }
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
        }
        /// <summary>
        /// Gets the current video frame rate.
        /// </summary>
        /// <param name="mediaPlayback">The player interface</param>
        /// <returns>The video frame rate</returns>
        public static double GetCurrentFrameRate(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                INMPCRTVideoCodecInfo videoCodecInfo;
                if (mediaPlayback.RequestRuntimeControlInterface(out videoCodecInfo)) // valid input, return output
                {
                    using (new ComAutoPtr<INMPCRTVideoCodecInfo>(videoCodecInfo))
                    {
                        var videoStreamInfo = videoCodecInfo.GetVideoStreamInfo();
                        if (videoStreamInfo != null)
                        {
                            using (new ComAutoPtr<INMPCRTVideoStreamInfo>(videoStreamInfo))
                            {
                                return videoStreamInfo.GetPlaybackFrameRate();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            return 0.0;
        }
		
		/// <summary>
        /// Method that sets the video renderer.
		/// </summary>
		/// <param name="renderer">The new video renderer</param>
        public static void SetVideoRenderer(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string renderer)
        {
            INMPCSAVideoRendererSelection VideoRendererSelection = null;
            try
            {
                if ((mediaPlayback.RequestSettingsInterface(out VideoRendererSelection)))
                {
                    VideoRendererSelection.SelectedRenderer = renderer;
                }
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
            finally
            {
                if (VideoRendererSelection != null)
                {
                    Marshal.ReleaseComObject(VideoRendererSelection);
                }
            }
        }
    }
}
