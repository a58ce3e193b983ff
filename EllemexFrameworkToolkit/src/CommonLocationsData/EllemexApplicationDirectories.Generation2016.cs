/*
 * Records the fixed folder and registry locations for generation 2016, whose id and name are a
 * four-digit number where earlier generations use two digits. The layout matches the other
 * catalogs: generation, product line, FOLDERS, registry classes, then application entries reached
 * by class name. Several entries have no generation segment in their paths (ids 63, 99, 128, 155,
 * 157 and the affiliate entry 176), so they resolve to the same keys and folders as in the other
 * generations that define them. The remaining entries nest under the generation name. Each value
 * is a getter-only static property set by its initializer.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    internal static partial class ELLEMEX
    {
        public static class GENERATION_id2016
        {
            /// <summary>
            /// Compared as text, "2016" falls after "12", "15" and "16" and before "2017". A
            /// numeric comparison orders these particular ids the same way.
            /// </summary>
            public static string id { get; } = "2016";
            /// <summary>
            /// This text is copied by hand into SHARED_FOR_GENERATION and the generation-level
            /// registry literals.
            /// </summary>
            public static string name { get; } = "Ellemex 2016";

            /*================================================================================================================================*/

            public static class PRODUCT_LINE_Ellemex2016Suite
            {


                /// <summary>
                /// The line name below also appears inside the REGISTRY_SHARED_FOR_APPLICATIONS
                /// path.
                /// </summary>
                public static string id { get; } = "1031";
                public static string name { get; } = "Ellemex2016Suite";

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class FOLDERS
                {
                    public static string ALLUSERS { get; } = @"Ellemex";
                    public static string CURRENTUSER { get; } = @"Ellemex";
                    public static string SHARED_FOR_ALL { get; } = @"Ellemex\Shared";
                    /// <summary>
                    /// Only the generation segment differs from SHARED_FOR_GENERATION in the other
                    /// generation catalogs.
                    /// </summary>
                    public static string SHARED_FOR_GENERATION { get; } = @"Ellemex\Ellemex 2016\Shared";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Shared";
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>
                    /// The line-level shared key sits one level below the root, under the
                    /// generation name.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 2016\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 2016\Shared";
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>
                    /// The path is root, then generation name, then line name, then Shared.
                    /// Renaming either class's name property without editing this string would
                    /// leave the two out of step.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 2016\Ellemex2016Suite\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 2016\Ellemex2016Suite\Shared";
                }

                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>
                    /// The installation key sits directly under the generation segment.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 2016\Installation";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 2016\Installation";
                }

                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>
                    /// This is the common root that every application subkey below is relative to.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex";
                    public static string HKCU { get; } = @"Software\Ellemex";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class APPLICATION_id63
                {
                    /// <summary>
                    /// The subkey and folder have no generation segment, so they match generations
                    /// 12, 15 and 16.
                    /// </summary>
                    public static string id { get; } = @"63";
                    public static string name { get; } = @"EllemexControlCenter";
                    public static string subkey { get; } = @"Ellemex ControlCenter";
                    public static string folder { get; } = @"Ellemex ControlCenter";
                }

                public static class APPLICATION_id99
                {
                    public static string id { get; } = @"99";
                    public static string name { get; } = @"EllemexBlurayPlayer";
                    public static string subkey { get; } = @"Ellemex Blu-ray Player";
                    public static string folder { get; } = @"Ellemex Blu-ray Player";
                }

                public static class APPLICATION_id128
                {
                    public static string id { get; } = @"128";
                    public static string name { get; } = @"EllemexCoverDesigner";
                    /// <summary>
                    /// In generation 12, id 128 carries a generation segment, but here subkey and
                    /// folder have none. The same id therefore yields different paths depending on
                    /// which generation class is read.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex CoverDesigner";
                    public static string folder { get; } = @"Ellemex CoverDesigner";
                }

                public static class APPLICATION_id155
                {
                    public static string id { get; } = @"155";
                    public static string name { get; } = @"EllemexDisc2Device";
                    public static string subkey { get; } = @"Ellemex Disc2Device";
                    public static string folder { get; } = @"Ellemex Disc2Device";
                }

                public static class APPLICATION_id157
                {
                    public static string id { get; } = @"157";
                    public static string name { get; } = @"EllemexInfo";
                    public static string subkey { get; } = @"Ellemex Info";
                    public static string folder { get; } = @"Ellemex Info";
                }

                public static class APPLICATION_id170
                {
                    public static string id { get; } = @"170";
                    public static string name { get; } = @"EllemexBurningROM";
                    /// <summary>
                    /// The id is new for this generation, but the path follows the
                    /// generation-then-application pattern.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex Burning ROM";
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Burning ROM";
                }

                public static class APPLICATION_id171
                {
                    public static string id { get; } = @"171";
                    public static string name { get; } = @"EllemexExpress";
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex Express";
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Express";
                }

                public static class APPLICATION_id173
                {
                    public static string id { get; } = @"173";
                    public static string name { get; } = @"EllemexVision";
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex Vision";
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Vision";
                }

                public static class APPLICATION_id178
                {
                    public static string id { get; } = @"178";
                    public static string name { get; } = @"EllemexBurnRights";
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex BurnRights";
                    /// <summary>
                    /// Folder adds a toolkit segment that subkey lacks, so the registry path and
                    /// the folder path diverge.
                    /// </summary>
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Toolkit\Ellemex BurnRights";
                }

                /// <summary>
                /// Declaration order does not matter, because each entry is reached by its class
                /// name. Listing 178 before 174 and 172 after 175 changes no lookup.
                /// </summary>
                public static class APPLICATION_id174
                {
                    public static string id { get; } = @"174";
                    public static string name { get; } = @"EllemexLauncher";
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex Launcher";
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Launcher";
                }

                public static class APPLICATION_id175
                {
                    public static string id { get; } = @"175";
                    public static string name { get; } = @"EllemexRescueAgent";
                    /// <summary>
                    /// The toolkit segment appears in both subkey and folder here.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex Toolkit\Ellemex RescueAgent";
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Toolkit\Ellemex RescueAgent";
                }

                public static class APPLICATION_id172
                {
                    public static string id { get; } = @"172";
                    public static string name { get; } = @"EllemexRecode";
                    public static string subkey { get; } = @"Ellemex 2016\Ellemex Recode";
                    public static string folder { get; } = @"Ellemex 2016\Ellemex Recode";
                }

                public static class APPLICATION_id176
                {
                    /// <summary>
                    /// This entry sits under an Affiliate segment instead of a generation segment.
                    /// Generation 2017 repeats the same id 176 and paths.
                    /// </summary>
                    public static string id { get; } = @"176";
                    public static string name { get; } = @"StashimiStubInstaller";
                    public static string subkey { get; } = @"Affiliate\stashimi";
                    public static string folder { get; } = @"Affiliate\stashimi";
                }
            }
        }
    }
}
