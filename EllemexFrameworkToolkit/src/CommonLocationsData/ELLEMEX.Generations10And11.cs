namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    internal static partial class ELLEMEX
    {
        /// <summary>Serie 11</summary>
        public static partial class GENERATION_id11
        {
            /// <summary>Ellemex 12</summary>
            public static partial class PRODUCT_LINE_Ellemex12Suite
            {
                /// <summary>Ellemex CoverDesigner</summary>
                public static class APPLICATION_id128
                {
                    /// <summary>128</summary>
                    public static string id { get { return @"128"; } }

                    /// <summary>EllemexCoverDesigner</summary>
                    public static string name { get { return @"EllemexCoverDesigner"; } }

                    /// <summary>Ellemex 12\Ellemex CoverDesigner</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex CoverDesigner"; } }

                    /// <summary>Ellemex 12\Ellemex CoverDesigner</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex CoverDesigner"; } }
                }

                /// <summary>Ellemex Express</summary>
                public static class APPLICATION_id129
                {
                    /// <summary>129</summary>
                    public static string id { get { return @"129"; } }

                    /// <summary>EllemexExpress</summary>
                    public static string name { get { return @"EllemexExpress"; } }

                    /// <summary>Ellemex 12\Ellemex Express</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex Express"; } }

                    /// <summary>Ellemex 12\Ellemex Express</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Express"; } }
                }

                /// <summary>Ellemex Vision</summary>
                public static class APPLICATION_id130
                {
                    /// <summary>130</summary>
                    public static string id { get { return @"130"; } }

                    /// <summary>EllemexVision</summary>
                    public static string name { get { return @"EllemexVision"; } }

                    /// <summary>Ellemex 12\Ellemex Vision</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex Vision"; } }

                    /// <summary>Ellemex 12\Ellemex Vision</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Vision"; } }
                }

                /// <summary>Ellemex Recode</summary>
                public static class APPLICATION_id131
                {
                    /// <summary>131</summary>
                    public static string id { get { return @"131"; } }

                    /// <summary>EllemexRecode</summary>
                    public static string name { get { return @"EllemexRecode"; } }

                    /// <summary>Ellemex 12\Ellemex Recode</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex Recode"; } }

                    /// <summary>Ellemex 12\Ellemex Recode</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Recode"; } }
                }

                /// <summary>Ellemex RescueAgent</summary>
                public static class APPLICATION_id132
                {
                    /// <summary>132</summary>
                    public static string id { get { return @"132"; } }

                    /// <summary>EllemexRescueAgent</summary>
                    public static string name { get { return @"EllemexRescueAgent"; } }

                    /// <summary>Ellemex 12\Ellemex Toolkit\Ellemex RescueAgent</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex Toolkit\Ellemex RescueAgent"; } }

                    /// <summary>Ellemex 12\Ellemex Toolkit\Ellemex RescueAgent</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Toolkit\Ellemex RescueAgent"; } }
                }

                /// <summary>Welcome to Ellemex 12</summary>
                public static class APPLICATION_id133
                {
                    /// <summary>133</summary>
                    public static string id { get { return @"133"; } }

                    /// <summary>WelcomeToEllemex</summary>
                    public static string name { get { return @"WelcomeToEllemex"; } }

                    /// <summary>Ellemex 12\Ellemex Welcome</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex Welcome"; } }

                    /// <summary>Ellemex 12\Ellemex Welcome</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Welcome"; } }
                }

                /// <summary>Ellemex WaveEditor</summary>
                public static class APPLICATION_id137
                {
                    /// <summary>137</summary>
                    public static string id { get { return @"137"; } }

                    /// <summary>EllemexWaveEditor</summary>
                    public static string name { get { return @"EllemexWaveEditor"; } }

                    /// <summary>Ellemex 12\Ellemex WaveEditor</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex WaveEditor"; } }

                    /// <summary>Ellemex 12\Ellemex WaveEditor</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex WaveEditor"; } }
                }

                /// <summary>Ellemex BurnRights</summary>
                public static class APPLICATION_id138
                {
                    /// <summary>138</summary>
                    public static string id { get { return @"138"; } }

                    /// <summary>EllemexBurnRights</summary>
                    public static string name { get { return @"EllemexBurnRights"; } }

                    /// <summary>Ellemex 12\Ellemex BurnRights</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex BurnRights"; } }

                    /// <summary>Ellemex 12\Ellemex Toolkit\Ellemex BurnRights</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Toolkit\Ellemex BurnRights"; } }
                }

                /// <summary>Ellemex SoundTrax</summary>
                public static class APPLICATION_id139
                {
                    /// <summary>139</summary>
                    public static string id { get { return @"139"; } }

                    /// <summary>EllemexSoundTrax</summary>
                    public static string name { get { return @"EllemexSoundTrax"; } }

                    /// <summary>Ellemex 12\Ellemex SoundTrax</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex SoundTrax"; } }

                    /// <summary>Ellemex 12\Ellemex SoundTrax</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex SoundTrax"; } }
                }

                /// <summary>Ellemex Launcher</summary>
                public static class APPLICATION_id142
                {
                    /// <summary>142</summary>
                    public static string id { get { return @"142"; } }

                    /// <summary>EllemexLauncher</summary>
                    public static string name { get { return @"EllemexLauncher"; } }

                    /// <summary>Ellemex 12\Ellemex Launcher</summary>
                    public static string subkey { get { return @"Ellemex 12\Ellemex Launcher"; } }

                    /// <summary>Ellemex 12\Ellemex Launcher</summary>
                    public static string folder { get { return @"Ellemex 12\Ellemex Launcher"; } }
                }
            }

            /// <summary>EllemexEZ</summary>
            public static class PRODUCT_LINE_EllemexEZ
            {
                /// <summary>2</summary>
                public static string id { get { return @"2"; } }

                /// <summary>EllemexEZ</summary>
                public static string name { get { return @"EllemexEZ"; } }

                /// <summary>PATH</summary>
                public static class FOLDERS
                {
                    /// <summary>Ellemex</summary>
                    public static string ALLUSERS { get { return @"Ellemex"; } }

                    /// <summary>Ellemex</summary>
                    public static string CURRENTUSER { get { return @"Ellemex"; } }

                    /// <summary>Ellemex\Shared</summary>
                    public static string SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }

                    /// <summary>Ellemex\Shared</summary>
                    public static string SHARED_FOR_GENERATION { get { return @"Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Shared"; } }

                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Shared"; } }

                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\EllemexEZ\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\EllemexEZ\Shared"; } }

                    /// <summary>Software\Ellemex\EllemexEZ\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\EllemexEZ\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>Software\Ellemex\EllemexEZ\Installation</summary>
                    public static string HKLM { get { return @"Software\Ellemex\EllemexEZ\Installation"; } }

                    /// <summary>Software\Ellemex\EllemexEZ\Installation</summary>
                    public static string HKCU { get { return @"Software\Ellemex\EllemexEZ\Installation"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\EllemexEZ</summary>
                    public static string HKLM { get { return @"Software\Ellemex\EllemexEZ"; } }

                    /// <summary>Software\Ellemex\EllemexEZ</summary>
                    public static string HKCU { get { return @"Software\Ellemex\EllemexEZ"; } }
                }

                /// <summary>Kwik Media</summary>
                public static class APPLICATION_id87
                {
                    /// <summary>87</summary>
                    public static string id { get { return @"87"; } }

                    /// <summary>KwikMedia</summary>
                    public static string name { get { return @"KwikMedia"; } }

                    /// <summary>Kwik Media</summary>
                    public static string subkey { get { return @"Kwik Media"; } }

                    /// <summary>Kwik Media</summary>
                    public static string folder { get { return @"Kwik Media"; } }
                }

                /// <summary>Kwik Media Client</summary>
                public static class APPLICATION_id144
                {
                    /// <summary>144</summary>
                    public static string id { get { return @"144"; } }

                    /// <summary>KwikMediaClient</summary>
                    public static string name { get { return @"KwikMediaClient"; } }

                    /// <summary>Kwik Media Client</summary>
                    public static string subkey { get { return @"Kwik Media Client"; } }

                    /// <summary>Kwik Media Client</summary>
                    public static string folder { get { return @"Kwik Media Client"; } }
                }
            }

            /// <summary>Ellemex 11</summary>
            public static class PRODUCT_LINE_Ellemex11Suite
            {
                /// <summary>1024</summary>
                public static string id { get { return @"1024"; } }

                /// <summary>Ellemex11Suite</summary>
                public static string name { get { return @"Ellemex11Suite"; } }

                /// <summary>PATH</summary>
                public static class FOLDERS
                {
                    /// <summary>Ellemex\Ellemex 11</summary>
                    public static string ALLUSERS { get { return @"Ellemex\Ellemex 11"; } }

                    /// <summary>Ellemex\Ellemex 11</summary>
                    public static string CURRENTUSER { get { return @"Ellemex\Ellemex 11"; } }

                    /// <summary>Ellemex\Shared</summary>
                    public static string SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }

                    /// <summary>Ellemex\Ellemex 11\Shared</summary>
                    public static string SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 11\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Shared"; } }

                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>Software\Ellemex\Ellemex 11\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 11\Shared"; } }

                    /// <summary>Software\Ellemex\Ellemex 11\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 11\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\Ellemex 11\Ellemex11Suite\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 11\Ellemex11Suite\Shared"; } }

                    /// <summary>Software\Ellemex\Ellemex 11\Ellemex11Suite\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 11\Ellemex11Suite\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>Software\Ellemex\Ellemex 11\Installation</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 11\Installation"; } }

                    /// <summary>Software\Ellemex\Ellemex 11\Installation</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 11\Installation"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\Ellemex 11</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 11"; } }

                    /// <summary>Software\Ellemex\Ellemex 11</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 11"; } }
                }

                /// <summary>Ellemex BackItUp</summary>
                public static class APPLICATION_id3
                {
                    /// <summary>3</summary>
                    public static string id { get { return @"3"; } }

                    /// <summary>EllemexBackItUp</summary>
                    public static string name { get { return @"EllemexBackItUp"; } }

                    /// <summary>Ellemex BackItUp</summary>
                    public static string subkey { get { return @"Ellemex BackItUp"; } }

                    /// <summary>Ellemex BackItUp</summary>
                    public static string folder { get { return @"Ellemex BackItUp"; } }
                }

                /// <summary>Ellemex Burning ROM</summary>
                public static class APPLICATION_id4
                {
                    /// <summary>4</summary>
                    public static string id { get { return @"4"; } }

                    /// <summary>EllemexBurningROM</summary>
                    public static string name { get { return @"EllemexBurningROM"; } }

                    /// <summary>Ellemex Burning ROM</summary>
                    public static string subkey { get { return @"Ellemex Burning ROM"; } }

                    /// <summary>Ellemex Burning ROM</summary>
                    public static string folder { get { return @"Ellemex Burning ROM"; } }
                }

                /// <summary>Ellemex CoverDesigner</summary>
                public static class APPLICATION_id5
                {
                    /// <summary>5</summary>
                    public static string id { get { return @"5"; } }

                    /// <summary>EllemexCoverDesigner</summary>
                    public static string name { get { return @"EllemexCoverDesigner"; } }

                    /// <summary>Ellemex CoverDesigner</summary>
                    public static string subkey { get { return @"Ellemex CoverDesigner"; } }

                    /// <summary>Ellemex CoverDesigner</summary>
                    public static string folder { get { return @"Ellemex CoverDesigner"; } }
                }

                /// <summary>Ellemex Express</summary>
                public static class APPLICATION_id6
                {
                    /// <summary>6</summary>
                    public static string id { get { return @"6"; } }

                    /// <summary>EllemexExpress</summary>
                    public static string name { get { return @"EllemexExpress"; } }

                    /// <summary>Ellemex Express</summary>
                    public static string subkey { get { return @"Ellemex Express"; } }

                    /// <summary>Ellemex Express</summary>
                    public static string folder { get { return @"Ellemex Express"; } }
                }

                /// <summary>Ellemex Recode</summary>
                public static class APPLICATION_id12
                {
                    /// <summary>12</summary>
                    public static string id { get { return @"12"; } }

                    /// <summary>EllemexRecode</summary>
                    public static string name { get { return @"EllemexRecode"; } }

                    /// <summary>Ellemex Recode</summary>
                    public static string subkey { get { return @"Ellemex Recode"; } }

                    /// <summary>Ellemex Recode</summary>
                    public static string folder { get { return @"Ellemex Recode"; } }
                }

                /// <summary>Ellemex SoundTrax</summary>
                public static class APPLICATION_id14
                {
                    /// <summary>14</summary>
                    public static string id { get { return @"14"; } }

                    /// <summary>EllemexSoundTrax</summary>
                    public static string name { get { return @"EllemexSoundTrax"; } }

                    /// <summary>Ellemex SoundTrax</summary>
                    public static string subkey { get { return @"Ellemex SoundTrax"; } }

                    /// <summary>Ellemex SoundTrax</summary>
                    public static string folder { get { return @"Ellemex SoundTrax"; } }
                }

                /// <summary>Ellemex StartSmart</summary>
                public static class APPLICATION_id15
                {
                    /// <summary>15</summary>
                    public static string id { get { return @"15"; } }

                    /// <summary>EllemexStartSmart</summary>
                    public static string name { get { return @"EllemexStartSmart"; } }

                    /// <summary>Ellemex StartSmart</summary>
                    public static string subkey { get { return @"Ellemex StartSmart"; } }

                    /// <summary>Ellemex StartSmart</summary>
                    public static string folder { get { return @"Ellemex StartSmart"; } }
                }

                /// <summary>Ellemex Vision</summary>
                public static class APPLICATION_id16
                {
                    /// <summary>16</summary>
                    public static string id { get { return @"16"; } }

                    /// <summary>EllemexVision</summary>
                    public static string name { get { return @"EllemexVision"; } }

                    /// <summary>Ellemex Vision</summary>
                    public static string subkey { get { return @"Ellemex Vision"; } }

                    /// <summary>Ellemex Vision</summary>
                    public static string folder { get { return @"Ellemex Vision"; } }
                }

                /// <summary>Ellemex WaveEditor</summary>
                public static class APPLICATION_id17
                {
                    /// <summary>17</summary>
                    public static string id { get { return @"17"; } }

                    /// <summary>EllemexWaveEditor</summary>
                    public static string name { get { return @"EllemexWaveEditor"; } }

                    /// <summary>Ellemex WaveEditor</summary>
                    public static string subkey { get { return @"Ellemex WaveEditor"; } }

                    /// <summary>Ellemex WaveEditor</summary>
                    public static string folder { get { return @"Ellemex WaveEditor"; } }
                }

                /// <summary>Ellemex RescueAgent</summary>
                public static class APPLICATION_id21
                {
                    /// <summary>21</summary>
                    public static string id { get { return @"21"; } }

                    /// <summary>EllemexRescueAgent</summary>
                    public static string name { get { return @"EllemexRescueAgent"; } }

                    /// <summary>Ellemex Toolkit\Ellemex RescueAgent</summary>
                    public static string subkey { get { return @"Ellemex Toolkit\Ellemex RescueAgent"; } }

                    /// <summary>Ellemex Toolkit\Ellemex RescueAgent</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex RescueAgent"; } }
                }

                /// <summary>Ellemex BurnRights</summary>
                public static class APPLICATION_id22
                {
                    /// <summary>22</summary>
                    public static string id { get { return @"22"; } }

                    /// <summary>EllemexBurnRights</summary>
                    public static string name { get { return @"EllemexBurnRights"; } }

                    /// <summary>Ellemex BurnRights</summary>
                    public static string subkey { get { return @"Ellemex BurnRights"; } }

                    /// <summary>Ellemex Toolkit\Ellemex BurnRights</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex BurnRights"; } }
                }

                /// <summary>Ellemex CopyGadget</summary>
                public static class APPLICATION_id50
                {
                    /// <summary>50</summary>
                    public static string id { get { return @"50"; } }

                    /// <summary>EllemexDiscCopyGadget</summary>
                    public static string name { get { return @"EllemexDiscCopyGadget"; } }

                    /// <summary>Ellemex CopyGadget</summary>
                    public static string subkey { get { return @"Ellemex CopyGadget"; } }

                    /// <summary>Ellemex CopyGadget</summary>
                    public static string folder { get { return @"Ellemex CopyGadget"; } }
                }

                /// <summary>Ellemex Test</summary>
                public static class APPLICATION_id56
                {
                    /// <summary>56</summary>
                    public static string id { get { return @"56"; } }

                    /// <summary>EllemexTest</summary>
                    public static string name { get { return @"EllemexTest"; } }

                    /// <summary>Ellemex Test</summary>
                    public static string subkey { get { return @"Ellemex Test"; } }

                    /// <summary>Ellemex Test</summary>
                    public static string folder { get { return @"Ellemex Test"; } }
                }

                /// <summary>Ellemex License</summary>
                public static class APPLICATION_id61
                {
                    /// <summary>61</summary>
                    public static string id { get { return @"61"; } }

                    /// <summary>EllemexLicense</summary>
                    public static string name { get { return @"EllemexLicense"; } }

                    /// <summary>Ellemex License</summary>
                    public static string subkey { get { return @"Ellemex License"; } }

                    /// <summary>Ellemex License</summary>
                    public static string folder { get { return @"Ellemex License"; } }
                }

                /// <summary>Ellemex ControlCenter</summary>
                public static class APPLICATION_id63
                {
                    /// <summary>63</summary>
                    public static string id { get { return @"63"; } }

                    /// <summary>EllemexControlCenter</summary>
                    public static string name { get { return @"EllemexControlCenter"; } }

                    /// <summary>Ellemex ControlCenter</summary>
                    public static string subkey { get { return @"Ellemex ControlCenter"; } }

                    /// <summary>Ellemex ControlCenter</summary>
                    public static string folder { get { return @"Ellemex ControlCenter"; } }
                }

                /// <summary>Ellemex Ask Toolbar</summary>
                public static class APPLICATION_id75
                {
                    /// <summary>75</summary>
                    public static string id { get { return @"75"; } }

                    /// <summary>EllemexAskToolbar</summary>
                    public static string name { get { return @"EllemexAskToolbar"; } }

                    /// <summary>Ellemex Ask Toolbar</summary>
                    public static string subkey { get { return @"Ellemex Ask Toolbar"; } }

                    /// <summary>Ellemex Ask Toolbar</summary>
                    public static string folder { get { return @"Ellemex Ask Toolbar"; } }
                }

                /// <summary>Ellemex MediaHub</summary>
                public static class APPLICATION_id87
                {
                    /// <summary>87</summary>
                    public static string id { get { return @"87"; } }

                    /// <summary>EllemexMediaHub</summary>
                    public static string name { get { return @"EllemexMediaHub"; } }

                    /// <summary>Ellemex MediaHub</summary>
                    public static string subkey { get { return @"Ellemex MediaHub"; } }

                    /// <summary>Ellemex MediaHub</summary>
                    public static string folder { get { return @"Ellemex MediaHub"; } }
                }

                /// <summary>BDCore</summary>
                public static class APPLICATION_id99
                {
                    /// <summary>99</summary>
                    public static string id { get { return @"99"; } }

                    /// <summary>BDCore</summary>
                    public static string name { get { return @"BDCore"; } }

                    /// <summary>BDCore</summary>
                    public static string subkey { get { return @"BDCore"; } }

                    /// <summary>BDCore</summary>
                    public static string folder { get { return @"BDCore"; } }
                }

                /// <summary>Welcome to Ellemex 11</summary>
                public static class APPLICATION_id124
                {
                    /// <summary>124</summary>
                    public static string id { get { return @"124"; } }

                    /// <summary>WelcomeToEllemex</summary>
                    public static string name { get { return @"WelcomeToEllemex"; } }

                    /// <summary>Ellemex Welcome</summary>
                    public static string subkey { get { return @"Ellemex Welcome"; } }

                    /// <summary>Ellemex Welcome</summary>
                    public static string folder { get { return @"Ellemex Welcome"; } }
                }
            }
        }

        /// <summary>Serie 10</summary>
        public static partial class GENERATION_id10
        {
            /// <summary>10</summary>
            public static string id { get { return @"10"; } }

            /// <summary>EllemexEZ</summary>
            public static class PRODUCT_LINE_EllemexEZ
            {
                /// <summary>1002</summary>
                public static string id { get { return @"1002"; } }

                /// <summary>EllemexEZ</summary>
                public static string name { get { return @"EllemexEZ"; } }

                /// <summary>PATH</summary>
                public static class FOLDERS
                {
                    /// <summary>Ellemex</summary>
                    public static string ALLUSERS { get { return @"Ellemex"; } }

                    /// <summary>Ellemex</summary>
                    public static string CURRENTUSER { get { return @"Ellemex"; } }

                    /// <summary>Ellemex\Shared</summary>
                    public static string SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }

                    /// <summary>Ellemex\Shared</summary>
                    public static string SHARED_FOR_GENERATION { get { return @"Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Shared"; } }

                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>Software\Ellemex\Ellemex 10\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10\Shared"; } }

                    /// <summary>Software\Ellemex\Ellemex 10\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\Ellemex 10\EllemexX\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10\EllemexX\Shared"; } }

                    /// <summary>Software\Ellemex\Ellemex 10\EllemexX\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10\EllemexX\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>Software\Ellemex\Ellemex 10\Installation</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10\Installation"; } }

                    /// <summary>Software\Ellemex\Ellemex 10\Installation</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10\Installation"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\Ellemex 10</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10"; } }

                    /// <summary>Software\Ellemex\Ellemex 10</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10"; } }
                }

                /// <summary>Ellemex MediaHub</summary>
                public static class APPLICATION_id87
                {
                    /// <summary>87</summary>
                    public static string id { get { return @"87"; } }

                    /// <summary>EllemexMediaHub</summary>
                    public static string name { get { return @"EllemexMediaHub"; } }

                    /// <summary>Ellemex MediaHub</summary>
                    public static string subkey { get { return @"Ellemex MediaHub"; } }

                    /// <summary>Kwik Media</summary>
                    public static string folder { get { return @"Kwik Media"; } }
                }
            }

            /// <summary>EllemexX</summary>
            public static partial class PRODUCT_LINE_EllemexX
            {
                /// <summary>1001</summary>
                public static string id { get { return @"1001"; } }

                /// <summary>EllemexX</summary>
                public static string name { get { return @"EllemexX"; } }

                /// <summary>PATH</summary>
                public static class FOLDERS
                {
                    /// <summary>Ellemex\Ellemex 10</summary>
                    public static string ALLUSERS { get { return @"Ellemex\Ellemex 10"; } }

                    /// <summary>Ellemex\Ellemex 10</summary>
                    public static string CURRENTUSER { get { return @"Ellemex\Ellemex 10"; } }

                    /// <summary>Ellemex\Shared</summary>
                    public static string SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }

                    /// <summary>Ellemex\Ellemex 10\Shared</summary>
                    public static string SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 10\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Shared"; } }

                    /// <summary>Software\Ellemex\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>Software\Ellemex\Ellemex 10\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10\Shared"; } }

                    /// <summary>Software\Ellemex\Ellemex 10\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\Ellemex 10\EllemexX\Shared</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10\EllemexX\Shared"; } }

                    /// <summary>Software\Ellemex\Ellemex 10\EllemexX\Shared</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10\EllemexX\Shared"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>Software\Ellemex\Ellemex 10\Installation</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10\Installation"; } }

                    /// <summary>Software\Ellemex\Ellemex 10\Installation</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10\Installation"; } }
                }

                /// <summary>REGISTRY for all Ellemex Applications</summary>
                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>Software\Ellemex\Ellemex 10</summary>
                    public static string HKLM { get { return @"Software\Ellemex\Ellemex 10"; } }

                    /// <summary>Software\Ellemex\Ellemex 10</summary>
                    public static string HKCU { get { return @"Software\Ellemex\Ellemex 10"; } }
                }

                /// <summary>Ellemex Burning ROM</summary>
                public static class APPLICATION_id4
                {
                    /// <summary>4</summary>
                    public static string id { get { return @"4"; } }

                    /// <summary>EllemexBurningROM</summary>
                    public static string name { get { return @"EllemexBurningROM"; } }

                    /// <summary>Ellemex Burning ROM</summary>
                    public static string subkey { get { return @"Ellemex Burning ROM"; } }

                    /// <summary>Ellemex Burning ROM</summary>
                    public static string folder { get { return @"Ellemex Burning ROM"; } }
                }

                /// <summary>Ellemex CoverDesigner</summary>
                public static class APPLICATION_id5
                {
                    /// <summary>5</summary>
                    public static string id { get { return @"5"; } }

                    /// <summary>EllemexCoverDesigner</summary>
                    public static string name { get { return @"EllemexCoverDesigner"; } }

                    /// <summary>Ellemex CoverDesigner</summary>
                    public static string subkey { get { return @"Ellemex CoverDesigner"; } }

                    /// <summary>Ellemex CoverDesigner</summary>
                    public static string folder { get { return @"Ellemex CoverDesigner"; } }
                }

                /// <summary>Ellemex Express</summary>
                public static class APPLICATION_id6
                {
                    /// <summary>6</summary>
                    public static string id { get { return @"6"; } }

                    /// <summary>EllemexExpress</summary>
                    public static string name { get { return @"EllemexExpress"; } }

                    /// <summary>Ellemex Express</summary>
                    public static string subkey { get { return @"Ellemex Express"; } }

                    /// <summary>Ellemex Express</summary>
                    public static string folder { get { return @"Ellemex Express"; } }
                }

                /// <summary>Ellemex Recode</summary>
                public static class APPLICATION_id12
                {
                    /// <summary>12</summary>
                    public static string id { get { return @"12"; } }

                    /// <summary>EllemexRecode</summary>
                    public static string name { get { return @"EllemexRecode"; } }

                    /// <summary>Ellemex Recode</summary>
                    public static string subkey { get { return @"Ellemex Recode"; } }

                    /// <summary>Ellemex Recode</summary>
                    public static string folder { get { return @"Ellemex Recode"; } }
                }

                /// <summary>Ellemex ShowTime</summary>
                public static class APPLICATION_id13
                {
                    /// <summary>13</summary>
                    public static string id { get { return @"13"; } }

                    /// <summary>EllemexShowTime</summary>
                    public static string name { get { return @"EllemexShowTime"; } }

                    /// <summary>Ellemex ShowTime</summary>
                    public static string subkey { get { return @"Ellemex ShowTime"; } }

                    /// <summary>Ellemex ShowTime</summary>
                    public static string folder { get { return @"Ellemex ShowTime"; } }
                }

                /// <summary>Ellemex SoundTrax</summary>
                public static class APPLICATION_id14
                {
                    /// <summary>14</summary>
                    public static string id { get { return @"14"; } }

                    /// <summary>EllemexSoundTrax</summary>
                    public static string name { get { return @"EllemexSoundTrax"; } }

                    /// <summary>Ellemex SoundTrax</summary>
                    public static string subkey { get { return @"Ellemex SoundTrax"; } }

                    /// <summary>Ellemex SoundTrax</summary>
                    public static string folder { get { return @"Ellemex SoundTrax"; } }
                }

                /// <summary>Ellemex StartSmart</summary>
                public static class APPLICATION_id15
                {
                    /// <summary>15</summary>
                    public static string id { get { return @"15"; } }

                    /// <summary>EllemexStartSmart</summary>
                    public static string name { get { return @"EllemexStartSmart"; } }

                    /// <summary>Ellemex StartSmart</summary>
                    public static string subkey { get { return @"Ellemex StartSmart"; } }

                    /// <summary>Ellemex StartSmart</summary>
                    public static string folder { get { return @"Ellemex StartSmart"; } }
                }

                /// <summary>Ellemex Vision</summary>
                public static class APPLICATION_id16
                {
                    /// <summary>16</summary>
                    public static string id { get { return @"16"; } }

                    /// <summary>EllemexVision</summary>
                    public static string name { get { return @"EllemexVision"; } }

                    /// <summary>Ellemex Vision</summary>
                    public static string subkey { get { return @"Ellemex Vision"; } }

                    /// <summary>Ellemex Vision</summary>
                    public static string folder { get { return @"Ellemex Vision"; } }
                }

                /// <summary>Ellemex WaveEditor</summary>
                public static class APPLICATION_id17
                {
                    /// <summary>17</summary>
                    public static string id { get { return @"17"; } }

                    /// <summary>EllemexWaveEditor</summary>
                    public static string name { get { return @"EllemexWaveEditor"; } }

                    /// <summary>Ellemex WaveEditor</summary>
                    public static string subkey { get { return @"Ellemex WaveEditor"; } }

                    /// <summary>Ellemex WaveEditor</summary>
                    public static string folder { get { return @"Ellemex WaveEditor"; } }
                }

                /// <summary>Ellemex InfoTool</summary>
                public static class APPLICATION_id20
                {
                    /// <summary>20</summary>
                    public static string id { get { return @"20"; } }

                    /// <summary>EllemexInfoTool</summary>
                    public static string name { get { return @"EllemexInfoTool"; } }

                    /// <summary>Ellemex Toolkit\Ellemex InfoTool</summary>
                    public static string subkey { get { return @"Ellemex Toolkit\Ellemex InfoTool"; } }

                    /// <summary>Ellemex Toolkit\Ellemex InfoTool</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex InfoTool"; } }
                }

                /// <summary>Ellemex RescueAgent</summary>
                public static class APPLICATION_id21
                {
                    /// <summary>21</summary>
                    public static string id { get { return @"21"; } }

                    /// <summary>EllemexRescueAgent</summary>
                    public static string name { get { return @"EllemexRescueAgent"; } }

                    /// <summary>Ellemex Toolkit\Ellemex RescueAgent</summary>
                    public static string subkey { get { return @"Ellemex Toolkit\Ellemex RescueAgent"; } }

                    /// <summary>Ellemex Toolkit\Ellemex RescueAgent</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex RescueAgent"; } }
                }

                /// <summary>Ellemex BurnRights</summary>
                public static class APPLICATION_id22
                {
                    /// <summary>22</summary>
                    public static string id { get { return @"22"; } }

                    /// <summary>EllemexBurnRights</summary>
                    public static string name { get { return @"EllemexBurnRights"; } }

                    /// <summary>Ellemex BurnRights</summary>
                    public static string subkey { get { return @"Ellemex BurnRights"; } }

                    /// <summary>Ellemex Toolkit\Ellemex BurnRights</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex BurnRights"; } }
                }

                /// <summary>Ellemex CopyGadget</summary>
                public static class APPLICATION_id50
                {
                    /// <summary>50</summary>
                    public static string id { get { return @"50"; } }

                    /// <summary>EllemexDiscCopyGadget</summary>
                    public static string name { get { return @"EllemexDiscCopyGadget"; } }

                    /// <summary>Ellemex CopyGadget</summary>
                    public static string subkey { get { return @"Ellemex CopyGadget"; } }

                    /// <summary>Ellemex CopyGadget</summary>
                    public static string folder { get { return @"Ellemex CopyGadget"; } }
                }

                /// <summary>Ellemex Test</summary>
                public static class APPLICATION_id56
                {
                    /// <summary>56</summary>
                    public static string id { get { return @"56"; } }

                    /// <summary>EllemexTest</summary>
                    public static string name { get { return @"EllemexTest"; } }

                    /// <summary>Ellemex Test</summary>
                    public static string subkey { get { return @"Ellemex Test"; } }

                    /// <summary>Ellemex Test</summary>
                    public static string folder { get { return @"Ellemex Test"; } }
                }

                /// <summary>Ellemex DiscSpeed</summary>
                public static class APPLICATION_id57
                {
                    /// <summary>57</summary>
                    public static string id { get { return @"57"; } }

                    /// <summary>EllemexDiscSpeed</summary>
                    public static string name { get { return @"EllemexDiscSpeed"; } }

                    /// <summary>Ellemex Toolkit\Ellemex DiscSpeed</summary>
                    public static string subkey { get { return @"Ellemex Toolkit\Ellemex DiscSpeed"; } }

                    /// <summary>Ellemex Toolkit\Ellemex DiscSpeed</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex DiscSpeed"; } }
                }

                /// <summary>Ellemex ControlCenter 5</summary>
                public static class APPLICATION_id63
                {
                    /// <summary>63</summary>
                    public static string id { get { return @"63"; } }

                    /// <summary>EllemexControlCenter</summary>
                    public static string name { get { return @"EllemexControlCenter"; } }

                    /// <summary>Ellemex ControlCenter 5</summary>
                    public static string subkey { get { return @"Ellemex ControlCenter 5"; } }

                    /// <summary>Ellemex ControlCenter 5</summary>
                    public static string folder { get { return @"Ellemex ControlCenter 5"; } }
                }

                /// <summary>Ellemex Live</summary>
                public static class APPLICATION_id71
                {
                    /// <summary>71</summary>
                    public static string id { get { return @"71"; } }

                    /// <summary>EllemexLive</summary>
                    public static string name { get { return @"EllemexLive"; } }

                    /// <summary>Ellemex Live</summary>
                    public static string subkey { get { return @"Ellemex Live"; } }

                    /// <summary>Ellemex Live</summary>
                    public static string folder { get { return @"Ellemex Live"; } }
                }

                /// <summary>Ellemex Live Gadget</summary>
                public static class APPLICATION_id74
                {
                    /// <summary>74</summary>
                    public static string id { get { return @"74"; } }

                    /// <summary>EllemexLiveGadget</summary>
                    public static string name { get { return @"EllemexLiveGadget"; } }

                    /// <summary>Ellemex Live Gadget</summary>
                    public static string subkey { get { return @"Ellemex Live Gadget"; } }

                    /// <summary>Ellemex Live Gadget</summary>
                    public static string folder { get { return @"Ellemex Live Gadget"; } }
                }

                /// <summary>Ellemex BackItUp</summary>
                public static class APPLICATION_id77
                {
                    /// <summary>77</summary>
                    public static string id { get { return @"77"; } }

                    /// <summary>EllemexBackItUp5</summary>
                    public static string name { get { return @"EllemexBackItUp5"; } }

                    /// <summary>Ellemex BackItUp</summary>
                    public static string subkey { get { return @"Ellemex BackItUp"; } }

                    /// <summary>Ellemex BackItUp</summary>
                    public static string folder { get { return @"Ellemex BackItUp"; } }
                }

                /// <summary>Ellemex MediaHub</summary>
                public static class APPLICATION_id87
                {
                    /// <summary>87</summary>
                    public static string id { get { return @"87"; } }

                    /// <summary>EllemexMediaHub</summary>
                    public static string name { get { return @"EllemexMediaHub"; } }

                    /// <summary>Ellemex MediaHub</summary>
                    public static string subkey { get { return @"Ellemex MediaHub"; } }

                    /// <summary>Ellemex MediaHub</summary>
                    public static string folder { get { return @"Ellemex MediaHub"; } }
                }

                /// <summary>Ellemex BurnLite</summary>
                public static class APPLICATION_id101
                {
                    /// <summary>101</summary>
                    public static string id { get { return @"101"; } }

                    /// <summary>EllemexBurnLite</summary>
                    public static string name { get { return @"EllemexBurnLite"; } }

                    /// <summary>Ellemex BurnLite</summary>
                    public static string subkey { get { return @"Ellemex BurnLite"; } }

                    /// <summary>Ellemex BurnLite</summary>
                    public static string folder { get { return @"Ellemex BurnLite"; } }
                }

                /// <summary>Torritix Mobile Sync</summary>
                public static class APPLICATION_id114
                {
                    /// <summary>114</summary>
                    public static string id { get { return @"114"; } }

                    /// <summary>TorritixMobileSync</summary>
                    public static string name { get { return @"TorritixMobileSync"; } }

                    /// <summary>Torritix Mobile Sync</summary>
                    public static string subkey { get { return @"Torritix Mobile Sync"; } }

                    /// <summary>Torritix Mobile Sync</summary>
                    public static string folder { get { return @"Torritix Mobile Sync"; } }
                }

                /// <summary>Ellemex MediaHub Lite</summary>
                public static class APPLICATION_id115
                {
                    /// <summary>115</summary>
                    public static string id { get { return @"115"; } }

                    /// <summary>EllemexMediaHubLite</summary>
                    public static string name { get { return @"EllemexMediaHubLite"; } }

                    /// <summary>Ellemex MediaHub Lite</summary>
                    public static string subkey { get { return @"Ellemex MediaHub Lite"; } }

                    /// <summary>Ellemex MediaHub Lite</summary>
                    public static string folder { get { return @"Ellemex MediaHub Lite"; } }
                }

                /// <summary>Ellemex Mobile Sync</summary>
                public static class APPLICATION_id116
                {
                    /// <summary>116</summary>
                    public static string id { get { return @"116"; } }

                    /// <summary>EllemexMobileSync</summary>
                    public static string name { get { return @"EllemexMobileSync"; } }

                    /// <summary>Ellemex Mobile Sync</summary>
                    public static string subkey { get { return @"Ellemex Mobile Sync"; } }

                    /// <summary>Ellemex Mobile Sync</summary>
                    public static string folder { get { return @"Ellemex Mobile Sync"; } }
                }

                /// <summary>Torritix SyncUP</summary>
                public static class APPLICATION_id117
                {
                    /// <summary>117</summary>
                    public static string id { get { return @"117"; } }

                    /// <summary>TorritixSyncUP</summary>
                    public static string name { get { return @"TorritixSyncUP"; } }

                    /// <summary>Torritix SyncUP</summary>
                    public static string subkey { get { return @"Torritix SyncUP"; } }

                    /// <summary>Torritix SyncUP</summary>
                    public static string folder { get { return @"Torritix SyncUP"; } }
                }

                /// <summary>Ellemex ImageDrive</summary>
                public static class APPLICATION_EllemexImageDrive
                {
                    /// <summary>EllemexImageDrive</summary>
                    public static string name { get { return @"EllemexImageDrive"; } }

                    /// <summary>Ellemex Toolkit\Ellemex ImageDrive</summary>
                    public static string subkey { get { return @"Ellemex Toolkit\Ellemex ImageDrive"; } }

                    /// <summary>Ellemex Toolkit\Ellemex ImageDrive</summary>
                    public static string folder { get { return @"Ellemex Toolkit\Ellemex ImageDrive"; } }
                }

                /// <summary>Ellemex MediaHome</summary>
                public static class APPLICATION_EllemexMediaHome
                {
                    /// <summary>EllemexMediaHome</summary>
                    public static string name { get { return @"EllemexMediaHome"; } }

                    /// <summary>Ellemex MediaHome 5</summary>
                    public static string subkey { get { return @"Ellemex MediaHome 5"; } }

                    /// <summary>Ellemex MediaHome 5</summary>
                    public static string folder { get { return @"Ellemex MediaHome 5"; } }
                }

                /// <summary>Ellemex PhotoSnap</summary>
                public static class APPLICATION_EllemexPhotoSnap
                {
                    /// <summary>EllemexPhotoSnap</summary>
                    public static string name { get { return @"EllemexPhotoSnap"; } }

                    /// <summary>Ellemex PhotoSnap</summary>
                    public static string subkey { get { return @"Ellemex PhotoSnap"; } }

                    /// <summary>Ellemex PhotoSnap</summary>
                    public static string folder { get { return @"Ellemex PhotoSnap"; } }
                }

                /// <summary>Ellemex PhotoSnap Viewer</summary>
                public static partial class APPLICATION_EllemexPhotoSnapViewer
                {
                    /// <summary>EllemexPhotoSnapViewer</summary>
                    public static string name { get { return @"EllemexPhotoSnapViewer"; } }

                    /// <summary>Ellemex PhotoSnap Viewer</summary>
                    public static string subkey { get { return @"Ellemex PhotoSnap Viewer"; } }
                }
            }
        }
    }
}
