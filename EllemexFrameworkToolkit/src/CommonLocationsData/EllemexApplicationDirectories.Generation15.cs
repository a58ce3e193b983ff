/*
 * Lists the fixed folder and registry locations for generation 15 and its one product line. The
 * layout matches the other generation catalogs: generation id and name, line id and name, FOLDERS,
 * five registry classes, then one class per application. Every value is a verbatim literal behind
 * a getter-only static property, so each backslash is a single path separator and nothing changes
 * at run time. Callers select a location by its nested class path, so the order of declarations
 * has no effect. None of these classes is partial.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    internal static partial class ELLEMEX
    {
        public static class GENERATION_id15
        {
            /// <summary>
            /// As text, "15" sorts after "12" and before "16" and "2016", because the comparison
            /// goes character by character.
            /// </summary>
            public static string id { get; } = "15";
            /// <summary>
            /// This is the generation segment used inside SHARED_FOR_GENERATION and the
            /// generation-level registry paths. Those literals do not read this property.
            /// </summary>
            public static string name { get; } = "Ellemex 15";

            /*================================================================================================================================*/

            public static class PRODUCT_LINE_Ellemex15Suite
            {


                /// <summary>
                /// Generations 12, 15, 16 and 2016 use line ids 1025, 1028, 1030 and 1031. Nothing
                /// in these classes depends on that ordering.
                /// </summary>
                public static string id { get; } = "1028";
                public static string name { get; } = "Ellemex15Suite";

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class FOLDERS
                {
                    /// <summary>
                    /// All four folder values are relative. SHARED_FOR_ALL holds the same text in
                    /// every generation, so for a given base directory it resolves to one directory
                    /// shared across generations.
                    /// </summary>
                    public static string ALLUSERS { get; } = @"Ellemex";
                    public static string CURRENTUSER { get; } = @"Ellemex";
                    public static string SHARED_FOR_ALL { get; } = @"Ellemex\Shared";
                    public static string SHARED_FOR_GENERATION { get; } = @"Ellemex\Ellemex 15\Shared";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>
                    /// These registry paths have no hive prefix, and the HKLM and HKCU strings are
                    /// equal, so the same relative key is opened under whichever hive the caller
                    /// chooses.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Shared";
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 15\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 15\Shared";
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>
                    /// The path is built as root, generation name, line name, Shared. With
                    /// GENERATION_id15.name and PRODUCT_LINE_Ellemex15Suite.name as they stand,
                    /// that order gives exactly this literal, so changing either name means
                    /// changing this string too.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 15\Ellemex15Suite\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 15\Ellemex15Suite\Shared";
                }

                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>
                    /// The installation key sits directly under the generation segment, next to the
                    /// generation's Shared key.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 15\Installation";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 15\Installation";
                }

                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>
                    /// The root is the same in every generation, so each application subkey must
                    /// carry its own generation segment if it needs one, as most entries below do.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex";
                    public static string HKCU { get; } = @"Software\Ellemex";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class APPLICATION_id63
                {
                    /// <summary>
                    /// Ids 63 and 99 have the same id, name, subkey and folder in generations 12,
                    /// 15, 16 and 2016.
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

                public static class APPLICATION_id145
                {
                    /// <summary>
                    /// The same application name gets a different id in each generation: 127 in 12,
                    /// 145 here, 158 in 16, 170 in 2016 and 181 in 2017.
                    /// </summary>
                    public static string id { get; } = @"145";
                    public static string name { get; } = @"EllemexBurningROM";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Burning ROM";
                    public static string folder { get; } = @"Ellemex 15\Ellemex Burning ROM";
                }

                public static class APPLICATION_id146
                {
                    public static string id { get; } = @"146";
                    public static string name { get; } = @"EllemexExpress";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Express";
                    public static string folder { get; } = @"Ellemex 15\Ellemex Express";
                }

                public static class APPLICATION_id147
                {
                    public static string id { get; } = @"147";
                    public static string name { get; } = @"EllemexVision";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Vision";
                    public static string folder { get; } = @"Ellemex 15\Ellemex Vision";
                }

                public static class APPLICATION_id148
                {
                    public static string id { get; } = @"148";
                    public static string name { get; } = @"EllemexBackItUp";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex BackItUp";
                    public static string folder { get; } = @"Ellemex 15\Ellemex BackItUp";
                }

                public static class APPLICATION_id149
                {
                    /// <summary>
                    /// The name and the last path segment are worded differently, so subkey and
                    /// folder cannot be derived from name.
                    /// </summary>
                    public static string id { get; } = @"149";
                    public static string name { get; } = @"WelcomeToEllemex";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Welcome";
                    public static string folder { get; } = @"Ellemex 15\Ellemex Welcome";
                }

                public static class APPLICATION_id150
                {
                    public static string id { get; } = @"150";
                    public static string name { get; } = @"EllemexBurnRights";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex BurnRights";
                    /// <summary>
                    /// Folder adds a toolkit segment that subkey does not have. The registry path
                    /// and the folder path of this entry therefore diverge, and neither can be
                    /// derived from the other.
                    /// </summary>
                    public static string folder { get; } = @"Ellemex 15\Ellemex Toolkit\Ellemex BurnRights";
                }

                public static class APPLICATION_id151
                {
                    public static string id { get; } = @"151";
                    public static string name { get; } = @"EllemexLauncher";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Launcher";
                    public static string folder { get; } = @"Ellemex 15\Ellemex Launcher";
                }

                public static class APPLICATION_id153
                {
                    public static string id { get; } = @"153";
                    public static string name { get; } = @"EllemexRescueAgent";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Toolkit\Ellemex RescueAgent";
                    /// <summary>
                    /// Here the toolkit segment appears in both subkey and folder.
                    /// </summary>
                    public static string folder { get; } = @"Ellemex 15\Ellemex Toolkit\Ellemex RescueAgent";
                }

                public static class APPLICATION_id154
                {
                    public static string id { get; } = @"154";
                    public static string name { get; } = @"EllemexRecode";
                    public static string subkey { get; } = @"Ellemex 15\Ellemex Recode";
                    public static string folder { get; } = @"Ellemex 15\Ellemex Recode";
                }

                public static class APPLICATION_id155
                {
                    public static string id { get; } = @"155";
                    public static string name { get; } = @"EllemexDisc2Device";
                    /// <summary>
                    /// Ids 155 and 157 have no generation segment. The same class names and paths
                    /// recur in generations 16, 2016 and 2017.
                    /// </summary>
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
            }
        }
    }
}
