/*
 * Maps each software generation to fixed strings: a generation id and display name, one product
 * line per generation with its own id and name, relative folder names, relative registry key
 * paths, and a set of applications that each have an id, a name, a registry subkey and a folder.
 * Every value is a static, parameterless, read-only property that returns a string literal, so
 * there is no state, no setup and no required call order. A caller reaches a value by walking the
 * nesting, for example
 * ELLEMEX.GENERATION_id2019.PRODUCT_LINE_Ellemex2019Suite.APPLICATION_id215.folder, which returns
 * "Ellemex 2019\Ellemex Burning ROM". The paths carry no drive, base directory or registry hive,
 * so the caller supplies the root.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
    // ReSharper disable once InconsistentNaming
    internal static partial class ELLEMEX
    {
        /// <summary>
        /// Groups everything for one generation. The suffix of the class name matches the value its
        /// id returns, as every generation and application class here does. A renamed id therefore
        /// leaves the class name stale unless both are edited together.
        /// </summary>
        public static class GENERATION_id2020
        {
            /// <summary>
            /// Ids are strings, not numbers, so they compare as text: "2020" and "02020" are
            /// different values, and sorting ids as strings matches numeric order only while they
            /// have the same length.
            /// </summary>
            public static string id { get { return "2020"; } }
            /// <summary>
            /// This display name, with its space, is repeated as literal text inside
            /// FOLDERS.SHARED_FOR_GENERATION and the REGISTRY_SHARED_FOR_LINES,
            /// REGISTRY_SHARED_FOR_APPLICATIONS and REGISTRY_INSTALLATION paths below. Changing it
            /// here does not change those strings.
            /// </summary>
            public static string name { get { return "Ellemex 2020"; } }

            /// <summary>
            /// This generation holds one product line. Its name equals the class-name suffix, and
            /// its id rises by one per generation: 1032 for 2017, 1033 for 2018, 1034 for 2019 and
            /// 1035 for 2020.
            /// </summary>
            public static class PRODUCT_LINE_Ellemex2020Suite
            {
                /// <summary>
                /// Shares no digits with the generation id "2020", so neither value can be computed
                /// from the other; both must be looked up.
                /// </summary>
                public static string id { get { return "1035"; } }
                /// <summary>
                /// Unlike the generation name, this one has no space. It is the segment that
                /// REGISTRY_SHARED_FOR_APPLICATIONS places after the generation name.
                /// </summary>
                public static string name { get { return "Ellemex2020Suite"; } }

                /// <summary>
                /// These folder names are relative, with no drive or base directory, so a root must
                /// be prefixed before use. Each doubled backslash is a C# escape, so
                /// "Ellemex\\Shared" holds a single separator at run time.
                /// </summary>
                public static class FOLDERS {
                    /// <summary>
                    /// ALLUSERS and CURRENTUSER return the same text. Which location is meant
                    /// therefore depends wholly on the base directory the caller joins them to.
                    /// </summary>
                    public static string ALLUSERS { get { return "Ellemex"; } }
                    public static string CURRENTUSER { get { return "Ellemex"; } }
                    /// <summary>
                    /// Returns the same value in every generation, so anything kept under this
                    /// folder is common to all of them.
                    /// </summary>
                    public static string SHARED_FOR_ALL { get { return "Ellemex\\Shared"; } }
                    /// <summary>
                    /// Built as ALLUSERS plus the generation name plus Shared: "Ellemex" +
                    /// "\Ellemex 2020" + "\Shared" gives Ellemex\Ellemex 2020\Shared. This keeps
                    /// one generation's shared data apart from another's.
                    /// </summary>
                    public static string SHARED_FOR_GENERATION { get { return "Ellemex\\Ellemex 2020\\Shared"; } }
                }

                /// <summary>
                /// Registry paths start at Software and name no hive. HKLM and HKCU return the same
                /// string, so the hive comes entirely from the root key the caller opens the path
                /// under.
                /// </summary>
                public static class REGISTRY_SHARED_FOR_ALL
                {
                    /// <summary>
                    /// Returns the same value in every generation, so settings under this key are
                    /// visible to all of them.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>
                    /// Built as "Software\Ellemex\" + generation name + "\Shared", which gives one
                    /// key per generation.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2020\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2020\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>
                    /// Inserts the product line name between the generation and Shared:
                    /// Software\Ellemex + \Ellemex 2020 + \Ellemex2020Suite + \Shared. When a
                    /// generation is added, both segments must agree with the name properties
                    /// above.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2020\\Ellemex2020Suite\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2020\\Ellemex2020Suite\\Shared"; } }
                }

                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>
                    /// Sits at generation level with no product line segment, so every product line
                    /// in one generation would resolve to this same installation key.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2020\\Installation"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2020\\Installation"; } }
                }

                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>
                    /// Holds only the common root Software\Ellemex. Application subkeys are
                    /// relative, and joining one with a backslash forms a full key:
                    /// Software\Ellemex + \ + Ellemex 2020\Ellemex Express gives
                    /// Software\Ellemex\Ellemex 2020\Ellemex Express.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex"; } }
                    public static string HKCU { get { return "Software\\Ellemex"; } }
                }

                /// <summary>
                /// Application classes are nested per product line, so the same class name, such as
                /// APPLICATION_id63, can appear in every generation without a clash. The full
                /// nesting path is what tells the copies apart.
                /// </summary>
                public static class APPLICATION_id63
                {
                    /// <summary>
                    /// Id 63 and its paths are identical in each generation here, because neither
                    /// path has a generation segment. Every generation therefore resolves this
                    /// application to one key and one folder.
                    /// </summary>
                    public static string id { get { return "63"; } }
                    public static string name { get { return "EllemexControlCenter"; } }
                    /// <summary>
                    /// subkey is relative to a registry root and folder is relative to a base
                    /// directory. Here they hold the same text, but APPLICATION_id233 shows they
                    /// can differ, so read each one separately.
                    /// </summary>
                    public static string subkey { get { return "Ellemex ControlCenter"; } }
                    public static string folder { get { return "Ellemex ControlCenter"; } }
                }

                public static class APPLICATION_id99
                {
                    public static string id { get { return "99"; } }
                    /// <summary>
                    /// name drops the space and hyphen that subkey and folder keep, so name cannot
                    /// stand in for a path segment.
                    /// </summary>
                    public static string name { get { return "EllemexBlurayPlayer"; } }
                    public static string subkey { get { return "Ellemex Blu-ray Player"; } }
                    public static string folder { get { return "Ellemex Blu-ray Player"; } }
                }

                public static class APPLICATION_id128
                {
                    public static string id { get { return "128"; } }
                    public static string name { get { return "EllemexCoverDesigner"; } }
                    public static string subkey { get { return "Ellemex CoverDesigner"; } }
                    public static string folder { get { return "Ellemex CoverDesigner"; } }
                }

                public static class APPLICATION_id155
                {
                    public static string id { get { return "155"; } }
                    public static string name { get { return "EllemexDisc2Device"; } }
                    public static string subkey { get { return "Ellemex Disc2Device"; } }
                    public static string folder { get { return "Ellemex Disc2Device"; } }
                }

                public static class APPLICATION_id157
                {
                    public static string id { get { return "157"; } }
                    public static string name { get { return "EllemexInfo"; } }
                    public static string subkey { get { return "Ellemex Info"; } }
                    public static string folder { get { return "Ellemex Info"; } }
                }

                public static class APPLICATION_id230
                {
                    /// <summary>
                    /// Unlike the shared applications above, this name gets a new id in each
                    /// generation: 198 in 2018, 215 in 2019 and 230 in 2020. The name alone
                    /// therefore does not pick out a generation's entry.
                    /// </summary>
                    public static string id { get { return "230"; } }
                    public static string name { get { return "EllemexBurningROM"; } }
                    /// <summary>
                    /// The leading "Ellemex 2020" segment places this application in its
                    /// generation's own area, so each generation's copy has a separate key and
                    /// folder.
                    /// </summary>
                    public static string subkey { get { return "Ellemex 2020\\Ellemex Burning ROM"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex Burning ROM"; } }
                }

                public static class APPLICATION_id231
                {
                    public static string id { get { return "231"; } }
                    public static string name { get { return "EllemexExpress"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex Express"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex Express"; } }
                }

                /// <summary>
                /// Declared before APPLICATION_id233 although its id is higher. Ids are not kept in
                /// ascending order, so position in the list says nothing about the number.
                /// </summary>
                public static class APPLICATION_id234
                {
                    public static string id { get { return "234"; } }
                    public static string name { get { return "EllemexVision"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex Vision"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex Vision"; } }
                }

                public static class APPLICATION_id233
                {
                    public static string id { get { return "233"; } }
                    public static string name { get { return "EllemexBurnRights"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex BurnRights"; } }
                    /// <summary>
                    /// folder adds an Ellemex Toolkit segment that subkey lacks. The result is
                    /// Ellemex 2020\Ellemex Toolkit\Ellemex BurnRights on disk but Ellemex
                    /// 2020\Ellemex BurnRights in the registry, so code must not derive one path
                    /// from the other.
                    /// </summary>
                    public static string folder { get { return "Ellemex 2020\\Ellemex Toolkit\\Ellemex BurnRights"; } }
                }

                public static class APPLICATION_id213
                {
                    /// <summary>
                    /// Reuses id 213 from 2019, but in this generation the paths have no generation
                    /// segment, while 2019's APPLICATION_id213 points to Ellemex 2019\Ellemex
                    /// Launcher. The same id maps to different locations per generation, so a
                    /// lookup needs the generation as well as the id.
                    /// </summary>
                    public static string id { get { return "213"; } }
                    public static string name { get { return "EllemexLauncher"; } }
                    public static string subkey { get { return "Ellemex Launcher"; } }
                    public static string folder { get { return "Ellemex Launcher"; } }
                }

                public static class APPLICATION_id236
                {
                    public static string id { get { return "236"; } }
                    public static string name { get { return "EllemexRescueAgent"; } }
                    /// <summary>
                    /// Both subkey and folder sit under Ellemex Toolkit here, unlike
                    /// APPLICATION_id233, where only folder does.
                    /// </summary>
                    public static string subkey { get { return "Ellemex 2020\\Ellemex Toolkit\\Ellemex RescueAgent"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex Toolkit\\Ellemex RescueAgent"; } }
                }

                public static class APPLICATION_id235
                {
                    public static string id { get { return "235"; } }
                    public static string name { get { return "EllemexRecode"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex Recode"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex Recode"; } }
                }

                public static class APPLICATION_id176
                {
                    public static string id { get { return "176"; } }
                    public static string name { get { return "IxsavelStubInstaller"; } }
                    /// <summary>
                    /// The path lies under Affiliate rather than under a generation segment. The
                    /// same id, name and paths repeat in 2018, 2019 and 2020, so all three resolve
                    /// to one key and one folder.
                    /// </summary>
                    public static string subkey { get { return "Affiliate\\ixsavel"; } }
                    public static string folder { get { return "Affiliate\\ixsavel"; } }
                }

                public static class APPLICATION_id238
                {
                    public static string id { get { return "238"; } }
                    public static string name { get { return "EllemexMediaHome"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex MediaHome"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex MediaHome"; } }
                }

                public static class APPLICATION_id240
                {
                    public static string id { get { return "240"; } }
                    public static string name { get { return "EllemexBackItUp"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex BackItUp"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex BackItUp"; } }
                }

                public static class APPLICATION_id239
                {
                    public static string id { get { return "239"; } }
                    public static string name { get { return "EllemexDuplicateManager"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex DuplicateManager"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex DuplicateManager"; } }
                }

                public static class APPLICATION_id225
                {
                    public static string id { get { return "225"; } }
                    /// <summary>
                    /// name, subkey and folder are the same bare text with no prefix. Joined to
                    /// REGISTRY_APPLICATIONS, the subkey gives Software\Ellemex\DriveSpan.
                    /// </summary>
                    public static string name { get { return "DriveSpan"; } }
                    public static string subkey { get { return "DriveSpan"; } }
                    public static string folder { get { return "DriveSpan"; } }
                }

                public static class APPLICATION_id226
                {
                    public static string id { get { return "226"; } }
                    /// <summary>
                    /// This name contains spaces, unlike most names here. Code that splits or
                    /// matches names must not assume each one is a single token.
                    /// </summary>
                    public static string name { get { return "Ellemex KnowHow PLUS"; } }
                    public static string subkey { get { return "Ellemex KnowHow PLUS"; } }
                    public static string folder { get { return "Ellemex KnowHow PLUS"; } }
                }

                public static class APPLICATION_id257
                {
                    public static string id { get { return "257"; } }
                    /// <summary>
                    /// Also a spaced name, but unlike APPLICATION_id226 its paths carry the
                    /// generation segment, so each generation gets its own location.
                    /// </summary>
                    public static string name { get { return "Ellemex DVD Player"; } }
                    public static string subkey { get { return "Ellemex 2020\\Ellemex DVD Player"; } }
                    public static string folder { get { return "Ellemex 2020\\Ellemex DVD Player"; } }
                }
            }
        }

        /// <summary>
        /// Repeats the 2020 layout with this generation's own ids, names and paths. Nothing is
        /// shared between generation classes, so a change to one structure has to be copied into
        /// the others by hand.
        /// </summary>
        public static class GENERATION_id2019
        {
            public static string id { get { return "2019"; } }
            public static string name { get { return "Ellemex 2019"; } }

            public static class PRODUCT_LINE_Ellemex2019Suite
            {
                /// <summary>
                /// 1034, one below the 2020 line's 1035 and one above the 2018 line's 1033.
                /// </summary>
                public static string id { get { return "1034"; } }
                public static string name { get { return "Ellemex2019Suite"; } }

                public static class FOLDERS {
                    public static string ALLUSERS { get { return "Ellemex"; } }
                    public static string CURRENTUSER { get { return "Ellemex"; } }
                    public static string SHARED_FOR_ALL { get { return "Ellemex\\Shared"; } }
                    /// <summary>
                    /// Gives Ellemex\Ellemex 2019\Shared, which keeps this generation's shared
                    /// files apart from those of 2020.
                    /// </summary>
                    public static string SHARED_FOR_GENERATION { get { return "Ellemex\\Ellemex 2019\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    public static string HKLM { get { return "Software\\Ellemex\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    /// <summary>
                    /// Differs from the 2020 value only in the generation segment:
                    /// Software\Ellemex\Ellemex 2019\Shared.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2019\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2019\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>
                    /// Joins "Ellemex 2019" and "Ellemex2019Suite" under Software\Ellemex, then
                    /// adds Shared, following the same pattern as every other generation.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2019\\Ellemex2019Suite\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2019\\Ellemex2019Suite\\Shared"; } }
                }

                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>
                    /// Still at generation level, with no product line segment, as in 2020.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2019\\Installation"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2019\\Installation"; } }
                }

                public static class REGISTRY_APPLICATIONS
                {
                    /// <summary>
                    /// Unchanged across generations. Only the application subkeys carry a
                    /// generation segment, and some do not carry one at all.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex"; } }
                    public static string HKCU { get { return "Software\\Ellemex"; } }
                }

                public static class APPLICATION_id63
                {
                    public static string id { get { return "63"; } }
                    public static string name { get { return "EllemexControlCenter"; } }
                    public static string subkey { get { return "Ellemex ControlCenter"; } }
                    public static string folder { get { return "Ellemex ControlCenter"; } }
                }

                public static class APPLICATION_id99
                {
                    public static string id { get { return "99"; } }
                    public static string name { get { return "EllemexBlurayPlayer"; } }
                    public static string subkey { get { return "Ellemex Blu-ray Player"; } }
                    public static string folder { get { return "Ellemex Blu-ray Player"; } }
                }

                public static class APPLICATION_id128
                {
                    public static string id { get { return "128"; } }
                    public static string name { get { return "EllemexCoverDesigner"; } }
                    public static string subkey { get { return "Ellemex CoverDesigner"; } }
                    public static string folder { get { return "Ellemex CoverDesigner"; } }
                }

                public static class APPLICATION_id155
                {
                    public static string id { get { return "155"; } }
                    public static string name { get { return "EllemexDisc2Device"; } }
                    public static string subkey { get { return "Ellemex Disc2Device"; } }
                    public static string folder { get { return "Ellemex Disc2Device"; } }
                }

                public static class APPLICATION_id157
                {
                    public static string id { get { return "157"; } }
                    public static string name { get { return "EllemexInfo"; } }
                    public static string subkey { get { return "Ellemex Info"; } }
                    public static string folder { get { return "Ellemex Info"; } }
                }

                public static class APPLICATION_id215
                {
                    /// <summary>
                    /// 215 here versus 230 in 2020 for the same name, which shows that an id cannot
                    /// be carried from one generation to the next.
                    /// </summary>
                    public static string id { get { return "215"; } }
                    public static string name { get { return "EllemexBurningROM"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex Burning ROM"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex Burning ROM"; } }
                }

                public static class APPLICATION_id216
                {
                    public static string id { get { return "216"; } }
                    public static string name { get { return "EllemexExpress"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex Express"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex Express"; } }
                }

                public static class APPLICATION_id219
                {
                    public static string id { get { return "219"; } }
                    public static string name { get { return "EllemexVision"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex Vision"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex Vision"; } }
                }

                public static class APPLICATION_id218
                {
                    public static string id { get { return "218"; } }
                    public static string name { get { return "EllemexBurnRights"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex BurnRights"; } }
                    /// <summary>
                    /// Has the same extra Ellemex Toolkit folder segment as 2020, and subkey again
                    /// lacks it.
                    /// </summary>
                    public static string folder { get { return "Ellemex 2019\\Ellemex Toolkit\\Ellemex BurnRights"; } }
                }

                public static class APPLICATION_id213
                {
                    public static string id { get { return "213"; } }
                    public static string name { get { return "EllemexLauncher"; } }
                    /// <summary>
                    /// Same id 213 as in 2020, but here both paths start with Ellemex 2019, so the
                    /// two generations keep separate keys and folders for it.
                    /// </summary>
                    public static string subkey { get { return "Ellemex 2019\\Ellemex Launcher"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex Launcher"; } }
                }

                public static class APPLICATION_id221
                {
                    public static string id { get { return "221"; } }
                    public static string name { get { return "EllemexRescueAgent"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex Toolkit\\Ellemex RescueAgent"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex Toolkit\\Ellemex RescueAgent"; } }
                }

                public static class APPLICATION_id220
                {
                    public static string id { get { return "220"; } }
                    public static string name { get { return "EllemexRecode"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex Recode"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex Recode"; } }
                }

                public static class APPLICATION_id176
                {
                    public static string id { get { return "176"; } }
                    public static string name { get { return "IxsavelStubInstaller"; } }
                    public static string subkey { get { return "Affiliate\\ixsavel"; } }
                    public static string folder { get { return "Affiliate\\ixsavel"; } }
                }

                public static class APPLICATION_id223
                {
                    public static string id { get { return "223"; } }
                    public static string name { get { return "EllemexMediaHome"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex MediaHome"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex MediaHome"; } }
                }

                public static class APPLICATION_id212
                {
                    /// <summary>
                    /// 212 is lower than the 213 above it yet is declared later. Ids in a
                    /// generation neither follow declaration order nor form an unbroken run.
                    /// </summary>
                    public static string id { get { return "212"; } }
                    public static string name { get { return "EllemexBackItUp"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex BackItUp"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex BackItUp"; } }
                }

                public static class APPLICATION_id224
                {
                    public static string id { get { return "224"; } }
                    public static string name { get { return "EllemexDuplicateManager"; } }
                    public static string subkey { get { return "Ellemex 2019\\Ellemex DuplicateManager"; } }
                    public static string folder { get { return "Ellemex 2019\\Ellemex DuplicateManager"; } }
                }

                public static class APPLICATION_id225
                {
                    /// <summary>
                    /// DriveSpan keeps id 225 and identical paths in 2019 and 2020, so both
                    /// generations point at the same location.
                    /// </summary>
                    public static string id { get { return "225"; } }
                    public static string name { get { return "DriveSpan"; } }
                    public static string subkey { get { return "DriveSpan"; } }
                    public static string folder { get { return "DriveSpan"; } }
                }

                public static class APPLICATION_id226
                {
                    public static string id { get { return "226"; } }
                    /// <summary>
                    /// KnowHow PLUS likewise keeps id 226, its spaced name and its unprefixed paths
                    /// unchanged from 2020.
                    /// </summary>
                    public static string name { get { return "Ellemex KnowHow PLUS"; } }
                    public static string subkey { get { return "Ellemex KnowHow PLUS"; } }
                    public static string folder { get { return "Ellemex KnowHow PLUS"; } }
                }
            }
        }

        /// <summary>
        /// Declares no APPLICATION_id225 or APPLICATION_id226, so a reference to either through
        /// this generation does not compile.
        /// </summary>
        public static class GENERATION_id2018
        {
            public static string id { get { return "2018"; } }
            public static string name { get { return "Ellemex 2018"; } }

            public static class PRODUCT_LINE_Ellemex2018Suite
            {
                /// <summary>
                /// 1033, one below the 2019 line's 1034.
                /// </summary>
                public static string id { get { return "1033"; } }
                public static string name { get { return "Ellemex2018Suite"; } }

                public static class FOLDERS {
                    public static string ALLUSERS { get { return "Ellemex"; } }
                    public static string CURRENTUSER { get { return "Ellemex"; } }
                    public static string SHARED_FOR_ALL { get { return "Ellemex\\Shared"; } }
                    /// <summary>
                    /// Gives Ellemex\Ellemex 2018\Shared, which follows the same
                    /// ALLUSERS-plus-generation-name pattern.
                    /// </summary>
                    public static string SHARED_FOR_GENERATION { get { return "Ellemex\\Ellemex 2018\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    public static string HKLM { get { return "Software\\Ellemex\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2018\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2018\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2018\\Ellemex2018Suite\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2018\\Ellemex2018Suite\\Shared"; } }
                }

                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>
                    /// Generation-level installation key: Software\Ellemex\Ellemex
                    /// 2018\Installation.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2018\\Installation"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2018\\Installation"; } }
                }

                public static class REGISTRY_APPLICATIONS
                {
                    public static string HKLM { get { return "Software\\Ellemex"; } }
                    public static string HKCU { get { return "Software\\Ellemex"; } }
                }

                public static class APPLICATION_id63
                {
                    public static string id { get { return "63"; } }
                    public static string name { get { return "EllemexControlCenter"; } }
                    public static string subkey { get { return "Ellemex ControlCenter"; } }
                    public static string folder { get { return "Ellemex ControlCenter"; } }
                }

                public static class APPLICATION_id99
                {
                    public static string id { get { return "99"; } }
                    public static string name { get { return "EllemexBlurayPlayer"; } }
                    public static string subkey { get { return "Ellemex Blu-ray Player"; } }
                    public static string folder { get { return "Ellemex Blu-ray Player"; } }
                }

                public static class APPLICATION_id128
                {
                    public static string id { get { return "128"; } }
                    public static string name { get { return "EllemexCoverDesigner"; } }
                    public static string subkey { get { return "Ellemex CoverDesigner"; } }
                    public static string folder { get { return "Ellemex CoverDesigner"; } }
                }

                public static class APPLICATION_id155
                {
                    public static string id { get { return "155"; } }
                    public static string name { get { return "EllemexDisc2Device"; } }
                    public static string subkey { get { return "Ellemex Disc2Device"; } }
                    public static string folder { get { return "Ellemex Disc2Device"; } }
                }

                public static class APPLICATION_id157
                {
                    public static string id { get { return "157"; } }
                    public static string name { get { return "EllemexInfo"; } }
                    public static string subkey { get { return "Ellemex Info"; } }
                    public static string folder { get { return "Ellemex Info"; } }
                }

                public static class APPLICATION_id198
                {
                    public static string id { get { return "198"; } }
                    /// <summary>
                    /// 198, the third distinct id for this name across the generations shown.
                    /// </summary>
                    public static string name { get { return "EllemexBurningROM"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex Burning ROM"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex Burning ROM"; } }
                }

                public static class APPLICATION_id199
                {
                    public static string id { get { return "199"; } }
                    public static string name { get { return "EllemexExpress"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex Express"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex Express"; } }
                }

                public static class APPLICATION_id203
                {
                    public static string id { get { return "203"; } }
                    public static string name { get { return "EllemexVision"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex Vision"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex Vision"; } }
                }

                public static class APPLICATION_id201
                {
                    public static string id { get { return "201"; } }
                    public static string name { get { return "EllemexBurnRights"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex BurnRights"; } }
                    /// <summary>
                    /// The Ellemex Toolkit segment appears in folder but not in subkey, matching
                    /// the newer generations.
                    /// </summary>
                    public static string folder { get { return "Ellemex 2018\\Ellemex Toolkit\\Ellemex BurnRights"; } }
                }

                public static class APPLICATION_id202
                {
                    /// <summary>
                    /// The launcher has id 202 here rather than 213, and its paths carry the
                    /// Ellemex 2018 segment. Its id changes between 2018 and 2019 as well.
                    /// </summary>
                    public static string id { get { return "202"; } }
                    public static string name { get { return "EllemexLauncher"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex Launcher"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex Launcher"; } }
                }

                public static class APPLICATION_id205
                {
                    public static string id { get { return "205"; } }
                    public static string name { get { return "EllemexRescueAgent"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex Toolkit\\Ellemex RescueAgent"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex Toolkit\\Ellemex RescueAgent"; } }
                }

                public static class APPLICATION_id204
                {
                    public static string id { get { return "204"; } }
                    public static string name { get { return "EllemexRecode"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex Recode"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex Recode"; } }
                }

                public static class APPLICATION_id176
                {
                    /// <summary>
                    /// Identical to the id176 entries in 2019 and 2020, with id, name and both
                    /// paths all unchanged.
                    /// </summary>
                    public static string id { get { return "176"; } }
                    public static string name { get { return "IxsavelStubInstaller"; } }
                    public static string subkey { get { return "Affiliate\\ixsavel"; } }
                    public static string folder { get { return "Affiliate\\ixsavel"; } }
                }

                public static class APPLICATION_id208
                {
                    public static string id { get { return "208"; } }
                    public static string name { get { return "EllemexMediaHome"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex MediaHome"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex MediaHome"; } }
                }

                public static class APPLICATION_id209
                {
                    public static string id { get { return "209"; } }
                    /// <summary>
                    /// 209 here, 212 in 2019 and 240 in 2020 for the same name.
                    /// </summary>
                    public static string name { get { return "EllemexBackItUp"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex BackItUp"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex BackItUp"; } }
                }

                public static class APPLICATION_id210
                {
                    public static string id { get { return "210"; } }
                    public static string name { get { return "EllemexDuplicateManager"; } }
                    public static string subkey { get { return "Ellemex 2018\\Ellemex DuplicateManager"; } }
                    public static string folder { get { return "Ellemex 2018\\Ellemex DuplicateManager"; } }
                }
            }
        }

        public static partial class GENERATION_id2017
        {
            /// <summary>
            /// This generation and its product line are declared partial, so further declarations
            /// of the same classes can add members. A property of the same name declared in two of
            /// them does not compile.
            /// </summary>
            public static string id { get { return "2017"; } }
            public static string name { get { return "Ellemex 2017"; } }

            public static partial class PRODUCT_LINE_Ellemex2017Suite
            {
                /// <summary>
                /// 1032, the lowest product line id among the generations here.
                /// </summary>
                public static string id { get { return "1032"; } }
                public static string name { get { return "Ellemex2017Suite"; } }

                public static class FOLDERS {
                    public static string ALLUSERS { get { return "Ellemex"; } }
                    public static string CURRENTUSER { get { return "Ellemex"; } }
                    public static string SHARED_FOR_ALL { get { return "Ellemex\\Shared"; } }
                    /// <summary>
                    /// Gives Ellemex\Ellemex 2017\Shared, which separates this generation's shared
                    /// folder from the later ones.
                    /// </summary>
                    public static string SHARED_FOR_GENERATION { get { return "Ellemex\\Ellemex 2017\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_ALL
                {
                    public static string HKLM { get { return "Software\\Ellemex\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_LINES
                {
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2017\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2017\\Shared"; } }
                }

                public static class REGISTRY_SHARED_FOR_APPLICATIONS
                {
                    /// <summary>
                    /// Software\Ellemex\Ellemex 2017\Ellemex2017Suite\Shared, built with the same
                    /// generation-then-product-line order.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2017\\Ellemex2017Suite\\Shared"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2017\\Ellemex2017Suite\\Shared"; } }
                }

                public static class REGISTRY_INSTALLATION
                {
                    /// <summary>
                    /// Generation-level installation key for 2017, with no product line segment.
                    /// </summary>
                    public static string HKLM { get { return "Software\\Ellemex\\Ellemex 2017\\Installation"; } }
                    public static string HKCU { get { return "Software\\Ellemex\\Ellemex 2017\\Installation"; } }
                }

                public static class REGISTRY_APPLICATIONS
                {
                    public static string HKLM { get { return "Software\\Ellemex"; } }
                    public static string HKCU { get { return "Software\\Ellemex"; } }
                }

                public static class APPLICATION_id63
                {
                    /// <summary>
                    /// Id 63 again, with the same unprefixed paths as in the later generations.
                    /// </summary>
                    public static string id { get { return "63"; } }
                    public static string name { get { return "EllemexControlCenter"; } }
                    public static string subkey { get { return "Ellemex ControlCenter"; } }
                    public static string folder { get { return "Ellemex ControlCenter"; } }
                }

                public static class APPLICATION_id99
                {
                    public static string id { get { return "99"; } }
                    public static string name { get { return "EllemexBlurayPlayer"; } }
                    public static string subkey { get { return "Ellemex Blu-ray Player"; } }
                    public static string folder { get { return "Ellemex Blu-ray Player"; } }
                }

                public static class APPLICATION_id128
                {
                    public static string id { get { return "128"; } }
                    public static string name { get { return "EllemexCoverDesigner"; } }
                    public static string subkey { get { return "Ellemex CoverDesigner"; } }
                    public static string folder { get { return "Ellemex CoverDesigner"; } }
                }

                public static partial class APPLICATION_id155
                {
                    /// <summary>
                    /// Declares id and name. Because the class is partial, subkey or folder may be
                    /// added in another declaration of it, but declaring either one in two places
                    /// does not compile.
                    /// </summary>
                    public static string id { get { return "155"; } }
                    /// <summary>
                    /// Same name as APPLICATION_id155 in every other generation, and its id does
                    /// not change either.
                    /// </summary>
                    public static string name { get { return "EllemexDisc2Device"; } }
                }
            }
        }
    }
}
