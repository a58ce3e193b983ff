namespace ObvoRio.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(ObvoRio.Common.AppConfigProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsHardwareDeinterlacingEnabled {
            get {
                return ((bool)(this["IsHardwareDeinterlacingEnabled"]));
            }
            set {
                this["IsHardwareDeinterlacingEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsHardwareAccelerationOn {
            get {
                return ((bool)(this["IsHardwareAccelerationOn"]));
            }
            set {
                this["IsHardwareAccelerationOn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GAClientId {
            get {
                return ((string)(this["GAClientId"]));
            }
            set {
                this["GAClientId"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("450")]
        public int GASessionCount {
            get {
                return ((int)(this["GASessionCount"]));
            }
            set {
                this["GASessionCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GALastDataCollectTime {
            get {
                return ((string)(this["GALastDataCollectTime"]));
            }
            set {
                this["GALastDataCollectTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsShowClosingMainWindow {
            get {
                return ((bool)(this["IsShowClosingMainWindow"]));
            }
            set {
                this["IsShowClosingMainWindow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsSettingUpgraded {
            get {
                return ((bool)(this["IsSettingUpgraded"]));
            }
            set {
                this["IsSettingUpgraded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsEnableAudioPostProcessing {
            get {
                return ((bool)(this["IsEnableAudioPostProcessing"]));
            }
            set {
                this["IsEnableAudioPostProcessing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsShowBalloonTip {
            get {
                return ((bool)(this["IsShowBalloonTip"]));
            }
            set {
                this["IsShowBalloonTip"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAudioPostProcessingDisabled {
            get {
                return ((bool)(this["IsAudioPostProcessingDisabled"]));
            }
            set {
                this["IsAudioPostProcessingDisabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PlayerHardwareAcceleration {
            get {
                return ((bool)(this["PlayerHardwareAcceleration"]));
            }
            set {
                this["PlayerHardwareAcceleration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsOSDEnabled {
            get {
                return ((bool)(this["IsOSDEnabled"]));
            }
            set {
                this["IsOSDEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VideoTuner_HD_Upscale {
            get {
                return ((bool)(this["VideoTuner_HD_Upscale"]));
            }
            set {
                this["VideoTuner_HD_Upscale"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VideoTuner_Framerate_Optimization {
            get {
                return ((bool)(this["VideoTuner_Framerate_Optimization"]));
            }
            set {
                this["VideoTuner_Framerate_Optimization"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VideoTuner_Auto_Color {
            get {
                return ((bool)(this["VideoTuner_Auto_Color"]));
            }
            set {
                this["VideoTuner_Auto_Color"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFitToScreenAutoStartEnabled {
            get {
                return ((bool)(this["IsFitToScreenAutoStartEnabled"]));
            }
            set {
                this["IsFitToScreenAutoStartEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Setting {
            get {
                return ((string)(this["Setting"]));
            }
            set {
                this["Setting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OriginalAspectRatio")]
        public global::ObvoRio.Helper.PlayerRenderingMode PlayerRenderingMode {
            get {
                return ((global::ObvoRio.Helper.PlayerRenderingMode)(this["PlayerRenderingMode"]));
            }
            set {
                this["PlayerRenderingMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UseWindowsAudioSettings")]
        public global::ObvoRio.Helper.AudioOutputMode AudioOutputMode {
            get {
                return ((global::ObvoRio.Helper.AudioOutputMode)(this["AudioOutputMode"]));
            }
            set {
                this["AudioOutputMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        public global::ObvoRio.Helper.DynamicRangeControlType DynamicRangeControl {
            get {
                return ((global::ObvoRio.Helper.DynamicRangeControlType)(this["DynamicRangeControl"]));
            }
            set {
                this["DynamicRangeControl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double CompressionLevel {
            get {
                return ((double)(this["CompressionLevel"]));
            }
            set {
                this["CompressionLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Adaptive")]
        public global::ObvoRio.Helper.PlayerDeinterlacingMode PlayerDeinterlacingMode {
            get {
                return ((global::ObvoRio.Helper.PlayerDeinterlacingMode)(this["PlayerDeinterlacingMode"]));
            }
            set {
                this["PlayerDeinterlacingMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseCultureLanguageForSubtitle {
            get {
                return ((bool)(this["UseCultureLanguageForSubtitle"]));
            }
            set {
                this["UseCultureLanguageForSubtitle"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastVersion {
            get {
                return ((string)(this["LastVersion"]));
            }
            set {
                this["LastVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowPromotion {
            get {
                return ((bool)(this["ShowPromotion"]));
            }
            set {
                this["ShowPromotion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000")]
        public double SeekInterval {
            get {
                return ((double)(this["SeekInterval"]));
            }
            set {
                this["SeekInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsPlaybackWithHDR {
            get {
                return ((bool)(this["IsPlaybackWithHDR"]));
            }
            set {
                this["IsPlaybackWithHDR"] = value;
            }
        }
    }
}
