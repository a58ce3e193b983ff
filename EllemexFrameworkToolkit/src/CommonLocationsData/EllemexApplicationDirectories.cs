/*
 * Defines the fixed locations for generation 16 and its product line: relative folder names,
 * registry subkey paths without a hive prefix, and one class per application holding its id, name,
 * subkey and folder. All values are literals behind getter-only static properties, so each is set
 * once when the type is initialized and cannot be reassigned. The generation and line names appear
 * inside the path strings as typed text, not computed from the id or name properties, so they must
 * be kept in step by hand. None of the generation-16 classes is partial.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    internal static partial class ELLEMEX
    {
        public static class GENERATION_id16
        {
            /// <summary>
            /// As text, "16" sorts after "15" and before "2016".
            /// </summary>
            public static string id { get; } = "16";
            /// <summary>
            /// This text is repeated as the generation segment in SHARED_FOR_GENERATION and the
            /// generation-level registry paths.
            /// </summary>
            public static string name { get; } = "Ellemex 16";

            /*================================================================================================================================*/

            public static class PRODUCT_LINE_Ellemex16Suite
            {


                /// <summary>
                /// Line id 1030 falls between 1028 for generation 15 and 1031 for 2016.
                /// </summary>
                public static string id { get; } = "1030";
                public static string name { get; } = "Ellemex16Suite";

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class FOLDERS
                {
                    public static string ALLUSERS { get; } = @"Ellemex";
                    public static string CURRENTUSER { get; } = @"Ellemex";
                    public static string SHARED_FOR_ALL { get; } = @"Ellemex\Shared";
                    /// <summary>
                    /// This is relative like the other folder values. Only the generation segment
                    /// differs from the other catalogs.
                    /// </summary>
                    public static string SHARED_FOR_GENERATION { get; } = @"Ellemex\Ellemex 16\Shared";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>
                    /// These paths have no hive prefix, and the two strings are equal, so the same
                    /// relative key is used under either hive.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Shared";
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 16\Shared";
                    /// <summary>
                    /// The generation-level shared key sits directly under the generation name.
                    /// </summary>
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 16\Shared";
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 16\Ellemex16Suite\Shared";
                    /// <summary>
                    /// The path is root, generation name, line name, then Shared, so it must change
                    /// if either name changes.
                    /// </summary>
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 16\Ellemex16Suite\Shared";
                }

                public static class REGISTRY_INSTALLATION
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 16\Installation";
                    /// <summary>
                    /// The installation key sits next to the generation's Shared key.
                    /// </summary>
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 16\Installation";
                }

                public static class REGISTRY_APPLICATIONS
                {
                    public static string HKLM { get; } = @"Software\Ellemex";
                    /// <summary>
                    /// This is the common root for all application subkeys below.
                    /// </summary>
                    public static string HKCU { get; } = @"Software\Ellemex";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class APPLICATION_id63
                {
                    public static string id { get; } = @"63";
                    public static string name { get; } = @"EllemexControlCenter";
                    /// <summary>
                    /// The subkey and folder have no generation segment, so the path is identical
                    /// in the other generations that define id 63.
                    /// </summary>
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

                public static class APPLICATION_id155
                {
                    /// <summary>
                    /// The entries for ids 155 and 157 have no generation segment and keep the same
                    /// paths in 15, 2016 and 2017.
                    /// </summary>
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

                public static class APPLICATION_id158
                {
                    public static string id { get; } = @"158";
                    public static string name { get; } = @"EllemexBurningROM";
                    /// <summary>
                    /// This name is id 158 here. Because the id changes per generation, code
                    /// matching on id must also know the generation.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 16\Ellemex Burning ROM";
                    public static string folder { get; } = @"Ellemex 16\Ellemex Burning ROM";
                }

                public static class APPLICATION_id159
                {
                    public static string id { get; } = @"159";
                    public static string name { get; } = @"EllemexExpress";
                    public static string subkey { get; } = @"Ellemex 16\Ellemex Express";
                    public static string folder { get; } = @"Ellemex 16\Ellemex Express";
                }

                public static class APPLICATION_id163
                {
                    public static string id { get; } = @"163";
                    public static string name { get; } = @"EllemexVision";
                    /// <summary>
                    /// The path nests under the generation segment, with subkey equal to folder.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 16\Ellemex Vision";
                    public static string folder { get; } = @"Ellemex 16\Ellemex Vision";
                }

                public static class APPLICATION_id165
                {
                    public static string id { get; } = @"165";
                    public static string name { get; } = @"EllemexBurnRights";
                    public static string subkey { get; } = @"Ellemex 16\Ellemex BurnRights";
                    /// <summary>
                    /// Folder adds a toolkit segment that subkey lacks, so the registry path and
                    /// the folder path diverge.
                    /// </summary>
                    public static string folder { get; } = @"Ellemex 16\Ellemex Toolkit\Ellemex BurnRights";
                }

                public static class APPLICATION_id166
                {
                    public static string id { get; } = @"166";
                    public static string name { get; } = @"EllemexLauncher";
                    public static string subkey { get; } = @"Ellemex 16\Ellemex Launcher";
                    public static string folder { get; } = @"Ellemex 16\Ellemex Launcher";
                }

                /// <summary>
                /// Id 161 follows 166 in declaration order. That has no effect, because entries are
                /// reached by class name.
                /// </summary>
                public static class APPLICATION_id161
                {
                    public static string id { get; } = @"161";
                    public static string name { get; } = @"EllemexRescueAgent";
                    /// <summary>
                    /// The toolkit segment appears in both subkey and folder.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 16\Ellemex Toolkit\Ellemex RescueAgent";
                    public static string folder { get; } = @"Ellemex 16\Ellemex Toolkit\Ellemex RescueAgent";
                }

                public static class APPLICATION_id162
                {
                    public static string id { get; } = @"162";
                    public static string name { get; } = @"EllemexRecode";
                    /// <summary>
                    /// The subkey and folder are identical and both sit under the generation
                    /// segment.
                    /// </summary>
                    public static string subkey { get; } = @"Ellemex 16\Ellemex Recode";
                    public static string folder { get; } = @"Ellemex 16\Ellemex Recode";
                }
            }
        }
    }
}
