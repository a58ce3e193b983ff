/*
 * Adapts a COM media-playback engine to the rest of the library through extension methods on
 * NMPCAdvancedMediaPlaybackClass. Three generic requesters read an interface's GUID from its
 * GuidAttribute and ask the engine for a setup, runtime-control or settings object, wrapping the
 * result in AutoComPtr. Nearly every other method calls one of them inside a using block, reads or
 * writes a few members, and lets the wrapper go when the block ends. Settings methods adjust video
 * enhancement, audio remixing, languages and volume. Runtime methods drive menus, element
 * selection, display notifications and bookmarks, and build ICollectionView lists of streams and
 * angles. Many methods trace caught exceptions through MHStackTrace and return a neutral value
 * such as false, -1, an empty string or null, while the plain setters let failures reach the
 * caller.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;
using System.Windows;

using EvdaZa.Helper;

using NMCoFoundationLib;
using NMPlaybackComponentLib;

namespace PlaybackLibrary
{
    /// <summary>
    /// Holds only static extension methods and keeps no state, so every call makes a fresh
    /// interface request to the engine and nothing is cached between calls.
    /// </summary>
    internal static class PTTHelper
    {
        /// <summary>
        /// Asks the engine for the setup interface whose GUID is declared on T. T must carry a
        /// GuidAttribute: the attribute lookup runs before the try, so a type without one fails in
        /// the caller. Engine exceptions are traced and swallowed, and a failed or mismatched
        /// request still returns a wrapper, so callers get an AutoComPtr that may hold null.
        /// </summary>
        public static AutoComPtr<T> RequestSetupInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback) where T : class
        {
            // The null check throws instead of tracing, so a missing playback object reaches the
            // caller as ArgumentNullException rather than as a null result.
            if (mediaPlayback == null)
            {
                throw new System.ArgumentNullException("mediaPlayback");
            }

            T setupInterface = null;

            // The interface ID comes from T's own GuidAttribute, so any COM interop interface type
            // can be requested without a separate table of IDs.
            GuidAttribute guidAttribute = (GuidAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
            System.Guid guid = new System.Guid(guidAttribute.Value);

            try
            {
                // The as-cast turns an object that does not implement T into null rather than an
                // InvalidCastException.
                setupInterface = mediaPlayback.RequestSetupInterface(guid) as T;
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return new AutoComPtr<T>(setupInterface);
        }

        /// <summary>
        /// Same lookup as RequestSetupInterface, except that it first asks IsInterfaceSupported, so
        /// an unsupported runtime interface yields a wrapper around null without the request being
        /// made. Most callers below dereference Ptr inside their own try and return a fallback when
        /// this happens.
        /// </summary>
        public static AutoComPtr<T> RequestRuntimeControlInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback) where T : class
        {
            if (mediaPlayback == null)
            {
                throw new System.ArgumentNullException("mediaPlayback");
            }

            T runtimeInterface = null;

            GuidAttribute guidAttribute = (GuidAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
            System.Guid guid = new System.Guid(guidAttribute.Value);

            try
            {
                // Only a supported interface is requested; for the caller an unsupported one ends
                // the same way as a failed request, with a null-holding wrapper.
                if (mediaPlayback.IsInterfaceSupported(guid))
                {
                    runtimeInterface = mediaPlayback.RequestRuntimeControlInterface(guid) as T;
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return new AutoComPtr<T>(runtimeInterface);
        }

        /// <summary>
        /// Settings counterpart of RequestSetupInterface: no support check, engine exceptions are
        /// traced, and the returned wrapper may hold null. The Set*, TryEnable* and audio settings
        /// methods all go through here.
        /// </summary>
        internal static AutoComPtr<T> RequestSettingsInterface<T>(this NMPCAdvancedMediaPlaybackClass mediaPlayback) where T : class
        {
            if (mediaPlayback == null)
            {
                throw new System.ArgumentNullException("mediaPlayback");
            }

            T settingsInterface = null;

            GuidAttribute guidAttribute = (GuidAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(GuidAttribute));
            System.Guid guid = new System.Guid(guidAttribute.Value);

            try
            {
                settingsInterface = mediaPlayback.RequestSettingsInterface(guid) as T;
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return new AutoComPtr<T>(settingsInterface);
        }

        internal static INMPCMediaSource GetMediaSource(System.Uri uri, MediaDiscType sourceType)
        {
            // The starting value doubles as the fallback, so any MediaDiscType without a case in
            // the switch plays as DVD-Video.
            var playbackType = NMPC_DISC_TYPE.NMPC_DISCTYPE_DVDVIDEO;
            switch (sourceType)
            {
                case MediaDiscType.DVDVideo:
                    playbackType = NMPC_DISC_TYPE.NMPC_DISCTYPE_DVDVIDEO;
                    break;
                case MediaDiscType.DVDAudio:
                    playbackType = NMPC_DISC_TYPE.NMPC_DISCTYPE_DVDAUDIO;
                    break;
                case MediaDiscType.VCD:
                    playbackType = NMPC_DISC_TYPE.NMPC_DISCTYPE_VCD;
                    break;
                case MediaDiscType.SVCD:
                    playbackType = NMPC_DISC_TYPE.NMPC_DISCTYPE_SVCD;
                    break;
                case MediaDiscType.BDAV:
                    playbackType = NMPC_DISC_TYPE.NMPC_DISCTYPE_BDAV;
                    break;
            }

            // The factory only lives for this block; the media source it created is returned
            // unwrapped, so its lifetime belongs to the caller.
            using (AutoComPtr<NMPCMediaSourceFactory> factory = new AutoComPtr<NMPCMediaSourceFactory>(new NMPCMediaSourceFactoryClass()))
            {
                var mediaSource = factory.Ptr.CreateGenericMediaSource();
                var discSource = mediaSource as INMPCGenericDiscSource;
                discSource.SetDiscType(playbackType);
                discSource.SetDiscUri(uri.LocalPath);
                return mediaSource;
            }
        }

        /// <summary>
        /// Creates an engine media target bound to a window handle. RenderingTargetType.None is
        /// rejected with NotImplementedException; every other target type takes the same
        /// window-handle path, so targetType matters only for that one check. The target is
        /// returned unwrapped for the caller to own.
        /// </summary>
        internal static INMPCMediaTarget GetMediaTarget(RenderingTargetType targetType, System.IntPtr WindowHandle)
        {
            if (targetType == RenderingTargetType.None)
            {
                throw new System.NotImplementedException();
            }

            using (AutoComPtr<NMPCMediaTargetFactoryClass> factory = new AutoComPtr<NMPCMediaTargetFactoryClass>(new NMPCMediaTargetFactoryClass()))
            {
                var target = factory.Ptr.CreateMediaTargetByWindowHandle(WindowHandle);
                return target;
            }
        }

        /// <summary>
        /// Reports whether element number can be selected in the selection named by elementType, an
        /// identifier string like the audio, subpicture and angle selection IDs used further down.
        /// Any failure, including an unsupported selection interface, is traced and reported as
        /// false.
        /// </summary>
        public static bool CanSelectElement(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string elementType, int number)
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                {
                    // The selection handed out by the provider is wrapped too, and the nested
                    // using blocks end the selection before the provider.
                    using (AutoComPtr<INMPCRTElementSelection> selction = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(elementType)))
                    {
                        return selction.Ptr.CanSelectElement(number);
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Selects an element only after CanSelectElement approves it, so false means either
        /// refused or failed, and true means SelectElement was called without throwing.
        /// </summary>
        public static bool SelectElement(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string elementType, int number)
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                {
                    using (AutoComPtr<INMPCRTElementSelection> selction = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(elementType)))
                    {
                        if (selction.Ptr.CanSelectElement(number))
                        {
                            selction.Ptr.SelectElement(number);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Returns the selection's current element index, or -1 when the interface is missing or
        /// any call throws; -1 matches the index the stream-list builders below use when nothing is
        /// current.
        /// </summary>
        public static int CurrentElementIndex(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string elementType)
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                {
                    using (AutoComPtr<INMPCRTElementSelection> selction = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(elementType)))
                    {
                        return selction.Ptr.GetCurrentElement();
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);

            }
            // Reached only after an exception, since the try returns on success.
            return -1;
        }

        /// <summary>
        /// Lists the rendering mode identifiers the engine offers, reading them by index from 0 to
        /// GetRenderingModeCount() - 1. A failure at any point, even midway through the loop,
        /// discards what was read and returns a new empty list, so callers get all modes or none.
        /// </summary>
        public static IEnumerable<string> GetRenderingModes(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTRenderingModeControl> renderingControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTRenderingModeControl>())
                {
                    List<string> renderingModes = new List<string>();
                    int renderingModeCount = renderingControl.Ptr.GetRenderingModeCount();
                    for (int index = 0; index < renderingModeCount; ++index)
                    {
                        renderingModes.Add(renderingControl.Ptr.GetRenderingModeByIndex(index));
                    }
                    return renderingModes;
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);

            }
            return new List<string>();
        }

        /// <summary>
        /// Switches the rendering mode by identifier. There is no try here, so an unsupported
        /// interface or a rejected mode surfaces as an exception in the caller.
        /// </summary>
        public static void SetCurrentRenderingMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode)
        {
            using (AutoComPtr<INMPCRTRenderingModeControl> renderingControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTRenderingModeControl>())
            {
                // The engine takes a parameter alongside the mode as a variant; the double 1.0 is
                // boxed into an object to pass it.
                object parma = 1d;
                renderingControl.Ptr.SetCurrentRenderingMode(mode, parma);
            }
        }

        /// <summary>
        /// Reads the current rendering mode identifier and ignores the accompanying parameter. On
        /// any failure the stretch mode identifier is returned, so callers always receive a
        /// non-empty mode string.
        /// </summary>
        public static string GetCurrentMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            string mode;
            object param;
            try
            {
                using (AutoComPtr<INMPCRTRenderingModeControl> renderingControl = mediaPlayback.RequestRuntimeControlInterface<INMPCRTRenderingModeControl>())
                {
                    renderingControl.Ptr.GetCurrentRenderingMode(out mode, out param);
                    return mode;
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return "NMPC.RenderingMode.Stretch..{B571BEB6-EABD-49AD-B6FB-37236A312E1E}";

            }

        }

        /// <summary>
        /// Writes the non-linear stretching flag on the smart-resize settings. Turning it off also
        /// switches the runtime rendering mode to the free mode identifier; turning it on leaves
        /// the rendering mode as it is. Neither step is guarded, so failures propagate.
        /// </summary>
        public static void UseNonLinearStretch(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isNonLinearStretch)
        {
            using (AutoComPtr<INMPCSASmartResize> smartResize = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                smartResize.Ptr.UseNonLinearStretching = isNonLinearStretch;
                if (!isNonLinearStretch)
                {
                    // Runs while the settings wrapper is still open, so a settings and a runtime
                    // interface are held at the same time for this step.
                    mediaPlayback.SetCurrentRenderingMode("NMPC.RenderingMode.Free..{D43F5B11-8F6F-4bd5-B67F-947594732211}");
                }
            }
        }

        /// <summary>
        /// Turns automatic colour enhancement on or off; switching the smart-colour plugin itself
        /// on is done separately by TryEnableSmartColor.
        /// </summary>
        public static void SetSmartColor(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            using (AutoComPtr<INMPCSASmartColor> smartColor = mediaPlayback.RequestSettingsInterface<INMPCSASmartColor>())
            {
                smartColor.Ptr.UseAutoEnhancement = enabled;
            }
        }

        /// <summary>
        /// Maps the flag to a strength: enabled sets half of SmartSharpenStrength_Max, so a maximum
        /// of 100 gives 50, and disabled sets SmartSharpenStrength_Min. This strength is separate
        /// from the plugin switch that TryEnableSmartSharpen turns on.
        /// </summary>
        public static void SetSmartSharpen(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            using (AutoComPtr<INMPCSASmartSharpen> smartSharpen = mediaPlayback.RequestSettingsInterface<INMPCSASmartSharpen>())
            {
                smartSharpen.Ptr.SmartSharpenStrength = enabled ? (smartSharpen.Ptr.SmartSharpenStrength_Max / 2) : smartSharpen.Ptr.SmartSharpenStrength_Min;
            }
        }

        /// <summary>
        /// Turns the smart-sharpen plugin on if it is off. The result becomes true once the block
        /// completes; failures throw out of the method rather than returning the initial false.
        /// </summary>
        public static bool TryEnableSmartSharpen(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            bool result = false;
            using (AutoComPtr<INMPCSASmartSharpen> smartSharpen = mediaPlayback.RequestSettingsInterface<INMPCSASmartSharpen>())
            {
                // Reading first and writing only when off leaves an already enabled plugin
                // untouched.
                if (!smartSharpen.Ptr.EnableSmartSharpenPlugin)
                {
                    smartSharpen.Ptr.EnableSmartSharpenPlugin = true;
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Same pattern as TryEnableSmartSharpen for the smart-colour plugin: enable only if off,
        /// true on completion, exceptions propagate to the caller.
        /// </summary>
        public static bool TryEnableSmartColor(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            bool result = false;
            using (AutoComPtr<INMPCSASmartColor> smartColor = mediaPlayback.RequestSettingsInterface<INMPCSASmartColor>())
            {
                if (!smartColor.Ptr.EnableSmartColorPlugin)
                {
                    smartColor.Ptr.EnableSmartColorPlugin = true;
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Chooses the frame-rate conversion method: the interpolate identifier when enabled, the
        /// none identifier when disabled. Enabling also turns on matching the frame rate to the
        /// display refresh rate; disabling leaves that match flag with whatever value it already
        /// had.
        /// </summary>
        public static bool TrySetFrameRateOptimization(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool enabled)
        {
            bool result = false;
            using (AutoComPtr<INMPCSAForcedFramerate> forcedFrameRate = mediaPlayback.RequestSettingsInterface<INMPCSAForcedFramerate>())
            {
                forcedFrameRate.Ptr.FramerateConversionMethod = enabled ? "NMPC.Settings.Value.Framerate.Conversion.Method.Interpolate..{E9ABC976-E982-4064-ABBA-6ACC838F1362}"
                    : "NMPC.Settings.Value.Framerate.Conversion.Method.None..{4AFD8896-F5EC-4006-9661-6F63FC5EBF3B}";

                if (enabled)
                {
                    forcedFrameRate.Ptr.MatchFramerateToRefreshrate = true;
                }

                result = true;
            }
            return result;
        }

        /// <summary>
        /// The three default-language setters share one settings interface and each writes one
        /// numeric language ID passed straight through, with no range check or error handling, so
        /// failures reach the caller.
        /// </summary>
        public static void SetDefaultAudioLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int languageId)
        {
            using (AutoComPtr<INMPCSADefaultDVDLanguages> defaultLanguages = mediaPlayback.RequestSettingsInterface<INMPCSADefaultDVDLanguages>())
            {
                defaultLanguages.Ptr.DefaultAudioLanguage = languageId;
            }
        }

        /// <summary>
        /// Subtitle counterpart of SetDefaultAudioLanguage, written on the same default-languages
        /// interface.
        /// </summary>
        public static void SetDefaultSubtitleLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int languageId)
        {
            using (AutoComPtr<INMPCSADefaultDVDLanguages> defaultLanguages = mediaPlayback.RequestSettingsInterface<INMPCSADefaultDVDLanguages>())
            {
                defaultLanguages.Ptr.DefaultSubtitleLanguage = languageId;
            }
        }

        /// <summary>
        /// Menu-language counterpart of the two setters above.
        /// </summary>
        public static void SetDefaultMenuLanguage(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int languageId)
        {
           using (AutoComPtr<INMPCSADefaultDVDLanguages> defaultLanguages = mediaPlayback.RequestSettingsInterface<INMPCSADefaultDVDLanguages>())
            {
                defaultLanguages.Ptr.DefaultMenuLanguage = languageId;
            }
        }

        /// <summary>
        /// Switches the smart-resize plugin on only when it is off; the split-screen, sharpness and
        /// non-linear stretch settings are written on this same settings interface.
        /// </summary>
        public static void EnableSmartResize(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (AutoComPtr<INMPCSASmartResize> smartResize = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                if (!smartResize.Ptr.EnableSmartResizePlugin)
                {
                    smartResize.Ptr.EnableSmartResizePlugin = true;
                }
            }
        }

        /// <summary>
        /// Writes the split-screen flag of smart resize directly; no try, so failures propagate.
        /// </summary>
        public static void SetSplitScreen(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isEnabled)
        {
            using (AutoComPtr<INMPCSASmartResize> smartResize = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                smartResize.Ptr.SmartResizeSplitScreen = isEnabled;
            }
        }

        /// <summary>
        /// Passes the sharpness value through without a range check.
        /// </summary>
        public static void SetEnhancedResizeSharpness(this NMPCAdvancedMediaPlaybackClass mediaPlayback, double value)
        {
            using (AutoComPtr<INMPCSASmartResize> smartResize = mediaPlayback.RequestSettingsInterface<INMPCSASmartResize>())
            {
                smartResize.Ptr.EnhancedResizeSharpness = value;
            }
        }

        /// <summary>
        /// Writes the hardware acceleration flag on the basic video settings; no try.
        /// </summary>
        public static void SetHardwareAcceleration(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isEnabled)
        {
            using (AutoComPtr<INMPCSABasicVideo> basicVideo = mediaPlayback.RequestSettingsInterface<INMPCSABasicVideo>())
            {
                basicVideo.Ptr.UseHardwareAcceleration = isEnabled;
            }
        }

        /// <summary>
        /// The deinterlacing mode is an identifier string passed straight through to the engine.
        /// </summary>
        public static void SetDeinterlacing(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode)
        {
            using (AutoComPtr<INMPCSADeinterlacing> deInterlace = mediaPlayback.RequestSettingsInterface<INMPCSADeinterlacing>())
            {
                deInterlace.Ptr.DeinterlacingMode = mode;
            }
        }

        /// <summary>
        /// Configures preferred output hardware, downmix and upmix together for the chosen
        /// AudioOutputMode. The explicit modes set fixed identifier triples; Automatic and any
        /// unlisted value read the system speaker configuration and mirror it as the preferred
        /// hardware. The same layout is not always paired the same way: explicit 5.1 and 7.1 use
        /// the default downmix with Ellemex upmix, while Automatic with a six- or eight-channel
        /// system config uses Ellemex for both.
        /// </summary>
        public static void SetAudioOutputMode(this NMPCAdvancedMediaPlaybackClass mediaPlayback, AudioOutputMode mode)
        {
            using (AutoComPtr<INMPCSAAudioRemix> audioRemix = mediaPlayback.RequestSettingsInterface<INMPCSAAudioRemix>())
            {
                switch (mode)
                {
                    // Two-channel output pairs the Ellemex surround downmix with the default
                    // upmix.
                    case AudioOutputMode.EllemexSurround20:
                        audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676";
                        audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                        audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        break;
                    // 5.1 and 7.1 differ only in the preferred hardware identifier; both use the
                    // default downmix and the Ellemex surround upmix.
                    case AudioOutputMode.EllemexSurround51:
                        audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                        audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        break;
                    case AudioOutputMode.EllemexSurround71:
                        audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                        audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        break;
                    // SPDIF keeps both downmix and upmix at their defaults and changes only the
                    // output hardware.
                    case AudioOutputMode.SPDIF:
                        audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}";
                        audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                        audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        break;
                    // Sharing the label with default means an unknown AudioOutputMode value is
                    // handled exactly like Automatic.
                    case AudioOutputMode.Automatic:
                    default:
                        // The system speaker setting comes from a second interface on the same
                        // object, reached by casting the audio-remix pointer; no separate wrapper
                        // is made for it.
                        var system = audioRemix.Ptr as INMPCSAAudioRemixSystemSettings;
                        // Each branch compares with string.Equals, an exact case-sensitive ordinal
                        // match, and sets as hardware the same identifier it matched. The SPDIF
                        // match keeps default downmix and upmix.
                        if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}"))
                        {
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        else if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}"))
                        {
                            // Eight-channel, six-channel, 220 and 310 configurations all get the
                            // Ellemex surround downmix and upmix.
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Eight.Channel..{983C47AA-5A67-4b61-835F-5DE01B8D178E}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}"))
                        {
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Six.Channel..{CB23104F-B945-4bbc-81CF-609D96971D70}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.220..{9AD0B8AB-EE93-4e67-8F3A-856185F8A240}"))
                        {
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.220..{9AD0B8AB-EE93-4e67-8F3A-856185F8A240}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.310..{8BBDDF54-BBA2-4bdd-8FBD-0F700B8152E7}"))
                        {
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.310..{8BBDDF54-BBA2-4bdd-8FBD-0F700B8152E7}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Ellemex.Surround..{C5EE77F7-E322-47ec-944C-A20BE114E0AB}";
                        }
                        else if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676"))
                        {
                            // Two-channel and headphone configurations get the Ellemex downmix
                            // with the default upmix.
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Two.Channel..{48DC5550-04C7-4639-B4B5-C692C93B3676";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        else if (system.SystemSpeakerConfig.Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Headphone..{187DDBD1-F5A8-422f-B4EC-A60F14BFCD74}"))
                        {
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Headphone..{187DDBD1-F5A8-422f-B4EC-A60F14BFCD74}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Ellemex.Surround..{07438BAD-3A53-42a4-AC22-E8C7885EBE26}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        else
                        {
                            // Any configuration not matched above falls back to the default
                            // hardware identifier with default downmix and upmix.
                            audioRemix.Ptr.PreferredOutputHardware = "NMPC.Settings.Value.Preferred.Output.Hardware.Default..{CCFED861-AA06-49e0-A084-BDFCCC1B384D}";
                            audioRemix.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Default..{A4FFF17F-5948-4bff-9921-D88E6993DCA9}";
                            audioRemix.Ptr.UpmixMode = "NMPC.Settings.Value.Upmix.Mode.Default..{8C5381D4-CAC4-44df-B2DA-CC0F1A7BD73F}";
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Reads the system speaker configuration identifier. Returns an empty string when the
        /// settings interface or its system-settings cast is unavailable or when a call throws, so
        /// callers can compare the result without a null check.
        /// </summary>
        public static string SystemSpeakerConfigSetting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCSAAudioRemix> audioRemix = mediaPlayback.RequestSettingsInterface<INMPCSAAudioRemix>())
                {
                    var system = audioRemix.Ptr as INMPCSAAudioRemixSystemSettings;
                    if (system != null)
                    {
                        return system.SystemSpeakerConfig;
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return "";
        }

        /// <summary>
        /// True only when the system speaker configuration exactly equals the SPDIF identifier;
        /// because failures yield an empty string, an unavailable interface reads as false.
        /// </summary>
        public static bool IsDefaultDigitalAudioSetting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            return mediaPlayback.SystemSpeakerConfigSetting()
                .Equals("NMPC.Settings.Value.Preferred.Output.Hardware.Spdif..{6AAD389E-D722-474f-B44C-BFF5A0F2D439}");
        }

        /// <summary>
        /// Sets dynamic range compression. A null or empty mode leaves the current mode unchanged,
        /// while level is always written to both ScaleLow and ScaleHigh, e.g. level 50 sets both
        /// scales to 50.
        /// </summary>
        public static void SetDynamicRangeControl(this NMPCAdvancedMediaPlaybackClass mediaPlayback, string mode, int level)
        {
            using (AutoComPtr<INMPCSAAudioDrc> drc = mediaPlayback.RequestSettingsInterface<INMPCSAAudioDrc>())
            {
                if (!string.IsNullOrEmpty(mode))
                {
                    drc.Ptr.Mode = mode;
                }
                drc.Ptr.ScaleLow = level;
                drc.Ptr.ScaleHigh = level;
            }
        }

        /// <summary>
        /// Acts only when isDisabled is true, writing basic downmix and upmix identifiers; passing
        /// false changes nothing and does not restore the earlier modes.
        /// </summary>
        public static void SetAudioPostProcessing(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isDisabled)
        {
            if (isDisabled)
            {
                using (AutoComPtr<INMPCSAAudioRemix> postProcess = mediaPlayback.RequestSettingsInterface<INMPCSAAudioRemix>())
                {
                    postProcess.Ptr.DownmixMode = "NMPC.Settings.Value.Downmix.Mode.Basic..{4E288968-84F6-45b9-A91C-4839EACFD073}";
                    postProcess.Ptr.UpmixMode = "NMPC.Settings.Value.Downmix.Mode.Basic..{C03482B0-C230-4419-BB21-D462CA28B0B2}";
                }
            }
        }

        /// <summary>
        /// Forwards the display rectangle to the video window interface; no try, so an unsupported
        /// interface or rejected area reaches the caller as an exception.
        /// </summary>
        public static void SetDisplayArea(this NMPCAdvancedMediaPlaybackClass mediaPlayback, int x, int y, int width, int height)
        {
            using (AutoComPtr<INMPCRTVideoWindow> videoWindow = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoWindow>())
            {
                videoWindow.Ptr.SetDisplayArea(x, y, width, height);
            }
        }

        /// <summary>
        /// A zero handle returns without contacting the engine; any other handle is handed to the
        /// video window interface.
        /// </summary>
        public static void SetTarget(this NMPCAdvancedMediaPlaybackClass mediaPlayback, System.IntPtr targetWindow)
        {
            if (targetWindow == System.IntPtr.Zero)
            {
                return;
            }

            using (AutoComPtr<INMPCRTVideoWindow> videoWindow = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoWindow>())
            {
                videoWindow.Ptr.SetWindowHandle(targetWindow);
            }
        }

        /// <summary>
        /// Converts the WPF Size to the engine's tagSIZE; the int casts drop fractional pixels
        /// toward zero, e.g. 1279.6 x 719.9 becomes 1279 x 719.
        /// </summary>
        public static void SetReferenceResolution(this NMPCAdvancedMediaPlaybackClass mediaPlayback, Size resolution)
        {
            using (AutoComPtr<INMPCRTD3D9SurfaceRendering> surfaceRendering = mediaPlayback.RequestRuntimeControlInterface<INMPCRTD3D9SurfaceRendering>())
            {
                tagSIZE size = new tagSIZE();
                size.cx = (int)resolution.Width;
                size.cy = (int)resolution.Height;
                surfaceRendering.Ptr.SetReferenceResolution(size);
            }
        }

        /// <summary>
        /// The four display notifications each request the display-control interface afresh and
        /// forward one event; none of them catches exceptions.
        /// </summary>
        public static void DisplayChanged(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (AutoComPtr<INMPCRTDisplayControl> displayNotifier = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayNotifier.Ptr.DisplayChanged();
            }
        }

        /// <summary>
        /// Forwards a repaint request for the video window.
        /// </summary>
        public static void NotifyRepaintWindow(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (AutoComPtr<INMPCRTDisplayControl> displayNotifier = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayNotifier.Ptr.RepaintWindow();
            }
        }

        /// <summary>
        /// Forwards a window move notice to the engine.
        /// </summary>
        public static void NotifyWindowPositionChanged(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (AutoComPtr<INMPCRTDisplayControl> displayNotifier = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayNotifier.Ptr.MoveWindow();
            }
        }

        /// <summary>
        /// Forwards a window resize notice to the engine.
        /// </summary>
        public static void NotifyResizeWindow(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            using (AutoComPtr<INMPCRTDisplayControl> displayNotifier = mediaPlayback.RequestRuntimeControlInterface<INMPCRTDisplayControl>())
            {
                displayNotifier.Ptr.ResizeWindow();
            }
        }

        /// <summary>
        /// Treats the player as being in a menu when the menu-selection interface says so or,
        /// failing that, when navigation reports at least one button, e.g. 0 buttons gives false
        /// and 3 gives true. Any failure returns false. GetCurrentAudioCodecInfo uses this to
        /// decide whether audio elements must be present.
        /// </summary>
        public static bool IsMenuActive(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection> menuSelection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection>())
                {
                    if (!menuSelection.Ptr.IsInMenu())
                    {
                        // The navigation interface is requested only in the not-in-menu case, and
                        // both interfaces stay open together until this block ends.
                        using (AutoComPtr<INMPCRTNavigation> navigation = mediaPlayback.RequestRuntimeControlInterface<INMPCRTNavigation>())
                        {
                            return navigation.Ptr.NavigationGetButtonsCount() > 0;
                        }
                    }
                    return true;
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Resumes from a menu only when CanResume allows it; true means Resume was called, false
        /// means refused or failed.
        /// </summary>
        public static bool Resume(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    if (selection.Ptr.CanResume())
                    {
                        selection.Ptr.Resume();
                        return true;
                    }
                    return false;
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// The three CanSelect/CanReturn queries pass a fixed menu identifier to CanSelectMenu and
        /// map any failure to false.
        /// </summary>
        public static bool CanSelectRootMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    const string guid_menu_root = "NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}";
                    return selection.Ptr.CanSelectMenu(guid_menu_root);
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Title-menu counterpart of CanSelectRootMenu.
        /// </summary>
        public static bool CanSelectTitleMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    const string guid_menu_title = "NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}";
                    return selection.Ptr.CanSelectMenu(guid_menu_title);
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Return-menu counterpart of CanSelectRootMenu.
        /// </summary>
        public static bool CanReturnMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    const string guid_menu_return = "NMPC.Menu.Return..{C8E31A06-7833-43db-819C-6715E26585C2}";
                    return selection.Ptr.CanSelectMenu(guid_menu_return);
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Selects the root menu only when it can be selected and the player is not already in a
        /// menu, so calling it from inside any menu does nothing. Failures are traced and ignored.
        /// </summary>
        public static void GoToRootMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    const string guid_menu_root = "NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}";
                    if (selection.Ptr.CanSelectMenu(guid_menu_root))
                    {
                        if (!selection.Ptr.IsInMenu())
                        {
                            selection.Ptr.SelectMenu(guid_menu_root);
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }
        }

        /// <summary>
        /// Unlike GoToRootMenu this does not check IsInMenu, so the title menu is selected even
        /// from inside another menu.
        /// </summary>
        public static void GoToTitleMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    const string guid_menu_title = "NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}";
                    if (selection.Ptr.CanSelectMenu(guid_menu_title))
                    {
                        selection.Ptr.SelectMenu(guid_menu_title);
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }
        }

        /// <summary>
        /// Selects the return menu entry when allowed; otherwise, or on failure, nothing happens.
        /// </summary>
        public static void ReturnToMenu(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    const string guid_menu_return = "NMPC.Menu.Return..{C8E31A06-7833-43db-819C-6715E26585C2}";
                    if (selection.Ptr.CanSelectMenu(guid_menu_return))
                    {
                        selection.Ptr.SelectMenu(guid_menu_return);
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }
        }

        /// <summary>
        /// Query-only form of the check Resume makes before resuming; false on failure.
        /// </summary>
        public static bool CanResume(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    return selection.Ptr.CanResume();
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Scans the engine's menu list for the root menu identifier with a case-insensitive
        /// ordinal comparison. The list is wrapped in its own AutoComPtr, and GetCount is read
        /// again on every pass. An empty list or a failure returns false.
        /// </summary>
        public static bool IsRootMenuExisting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    using (AutoComPtr<INMCFConstStringList> listObj = new AutoComPtr<INMCFConstStringList>(selection.Ptr.GetMenuList()))
                    {
                        for (int index = 0; index < listObj.Ptr.GetCount(); ++index)
                        {
                            if (string.Compare(listObj.Ptr.GetItem(index), "NMPC.Menu.Root..{503EF12F-E217-473d-B539-826753F21355}", System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Same scan as IsRootMenuExisting, looking for the title menu identifier.
        /// </summary>
        public static bool IsTitleMenuExisting(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTMenuSelection2> selection = mediaPlayback.RequestRuntimeControlInterface<INMPCRTMenuSelection2>())
                {
                    using (AutoComPtr<INMCFConstStringList> listObj = new AutoComPtr<INMCFConstStringList>(selection.Ptr.GetMenuList()))
                    {
                        for (int index = 0; index < listObj.Ptr.GetCount(); ++index)
                        {
                            if (string.Compare(listObj.Ptr.GetItem(index), "NMPC.Menu.Title..{3BDAB908-FE51-418b-BBAE-4DBB0C3372B4}", System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }

        /// <summary>
        /// Builds a view over at most one VideoStreamInfo taken from the engine's current video
        /// stream. The coding is mapped by raw numeric value through Int32ConvertEnumType, so an
        /// engine value with no VideoCoding member of the same number becomes default(VideoCoding).
        /// </summary>
        public static ICollectionView GetVideoStreams(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            IList<VideoStreamInfo> streams = new List<VideoStreamInfo>();
            try
            {
                using (AutoComPtr<INMPCRTVideoCodecInfo> codecInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoCodecInfo>())
                {
                    using (AutoComPtr<INMPCRTVideoStreamInfo> streamInfo = new AutoComPtr<INMPCRTVideoStreamInfo>(codecInfo.Ptr.GetVideoStreamInfo()))
                    {
                        VideoStreamInfo item = new VideoStreamInfo();
                        var streamType = streamInfo.Ptr.GetStreamType();
                        item.Coding = ((int)streamType).Int32ConvertEnumType<VideoCoding>();
                        var size = streamInfo.Ptr.GetNativeResolution();
                        item.Resolution = new Size(size.cx, size.cy);
                        item.FrameRate = streamInfo.Ptr.GetStreamFrameRate();
                        item.OutputFrameRate = streamInfo.Ptr.GetPlaybackFrameRate();
                        streams.Add(item);
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);

            }

            // The view is always created with index 0, even when a failure left the list empty.
            return PlaybackEventHelper.GetNewView(streams, 0);
        }

        /// <summary>
        /// Converts an int to enum T when T defines a member with that value, otherwise returns
        /// default(T). Enum.IsDefined requires T to be an enum type, so any other T makes it throw.
        /// Example: a value 2 that T defines is formatted as "2" and parsed back to that member,
        /// while 99 with no member gives default(T), the zero value.
        /// </summary>
        public static T Int32ConvertEnumType<T>(this int source)
        {
            if (System.Enum.IsDefined(typeof(T), source))
            {
                // Formatting with InvariantCulture keeps the number text independent of the
                // current culture before Enum.Parse reads it back.
                return (T)System.Enum.Parse(typeof(T), source.ToString(CultureInfo.InvariantCulture));
            }
            return default(T);
        }

        /// <summary>
        /// Returns details of the current video stream, or null on failure. Unlike GetVideoStreams,
        /// MPEG2 and VC1 map directly to their VideoCoding members, and any other engine type is
        /// shifted by 11 before conversion, e.g. an engine value of 3 is looked up as 14 and
        /// becomes default(VideoCoding) if VideoCoding has no member 14.
        /// </summary>
        public static VideoStreamInfo? GetCurrentVideoStreamInfo(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTVideoCodecInfo> codecInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTVideoCodecInfo>())
                {
                    using (AutoComPtr<INMPCRTVideoStreamInfo> streamInfo = new AutoComPtr<INMPCRTVideoStreamInfo>(codecInfo.Ptr.GetVideoStreamInfo()))
                    {
                        VideoStreamInfo item = new VideoStreamInfo();
                        var streamType = streamInfo.Ptr.GetStreamType();
                        if (streamType == NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEO_STREAMTYPE_MPEG2)
                        {
                            item.Coding = VideoCoding.MPEG2;
                        }
                        else if (streamType == NMPC_VIDEOSTREAMINFO_STREAMTYPE.NMPC_VIDEO_STREAMTYPE_VC1)
                        {
                            item.Coding = VideoCoding.VC1;
                        }
                        else
                        {
                            item.Coding = ((int)streamType + 11).Int32ConvertEnumType<VideoCoding>();
                        }
                        // Native resolution comes from the stream itself; the frame rate is read
                        // once for the source stream and once for playback output.
                        var size = streamInfo.Ptr.GetNativeResolution();
                        item.Resolution = new Size(size.cx, size.cy);
                        item.FrameRate = streamInfo.Ptr.GetStreamFrameRate();
                        item.OutputFrameRate = streamInfo.Ptr.GetPlaybackFrameRate();
                        return item;
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return null;
            }
        }

        /// <summary>
        /// Lists the primary audio elements as AudioStreamInfo items in a view positioned at the
        /// engine's current element. With no elements the index stays -1 and the list is empty. The
        /// list is declared outside the try, so a failure partway through still returns the items
        /// read so far, with the current index already set.
        /// </summary>
        public static ICollectionView GetAudioStreams(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            int currentElement = -1;
            IList<AudioStreamInfo> streams = new List<AudioStreamInfo>();
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                {
                    const string GUID_ELEMENT_SELECTION_AUDIOPRIMARY = "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}";
                    using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(GUID_ELEMENT_SELECTION_AUDIOPRIMARY)))
                    {
                        int count = selection.Ptr.GetElementCount();
                        if (count > 0)
                        {
                            currentElement = selection.Ptr.GetCurrentElement();
                            for (int index = 0; index < count; ++index)
                            {
                                using (AutoComPtr<INMPCRTElementInfo> elemInfo = new AutoComPtr<INMPCRTElementInfo>(selection.Ptr.GetElementInfo(index)))
                                {
                                    AudioStreamInfo item = new AudioStreamInfo();
                                    // The language read has its own try so a missing language code
                                    // does not drop the stream; if it throws, lang stays empty.
                                    // The description and channel-count reads are not guarded this
                                    // way, so their failures end the whole enumeration.
                                    string lang = "";
                                    try
                                    {
                                        lang = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_ISO639_CODE) as string;
                                    }
                                    catch (System.Exception exp)
                                    {
                                        MHStackTrace.Instance.Trace(exp);
                                    }
                                    string format = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_DESCRIPTION) as string;
                                    // Channel count defaults to 2 when the value is missing or not
                                    // a whole number: data 6 gives "6" and parses to 6, while null
                                    // or text such as "5.1" leaves 2.
                                    int channelCount = 2;
                                    object data = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_CHANNEL_COUNT);
                                    if (data != null)
                                    {
                                        if (!int.TryParse(data.ToString(), out channelCount))
                                        {
                                            channelCount = 2;
                                        }
                                    }
                                    item.LanguageId = lang;
                                    item.AudioFormat = format;
                                    item.ChannelCount = channelCount;
                                    streams.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);

            }

            return PlaybackEventHelper.GetNewView(streams, currentElement);
        }

        /// <summary>
        /// Describes the current audio codec's input and output, or returns null. Outside a menu it
        /// first requires at least one primary audio element; inside a menu it skips that check. It
        /// then returns null unless the engine reports that a last-checked audio stream type
        /// exists. Channel counts come from counting bits in each channel mask.
        /// </summary>
        public static AudioCodecInfo? GetCurrentAudioCodecInfo(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                if (!mediaPlayback.IsMenuActive())
                {
                    using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                    {
                        const string GUID_ELEMENT_SELECTION_AUDIOPRIMARY = "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}";
                        using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(GUID_ELEMENT_SELECTION_AUDIOPRIMARY)))
                        {
                            if (selection.Ptr.GetElementCount() <= 0)
                            {
                                return null;
                            }
                        }
                    }
                }
                NMPC_AUDIOSTREAMINFO_STREAMTYPE sType;
                bool exists;
                // The availability check runs in its own block, so its interface is let go before
                // the codec-info interface is requested.
                using (AutoComPtr<INMPCRTAudioCodecAvailabilityInfo> checker = mediaPlayback.RequestRuntimeControlInterface<INMPCRTAudioCodecAvailabilityInfo>())
                {
                    checker.Ptr.GetLastCheckedAudioStreamType(out sType, out exists);
                    if (!exists)
                    {
                        return null;
                    }
                }
                using (AutoComPtr<INMPCRTAudioCodecInfo> codecInfo = mediaPlayback.RequestRuntimeControlInterface<INMPCRTAudioCodecInfo>())
                {

                    AudioCodecInfo item = new AudioCodecInfo();

                    using (AutoComPtr<INMPCRTAudioStreamInfo> source = new AutoComPtr<INMPCRTAudioStreamInfo>(codecInfo.Ptr.GetSourceAudioStreamInfo()))
                    {
                        item.InputBitrate = source.Ptr.GetBitRate();
                        int channelMask1 = source.Ptr.GetChannelMask();
                        item.InputChannelCount = GetChannelCount(channelMask1);

                        NMPC_AUDIOSTREAMINFO_STREAMTYPE type = source.Ptr.GetStreamType();
                        // Output coding is copied from the source stream type; the output stream
                        // info read below contributes only channel count and bit rate.
                        item.InputAudioCoding = item.OutputAudioCoding = ((int)type).Int32ConvertEnumType<AudioCoding>();
                    }

                    using (AutoComPtr<INMPCRTAudioStreamInfo> target = new AutoComPtr<INMPCRTAudioStreamInfo>(codecInfo.Ptr.GetOutputAudioStreamInfo()))
                    {
                        int channelMask2 = target.Ptr.GetChannelMask();
                        item.OutputChannelCount =  GetChannelCount(channelMask2);
                        item.OutputBitrate = target.Ptr.GetBitRate();
                    }

                    return item;
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return null;
            }
        }

        /// <summary>
        /// Counts set bits in a channel mask: 0x3 gives 2, 0x3F gives 6, 0x63F gives 8. Zero
        /// returns 0, and a negative mask (top bit set) skips the loop and also returns 0.
        /// </summary>
        private static int GetChannelCount(int channelMask)
        {
            int count = 0;
            while (channelMask > 0)
            {
                // Adds the lowest bit, then shifts right; for 0x3F the loop runs six times and
                // adds 1 each time.
                count += channelMask & 1;
                channelMask >>= 1;
            }

            return count;
        }

        /// <summary>
        /// Same pattern as GetAudioStreams for the primary subpicture selection, collecting a
        /// language code and a code extension per element. An empty selection gives an empty list
        /// and index -1, and a failure keeps the items read so far.
        /// </summary>
        public static ICollectionView GetSubtitleStreams(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            IList<SubtitleInfo> streams = new List<SubtitleInfo>();
            int currentIndex = -1;
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                {
                    const string GUID_ELEMENT_SELECTION_SUBTITLEPRIMARY = "NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}";
                    using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(GUID_ELEMENT_SELECTION_SUBTITLEPRIMARY)))
                    {
                        int count = selection.Ptr.GetElementCount();
                        if (count > 0)
                        {
                            currentIndex = selection.Ptr.GetCurrentElement();

                            for (int index = 0; index < count; ++index)
                            {
                                using (AutoComPtr<INMPCRTElementInfo> elemInfo = new AutoComPtr<INMPCRTElementInfo>(selection.Ptr.GetElementInfo(index)))
                                {
                                    SubtitleInfo item = new SubtitleInfo();
                                    string lang = "";
                                    string extend = "";
                                    // Both reads share one try: if the language read throws, the
                                    // extension is never read and both stay empty; if only the
                                    // extension read throws, the language already read is kept.
                                    try
                                    {
                                        lang = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_ISO639_CODE) as string;
                                        extend = elemInfo.Ptr.GetValue(NMPC_ELEMENTINFO_VALUE_TYPE.NMPC_ELEMENTINFO_VALUE_CODE_EXTENSION) as string;
                                    }
                                    catch (System.Exception exp)
                                    {
                                        MHStackTrace.Instance.Trace(exp);
                                    }
                                    item.LanguageId = lang;
                                    item.LanguageExtend = extend;
                                    streams.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return PlaybackEventHelper.GetNewView(streams, currentIndex);
        }

        /// <summary>
        /// Lists camera angles from the angles element selection, taking each element's description
        /// as its name. The view is positioned at the current angle, or -1 when there are none or
        /// the calls fail.
        /// </summary>
        public static ICollectionView GetAngles(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            int currentAngle = -1;
            IList<AngleInfo> angleInfos = new List<AngleInfo>();
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = mediaPlayback.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>())
                {
                    const string GUID_ELEMENT_SELECTION_ANGLES = "NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}";
                    using (AutoComPtr<INMPCRTElementSelection> angles = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection(GUID_ELEMENT_SELECTION_ANGLES)))
                    {
                        int count = angles.Ptr.GetElementCount();
                        if (count > 0)
                        {
                            currentAngle = angles.Ptr.GetCurrentElement();
                            for (int index = 0; index < count; ++index)
                            {
                                AngleInfo angleInfo = new AngleInfo();
                                string desc = angles.Ptr.GetElementDescription(index);
                                angleInfo.AngleName = desc;
                                angleInfos.Add(angleInfo);
                            }
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
            }

            return PlaybackEventHelper.GetNewView(angleInfos, currentAngle);
        }

        /// <summary>
        /// Captures the playback position as a Bookmark. A global memory block backs a COM stream,
        /// the engine serializes the bookmark into it, the stream is rewound, and the media ID is
        /// read. Exceptions are not caught here, but the finally block still releases the raw
        /// stream pointer.
        /// </summary>
        public static Bookmark CreateBookmarksAtCurrentPosition(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            Bookmark bookmark = new Bookmark();

            System.IntPtr pStream = System.IntPtr.Zero;
            try
            {
                IStream moniker = null;
                // 1024 * 4 gives a 4096-byte initial block.
                const uint totalBytes = 1024 * 4;
                // Passing true asks the stream to free its memory block when the stream itself is
                // finally released.
                NativeMethods.CreateStreamOnHGlobal(System.Runtime.InteropServices.Marshal.AllocHGlobal((int)totalBytes), true, out pStream);
                if (pStream != System.IntPtr.Zero)
                {
                    // The managed IStream is what goes into the bookmark; the raw pointer is kept
                    // only so the finally block can release it.
                    moniker = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pStream) as IStream;

                }
                string guid = "";
                using (AutoComPtr<INMPCRTBookmark> bookmarkPtr = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
                {
                    bookmarkPtr.Ptr.BookmarkSerializeToStream(moniker);
                    // Rewinding to offset 0 lets a later reader such as
                    // BookmarkUnserializeFromStream start at the beginning instead of after the
                    // written data.
                    moniker.Seek(0, (int)System.IO.SeekOrigin.Begin, System.IntPtr.Zero);

                    guid = bookmarkPtr.Ptr.BookmarkGetMediaID();
                }
                // An empty media ID means the stream is not kept and an empty Bookmark is
                // returned, even though data may already have been written.
                if (guid.Length > 0)
                {
                    bookmark.MediaId = guid;
                    bookmark.BookmarkStream = moniker;
                }
            }
            finally
            {
                // Releases the reference returned by CreateStreamOnHGlobal; the IStream stored in
                // the bookmark is reached through the managed wrapper made earlier.
                if (pStream != System.IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.Release(pStream);
                    pStream = System.IntPtr.Zero;
                }
            }

            return bookmark;
        }

        /// <summary>
        /// Returns the engine's media ID for the current media, or an empty string on failure, the
        /// same value CreateBookmarksAtCurrentPosition treats as no bookmark.
        /// </summary>
        public static string BookmarkGetMediaID(this NMPCAdvancedMediaPlaybackClass mediaPlayback)
        {
            try
            {
                using (AutoComPtr<INMPCRTBookmark> bookmarkPtr = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
                {

                    return bookmarkPtr.Ptr.BookmarkGetMediaID();
                }
            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return "";

            }
        }

        /// <summary>
        /// Restores a position from a bookmark stream; CreateBookmarksAtCurrentPosition rewinds its
        /// stream to offset 0 for this read. No try, so engine failures reach the caller.
        /// </summary>
        public static void BookmarkUnserializeFromStream(this NMPCAdvancedMediaPlaybackClass mediaPlayback, IStream stream)
        {
            using (AutoComPtr<INMPCRTBookmark> bookmarkPtr = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
            {
                bookmarkPtr.Ptr.BookmarkUnserializeFromStream(stream);

            }
        }

        /// <summary>
        /// Writes the current position into a caller-supplied stream and leaves the stream where
        /// writing ended, without rewinding; no try.
        /// </summary>
        public static void BookmarkSerializeToStream(this NMPCAdvancedMediaPlaybackClass mediaPlayback, IStream stream)
        {
            using (AutoComPtr<INMPCRTBookmark> bookmarkPtr = mediaPlayback.RequestRuntimeControlInterface<INMPCRTBookmark>())
            {
                bookmarkPtr.Ptr.BookmarkSerializeToStream(stream);
            }
        }

        /// <summary>
        /// Writes Mute only when it differs from the request, so repeated calls leave the engine
        /// untouched. Returns true once the state matches the request, false on any failure.
        /// </summary>
        public static bool SetMute(this NMPCAdvancedMediaPlaybackClass mediaPlayback, bool isMute)
        {
            try
            {
                using (AutoComPtr<INMPCSABasicAudio> basicAudio = mediaPlayback.RequestSettingsInterface<INMPCSABasicAudio>())
                {
                    if (basicAudio.Ptr.Mute != isMute)
                    {
                        basicAudio.Ptr.Mute = isMute;
                    }
                    return true;
                }

            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;
            }
        }
        /// <summary>
        /// Applies the volume only inside the engine's inclusive Volume_Min..Volume_Max range;
        /// other values are rejected, not clamped, e.g. with a 0 to 100 range 100 is applied and
        /// 100.5 returns false with the volume unchanged.
        /// </summary>
        public static bool ChangeVolume(this NMPCAdvancedMediaPlaybackClass mediaPlayback, double vol)
        {
            try
            {
                using (AutoComPtr<INMPCSABasicAudio> basicAudio = mediaPlayback.RequestSettingsInterface<INMPCSABasicAudio>())
                {
                    if (vol >= basicAudio.Ptr.Volume_Min && vol <= basicAudio.Ptr.Volume_Max)
                    {
                        basicAudio.Ptr.Volume = vol;
                        return true;
                    }
                    return false;
                }

            }
            catch (System.Exception exp)
            {
                MHStackTrace.Instance.Trace(exp);
                return false;

            }
        }
    }
}
