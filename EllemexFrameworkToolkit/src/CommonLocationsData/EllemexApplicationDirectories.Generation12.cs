/*
 * Catalogs the fixed folder names and registry subkey paths for generation 12, its one product
 * line and each application in that line. Nothing is computed: each value is a getter-only static
 * auto-property set once by its initializer and read by naming the full nested path, for example
 * ELLEMEX.GENERATION_id12.PRODUCT_LINE_Ellemex12Suite.APPLICATION_id127.subkey. ELLEMEX is
 * internal, so these public nested classes can only be reached from inside this assembly. The
 * generation and line names inside the path strings are typed out rather than built from the name
 * properties, so renaming either means editing every literal that contains it.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    internal static partial class ELLEMEX
    {
        public static partial class GENERATION_id12
        {
            /// <summary>
            /// Ids are strings, so they compare and sort as text, not numbers. Ordinal comparison
            /// puts "12" before "15" and "2016", but also before "9", because '1' sorts before '9'.
            /// </summary>
            public static string id { get; } = "12";
            /// <summary>
            /// This text is repeated as the generation segment in SHARED_FOR_GENERATION and in the
            /// generation-level registry paths below. None of those paths reads this property, so
            /// the two must be kept the same by hand.
            /// </summary>
            public static string name { get; } = "Ellemex 12";

            /*================================================================================================================================*/

            public static partial class PRODUCT_LINE_Ellemex12Suite
            {


                /// <summary>
                /// The line name is copied into REGISTRY_SHARED_FOR_APPLICATIONS as the segment
                /// between the generation name and Shared.
                /// </summary>
                public static string id { get; } = "1025";
                public static string name { get; } = "Ellemex12Suite";

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class FOLDERS
                {
                    /// <summary>
                    /// Folder values are relative and have no drive or root, so a caller has to
                    /// join them to a base directory. ALLUSERS and CURRENTUSER hold the same text,
                    /// so joining either one to the same base gives the same directory.
                    /// </summary>
                    public static string ALLUSERS { get; } = @"Ellemex";
                    public static string CURRENTUSER { get; } = @"Ellemex";
                    /// <summary>
                    /// SHARED_FOR_ALL has no generation segment and is the same in every
                    /// generation. SHARED_FOR_GENERATION places Shared under this generation's
                    /// name.
                    /// </summary>
                    public static string SHARED_FOR_ALL { get; } = @"Ellemex\Shared";
                    public static string SHARED_FOR_GENERATION { get; } = @"Ellemex\Ellemex 12\Shared";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>
                    /// Registry paths start at Software and have no hive prefix, so the caller
                    /// supplies the hive. In every HKLM/HKCU pair in this file, both strings are
                    /// identical.
                    /// </summary>
                    public static string HKLM { get; } = @"Software\Ellemex\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Shared";
                }

                /// <summary>
                /// The shared keys nest one scope per level. SHARED_FOR_ALL sits under the root,
                /// this class adds the generation name, and REGISTRY_SHARED_FOR_APPLICATIONS also
                /// adds the line name.
                /// </summary>
                public static class REGISTRY_SHARED_FOR_LINES
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 12\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 12\Shared";
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 12\Ellemex12Suite\Shared";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 12\Ellemex12Suite\Shared";
                }

                /// <summary>
                /// The installation key is a sibling of the generation's Shared key, and both sit
                /// directly under the generation segment.
                /// </summary>
                public static class REGISTRY_INSTALLATION
                {
                    public static string HKLM { get; } = @"Software\Ellemex\Ellemex 12\Installation";
                    public static string HKCU { get; } = @"Software\Ellemex\Ellemex 12\Installation";
                }

                /// <summary>
                /// This is the bare root key. Application subkeys are written relative to it, so
                /// joining this value, a backslash and APPLICATION_id127.subkey gives a key two
                /// levels below the root: first the generation segment, then the application
                /// segment.
                /// </summary>
                public static class REGISTRY_APPLICATIONS
                {
                    public static string HKLM { get; } = @"Software\Ellemex";
                    public static string HKCU { get; } = @"Software\Ellemex";
                }

                /*------------------------------------------------------------------------------------------------------------------------*/

                public static class APPLICATION_id63
                {
                    /// <summary>
                    /// The subkey and folder have no generation segment, so they resolve to the
                    /// same path in every generation. Generations 15, 16 and 2016 repeat this id
                    /// with the same strings.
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

                public static class APPLICATION_id126
                {
                    /// <summary>
                    /// The id of a generation-specific application changes with the generation even
                    /// when the name stays the same. This name is 126 here, 148 in generation 15
                    /// and 192 in 2017, so an id only identifies an entry together with its
                    /// generation.
                    /// </summary>
                    public static string id { get; } = @"126";
                    public static string name { get; } = @"EllemexBackItUp";
                    public static string subkey { get; } = @"Ellemex 12\Ellemex BackItUp";
                    public static string folder { get; } = @"Ellemex 12\Ellemex BackItUp";
                }

                public static class APPLICATION_id127
                {
                    public static string id { get; } = @"127";
                    public static string name { get; } = @"EllemexBurningROM";
                    public static string subkey { get; } = @"Ellemex 12\Ellemex Burning ROM";
                    public static string folder { get; } = @"Ellemex 12\Ellemex Burning ROM";
                }

                /// <summary>
                /// Generation 2016 also uses id 128, but there the subkey and folder have no
                /// generation segment. The same id therefore resolves to a different path depending
                /// on which generation class is read.
                /// </summary>
                public static class APPLICATION_id128
                {
                    public static string id { get; } = @"128";
                    public static string name { get; } = @"EllemexCoverDesigner";
                    public static string subkey { get; } = @"Ellemex 12\Ellemex CoverDesigner";
                    public static string folder { get; } = @"Ellemex 12\Ellemex CoverDesigner";
                }

                public static class APPLICATION_id129
                {
                    public static string id { get; } = @"129";
                    public static string name { get; } = @"EllemexExpress";
                    public static string subkey { get; } = @"Ellemex 12\Ellemex Express";
                    public static string folder { get; } = @"Ellemex 12\Ellemex Express";
                }

                public static class APPLICATION_id130
                {
                    public static string id { get; } = @"130";
                    public static string name { get; } = @"EllemexVision";
                    public static string subkey { get; } = @"Ellemex 12\Ellemex Vision";
                    public static string folder { get; } = @"Ellemex 12\Ellemex Vision";
                }

                public static partial class APPLICATION_id131
                {
                    /// <summary>
                    /// Because the class is partial, the compiler merges any other declarations of
                    /// APPLICATION_id131 in the assembly into one type. Declaring a member name
                    /// twice across those parts would not compile.
                    /// </summary>
                    public static string id { get; } = @"131";
                    public static string name { get; } = @"EllemexRecode";
                    public static string subkey { get; } = @"Ellemex 12\Ellemex Recode";
                }
            }
        }
    }
}
