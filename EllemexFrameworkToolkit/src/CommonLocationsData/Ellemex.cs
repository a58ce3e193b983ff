/*
 * Returns fixed install-folder names, registry subkey paths, identifiers and display names for the
 * suite's apps. The values are nested as generation, then yearly product line, then application,
 * and callers reach each one through a dotted path of static type names. Every member is a static
 * read-only property whose getter returns a string literal, so there is no shared state, no
 * initialisation and no call order to respect. The outer class has no access modifier, so the
 * whole tree is visible only inside its own assembly. Folder and registry values are relative
 * paths with no drive, hive or leading separator, so a caller must supply the base and join them
 * with a backslash.
 */
using System;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
  static partial class ELLEMEX
  {
    public static partial class GENERATION_id12
    {
      public static partial class PRODUCT_LINE_Ellemex12Suite
      {
        public static partial class APPLICATION_id131
        {
          /// <summary>
          /// Folder for the generation-12 entry APPLICATION_id131, placed directly under the
          /// generation-12 directory segment with no Toolkit segment. This matches the 2018 to 2020
          /// entries that share its later name, and differs from the Toolkit-nested folders used by
          /// APPLICATION_id132 and APPLICATION_id138.
          /// </summary>
          public static String folder { get { return @"Ellemex 12\Ellemex Recode"; } }
        }
        /// <summary>
        /// Each application class exposes the same four strings: id, name, subkey and folder. For
        /// this entry, subkey and folder are identical and both include a Toolkit segment before
        /// the app directory.
        /// </summary>
        public static class APPLICATION_id132
        {
          /// <summary>
          /// The id is kept as text, and the class name's numeric suffix repeats it; nothing ties
          /// the two together, so a change to one has to be copied to the other by hand.
          /// </summary>
          public static String id { get { return "132"; } }
          /// <summary>
          /// The name drops the space that the last path segment keeps, so an exact-match lookup
          /// can't turn name into folder or back without a separate rule; read each property
          /// directly.
          /// </summary>
          public static String name { get { return "EllemexRescueAgent"; } }
          /// <summary>
          /// Relative registry subkey with no Software prefix, unlike the line-level registry paths
          /// further down, so it has to be joined to a root before a key can be opened with it.
          /// </summary>
          public static String subkey { get { return @"Ellemex 12\Ellemex Toolkit\Ellemex RescueAgent"; } }
          public static String folder { get { return @"Ellemex 12\Ellemex Toolkit\Ellemex RescueAgent"; } }
        }
        public static class APPLICATION_id133
        {
          public static String id { get { return "133"; } }
          /// <summary>
          /// The name is not the last path segment with its spaces removed: the words come in a
          /// different order, so code that pairs names with folders must read both properties and
          /// not derive one from the other.
          /// </summary>
          public static String name { get { return "WelcomeToEllemex"; } }
          public static String subkey { get { return @"Ellemex 12\Ellemex Welcome"; } }
          public static String folder { get { return @"Ellemex 12\Ellemex Welcome"; } }
        }
        public static class APPLICATION_id137
        {
          public static String id { get { return "137"; } }
          public static String name { get { return "EllemexWaveEditor"; } }
          public static String subkey { get { return @"Ellemex 12\Ellemex WaveEditor"; } }
          public static String folder { get { return @"Ellemex 12\Ellemex WaveEditor"; } }
        }
        public static class APPLICATION_id138
        {
          public static String id { get { return "138"; } }
          /// <summary>
          /// The display name matches that of APPLICATION_id233, id218 and id201 in the yearly
          /// lines, while each has its own id, so name is what lines the same app up across lines.
          /// </summary>
          public static String name { get { return "EllemexBurnRights"; } }
          /// <summary>
          /// Subkey and folder differ here: folder inserts a Toolkit segment before the app
          /// directory and subkey does not. Registry and disk lookups for this app must therefore
          /// each use their own property; the same split recurs for this name in the 2018, 2019 and
          /// 2020 lines.
          /// </summary>
          public static String subkey { get { return @"Ellemex 12\Ellemex BurnRights"; } }
          public static String folder { get { return @"Ellemex 12\Ellemex Toolkit\Ellemex BurnRights"; } }
        }
        public static class APPLICATION_id139
        {
          public static String id { get { return "139"; } }
          public static String name { get { return "EllemexSoundTrax"; } }
          public static String subkey { get { return @"Ellemex 12\Ellemex SoundTrax"; } }
          public static String folder { get { return @"Ellemex 12\Ellemex SoundTrax"; } }
        }
        public static class APPLICATION_id142
        {
          public static String id { get { return "142"; } }
          public static String name { get { return "EllemexLauncher"; } }
          /// <summary>
          /// Both paths begin with the generation-12 directory segment. This differs from the 2020
          /// line's entry of the same name, whose paths have no leading segment at all.
          /// </summary>
          public static String subkey { get { return @"Ellemex 12\Ellemex Launcher"; } }
          public static String folder { get { return @"Ellemex 12\Ellemex Launcher"; } }
        }
      }
    }
    public static partial class GENERATION_id11
    {
      /// <summary>
      /// Generation id is the text "11" and name a display string containing a space. Because both
      /// are strings, comparing ids as text orders by characters: "11" sorts before "9", so numeric
      /// ordering needs a parse first.
      /// </summary>
      public static String id { get { return "11"; } }
      public static String name { get { return "Ellemex 11"; } }

      /// <summary>
      /// Each yearly line below follows one layout: an id and a name, a FOLDERS class, registry
      /// path classes each holding an HKLM and an HKCU string, then one class per app.
      /// </summary>
      public static class PRODUCT_LINE_Ellemex2020Suite
      {
        /// <summary>
        /// Line ids drop by one for each older year: 1035 here, then 1034, 1033 and 1032 for the
        /// next three lines. They are strings, so any arithmetic on them needs a parse.
        /// </summary>
        public static String id { get { return "1035"; } }
        /// <summary>
        /// This value appears verbatim as a path segment in REGISTRY_SHARED_FOR_APPLICATIONS below,
        /// so changing one without the other breaks the match between them.
        /// </summary>
        public static String name { get { return "Ellemex2020Suite"; } }
        /// <summary>
        /// Relative folder names with no drive or root. ALLUSERS and CURRENTUSER hold identical
        /// text, so only the base directory a caller joins them to separates the two.
        /// </summary>
        public static class FOLDERS
        {
          public static String ALLUSERS { get { return "Ellemex"; } }
          public static String CURRENTUSER { get { return "Ellemex"; } }
          /// <summary>
          /// Identical in every line shown, so all lines resolve to one common directory.
          /// SHARED_FOR_GENERATION adds the line's year segment and is the per-line location.
          /// </summary>
          public static String SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }
          public static String SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 2020\Shared"; } }
        }
        /// <summary>
        /// In every registry class here, HKLM and HKCU hold the same path. The property chosen only
        /// tells the caller which hive to open that path under.
        /// </summary>
        public static class REGISTRY_SHARED_FOR_ALL
        {
          public static String HKLM { get { return @"Software\Ellemex\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Shared"; } }
        }
        /// <summary>
        /// The year segment here matches the one in FOLDERS.SHARED_FOR_GENERATION, which is 2020 in
        /// both, so the per-line registry key and folder follow the same naming.
        /// </summary>
        public static class REGISTRY_SHARED_FOR_LINES
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2020\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2020\Shared"; } }
        }
        /// <summary>
        /// Built from four parts in order: the Software root, the 2020 year segment, this line's
        /// name value, and a final Shared segment. The 2019 and 2018 lines follow the same pattern
        /// with their own year and name.
        /// </summary>
        public static class REGISTRY_SHARED_FOR_APPLICATIONS
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2020\Ellemex2020Suite\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2020\Ellemex2020Suite\Shared"; } }
        }
        /// <summary>
        /// Sits under the same year segment as the line-level Shared key, next to it rather than
        /// under the line's name segment.
        /// </summary>
        public static class REGISTRY_INSTALLATION
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2020\Installation"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2020\Installation"; } }
        }
        /// <summary>
        /// The shallowest registry path, just the Software segment and one segment below it. The
        /// app subkeys below have no Software prefix, and several start with a year segment, so a
        /// full key needs a root such as this one joined with a single backslash.
        /// </summary>
        public static class REGISTRY_APPLICATIONS
        {
          public static String HKLM { get { return @"Software\Ellemex"; } }
          public static String HKCU { get { return @"Software\Ellemex"; } }
        }
        /// <summary>
        /// Entries 63, 99, 128, 155 and 157 have no year segment in subkey or folder, and they
        /// carry the same id and values in the 2018, 2019 and 2020 lines. All three lines therefore
        /// point at one location for each of them.
        /// </summary>
        public static class APPLICATION_id63
        {
          public static String id { get { return "63"; } }
          public static String name { get { return "EllemexControlCenter"; } }
          public static String subkey { get { return @"Ellemex ControlCenter"; } }
          public static String folder { get { return @"Ellemex ControlCenter"; } }
        }
        public static class APPLICATION_id99
        {
          public static String id { get { return "99"; } }
          public static String name { get { return "EllemexBlurayPlayer"; } }
          public static String subkey { get { return @"Ellemex Blu-ray Player"; } }
          public static String folder { get { return @"Ellemex Blu-ray Player"; } }
        }
        public static class APPLICATION_id128
        {
          public static String id { get { return "128"; } }
          public static String name { get { return "EllemexCoverDesigner"; } }
          public static String subkey { get { return @"Ellemex CoverDesigner"; } }
          public static String folder { get { return @"Ellemex CoverDesigner"; } }
        }
        public static class APPLICATION_id155
        {
          public static String id { get { return "155"; } }
          public static String name { get { return "EllemexDisc2Device"; } }
          public static String subkey { get { return @"Ellemex Disc2Device"; } }
          public static String folder { get { return @"Ellemex Disc2Device"; } }
        }
        public static class APPLICATION_id157
        {
          public static String id { get { return "157"; } }
          public static String name { get { return "EllemexInfo"; } }
          public static String subkey { get { return @"Ellemex Info"; } }
          public static String folder { get { return @"Ellemex Info"; } }
        }
        /// <summary>
        /// From here on, year-specific apps have the year segment in both paths and a different id
        /// in each line. For example, this app is 230 here, 215 in 2019 and 198 in 2018, while its
        /// name stays the same.
        /// </summary>
        public static class APPLICATION_id230
        {
          public static String id { get { return "230"; } }
          public static String name { get { return "EllemexBurningROM"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex Burning ROM"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex Burning ROM"; } }
        }
        public static class APPLICATION_id231
        {
          public static String id { get { return "231"; } }
          public static String name { get { return "EllemexExpress"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex Express"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex Express"; } }
        }
        /// <summary>
        /// Entries are not in id order (234 is declared before 233), so find an entry by its class
        /// name or id, never by its position.
        /// </summary>
        public static class APPLICATION_id234
        {
          public static String id { get { return "234"; } }
          public static String name { get { return "EllemexVision"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex Vision"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex Vision"; } }
        }
        public static class APPLICATION_id233
        {
          public static String id { get { return "233"; } }
          public static String name { get { return "EllemexBurnRights"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex BurnRights"; } }
          /// <summary>
          /// As with APPLICATION_id138, the folder adds a Toolkit segment that the subkey does not
          /// have. Example: the subkey ends in the 2020 segment and then the app directory, while
          /// the folder ends in the 2020 segment, then Toolkit, then the app directory.
          /// </summary>
          public static String folder { get { return @"Ellemex 2020\Ellemex Toolkit\Ellemex BurnRights"; } }
        }
        /// <summary>
        /// Shares id 213 with the 2019 line's entry of the same name. Here subkey and folder have
        /// no year segment, while the 2019 entry's do, so the same id gives different paths
        /// depending on which line is asked.
        /// </summary>
        public static class APPLICATION_id213
        {
          public static String id { get { return "213"; } }
          public static String name { get { return "EllemexLauncher"; } }
          public static String subkey { get { return @"Ellemex Launcher"; } }
          public static String folder { get { return @"Ellemex Launcher"; } }
        }
        public static class APPLICATION_id236
        {
          public static String id { get { return "236"; } }
          public static String name { get { return "EllemexRescueAgent"; } }
          /// <summary>
          /// Unlike APPLICATION_id233, subkey and folder both include the Toolkit segment here, so
          /// this entry's registry and disk paths line up.
          /// </summary>
          public static String subkey { get { return @"Ellemex 2020\Ellemex Toolkit\Ellemex RescueAgent"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex Toolkit\Ellemex RescueAgent"; } }
        }
        public static class APPLICATION_id235
        {
          public static String id { get { return "235"; } }
          public static String name { get { return "EllemexRecode"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex Recode"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex Recode"; } }
        }
        /// <summary>
        /// Identical in all three lines, with id 176. Its paths sit under an Affiliate segment
        /// instead of a year or product segment, and its name shares no words with its last path
        /// segment.
        /// </summary>
        public static class APPLICATION_id176
        {
          public static String id { get { return "176"; } }
          public static String name { get { return "StashimiStubInstaller"; } }
          public static String subkey { get { return @"Affiliate\stashimi"; } }
          public static String folder { get { return @"Affiliate\stashimi"; } }
        }
        public static class APPLICATION_id238
        {
          public static String id { get { return "238"; } }
          public static String name { get { return "EllemexMediaHome"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex MediaHome"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex MediaHome"; } }
        }
        public static class APPLICATION_id240
        {
          public static String id { get { return "240"; } }
          public static String name { get { return "EllemexBackItUp"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex BackItUp"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex BackItUp"; } }
        }
        public static class APPLICATION_id239
        {
          public static String id { get { return "239"; } }
          public static String name { get { return "EllemexDuplicateManager"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex DuplicateManager"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex DuplicateManager"; } }
        }
        /// <summary>
        /// Same id, name and paths as in the 2019 line. All three strings are the same single word,
        /// with no year segment and no directory in common with the other entries.
        /// </summary>
        public static class APPLICATION_id225
        {
          public static String id { get { return "225"; } }
          public static String name { get { return "DriveSpan"; } }
          public static String subkey { get { return @"DriveSpan"; } }
          public static String folder { get { return @"DriveSpan"; } }
        }
        public static class APPLICATION_id226
        {
          public static String id { get { return "226"; } }
          /// <summary>
          /// Unlike most names here, this one contains spaces, so code must not assume name is a
          /// single token without spaces.
          /// </summary>
          public static String name { get { return "Ellemex KnowHow PLUS"; } }
          public static String subkey { get { return @"Ellemex KnowHow PLUS"; } }
          public static String folder { get { return @"Ellemex KnowHow PLUS"; } }
        }
        public static class APPLICATION_id257
        {
          public static String id { get { return "257"; } }
          /// <summary>
          /// The name contains spaces, like APPLICATION_id226's, and the subkey carries the 2020
          /// year segment.
          /// </summary>
          public static String name { get { return "Ellemex DVD Player"; } }
          public static String subkey { get { return @"Ellemex 2020\Ellemex DVD Player"; } }
          public static String folder { get { return @"Ellemex 2020\Ellemex DVD Player"; } }
        }
      }

      /// <summary>
      /// Same layout as the 2020 line, with the year segment changed to 2019 in every path that
      /// depends on the year. The SHARED_FOR_ALL folder and registry paths stay the same.
      /// </summary>
      public static class PRODUCT_LINE_Ellemex2019Suite
      {
        /// <summary>
        /// One less than the 2020 line's 1035, following the step-down-by-one rule.
        /// </summary>
        public static String id { get { return "1034"; } }
        public static String name { get { return "Ellemex2019Suite"; } }
        public static class FOLDERS
        {
          public static String ALLUSERS { get { return "Ellemex"; } }
          public static String CURRENTUSER { get { return "Ellemex"; } }
          public static String SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }
          /// <summary>
          /// Its year segment has to match the one in REGISTRY_SHARED_FOR_LINES below, 2019 in
          /// both.
          /// </summary>
          public static String SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 2019\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_ALL
        {
          public static String HKLM { get { return @"Software\Ellemex\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_LINES
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2019\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2019\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_APPLICATIONS
        {
          /// <summary>
          /// Combines the 2019 year segment with this line's name value, which here is
          /// Ellemex2019Suite as given above.
          /// </summary>
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2019\Ellemex2019Suite\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2019\Ellemex2019Suite\Shared"; } }
        }
        public static class REGISTRY_INSTALLATION
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2019\Installation"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2019\Installation"; } }
        }
        public static class REGISTRY_APPLICATIONS
        {
          public static String HKLM { get { return @"Software\Ellemex"; } }
          public static String HKCU { get { return @"Software\Ellemex"; } }
        }
        public static class APPLICATION_id63
        {
          public static String id { get { return "63"; } }
          public static String name { get { return "EllemexControlCenter"; } }
          public static String subkey { get { return @"Ellemex ControlCenter"; } }
          public static String folder { get { return @"Ellemex ControlCenter"; } }
        }
        public static class APPLICATION_id99
        {
          public static String id { get { return "99"; } }
          public static String name { get { return "EllemexBlurayPlayer"; } }
          public static String subkey { get { return @"Ellemex Blu-ray Player"; } }
          public static String folder { get { return @"Ellemex Blu-ray Player"; } }
        }
        public static class APPLICATION_id128
        {
          public static String id { get { return "128"; } }
          public static String name { get { return "EllemexCoverDesigner"; } }
          public static String subkey { get { return @"Ellemex CoverDesigner"; } }
          public static String folder { get { return @"Ellemex CoverDesigner"; } }
        }
        public static class APPLICATION_id155
        {
          public static String id { get { return "155"; } }
          public static String name { get { return "EllemexDisc2Device"; } }
          public static String subkey { get { return @"Ellemex Disc2Device"; } }
          public static String folder { get { return @"Ellemex Disc2Device"; } }
        }
        public static class APPLICATION_id157
        {
          public static String id { get { return "157"; } }
          public static String name { get { return "EllemexInfo"; } }
          public static String subkey { get { return @"Ellemex Info"; } }
          public static String folder { get { return @"Ellemex Info"; } }
        }
        /// <summary>
        /// The same app is APPLICATION_id230 in the 2020 line and APPLICATION_id198 in the 2018
        /// line; the name matches across all three, and the id and year segment differ.
        /// </summary>
        public static class APPLICATION_id215
        {
          public static String id { get { return "215"; } }
          public static String name { get { return "EllemexBurningROM"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex Burning ROM"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex Burning ROM"; } }
        }
        public static class APPLICATION_id216
        {
          public static String id { get { return "216"; } }
          public static String name { get { return "EllemexExpress"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex Express"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex Express"; } }
        }
        public static class APPLICATION_id219
        {
          public static String id { get { return "219"; } }
          public static String name { get { return "EllemexVision"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex Vision"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex Vision"; } }
        }
        public static class APPLICATION_id218
        {
          public static String id { get { return "218"; } }
          public static String name { get { return "EllemexBurnRights"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex BurnRights"; } }
          /// <summary>
          /// Again, folder inserts a Toolkit segment that subkey does not have, the same split as
          /// the 2020 and generation-12 entries with this name.
          /// </summary>
          public static String folder { get { return @"Ellemex 2019\Ellemex Toolkit\Ellemex BurnRights"; } }
        }
        /// <summary>
        /// Id 213 is also used by the 2020 line's entry of this name. Here, though, both paths
        /// start with the 2019 year segment, so which line the caller reads decides the path.
        /// </summary>
        public static class APPLICATION_id213
        {
          public static String id { get { return "213"; } }
          public static String name { get { return "EllemexLauncher"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex Launcher"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex Launcher"; } }
        }
        public static class APPLICATION_id221
        {
          public static String id { get { return "221"; } }
          public static String name { get { return "EllemexRescueAgent"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex Toolkit\Ellemex RescueAgent"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex Toolkit\Ellemex RescueAgent"; } }
        }
        public static class APPLICATION_id220
        {
          public static String id { get { return "220"; } }
          public static String name { get { return "EllemexRecode"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex Recode"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex Recode"; } }
        }
        public static class APPLICATION_id176
        {
          public static String id { get { return "176"; } }
          public static String name { get { return "StashimiStubInstaller"; } }
          public static String subkey { get { return @"Affiliate\stashimi"; } }
          public static String folder { get { return @"Affiliate\stashimi"; } }
        }
        public static class APPLICATION_id223
        {
          public static String id { get { return "223"; } }
          public static String name { get { return "EllemexMediaHome"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex MediaHome"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex MediaHome"; } }
        }
        public static class APPLICATION_id212
        {
          public static String id { get { return "212"; } }
          public static String name { get { return "EllemexBackItUp"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex BackItUp"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex BackItUp"; } }
        }
        public static class APPLICATION_id224
        {
          public static String id { get { return "224"; } }
          public static String name { get { return "EllemexDuplicateManager"; } }
          public static String subkey { get { return @"Ellemex 2019\Ellemex DuplicateManager"; } }
          public static String folder { get { return @"Ellemex 2019\Ellemex DuplicateManager"; } }
        }
        /// <summary>
        /// Matches the 2020 line's APPLICATION_id225 exactly, so the two lines resolve to the same
        /// folder and subkey for it.
        /// </summary>
        public static class APPLICATION_id225
        {
          public static String id { get { return "225"; } }
          public static String name { get { return "DriveSpan"; } }
          public static String subkey { get { return @"DriveSpan"; } }
          public static String folder { get { return @"DriveSpan"; } }
        }
        public static class APPLICATION_id226
        {
          public static String id { get { return "226"; } }
          public static String name { get { return "Ellemex KnowHow PLUS"; } }
          public static String subkey { get { return @"Ellemex KnowHow PLUS"; } }
          public static String folder { get { return @"Ellemex KnowHow PLUS"; } }
        }
      }

      /// <summary>
      /// Same layout again with the 2018 year segment; its id, 1033, continues the
      /// step-down-by-one.
      /// </summary>
      public static class PRODUCT_LINE_Ellemex2018Suite
      {
        public static String id { get { return "1033"; } }
        public static String name { get { return "Ellemex2018Suite"; } }
        public static class FOLDERS
        {
          public static String ALLUSERS { get { return "Ellemex"; } }
          public static String CURRENTUSER { get { return "Ellemex"; } }
          public static String SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }
          public static String SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 2018\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_ALL
        {
          public static String HKLM { get { return @"Software\Ellemex\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_LINES
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2018\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2018\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_APPLICATIONS
        {
          /// <summary>
          /// Follows the same pattern as the other lines: Software root, 2018 year segment, this
          /// line's name value, then Shared.
          /// </summary>
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2018\Ellemex2018Suite\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2018\Ellemex2018Suite\Shared"; } }
        }
        public static class REGISTRY_INSTALLATION
        {
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2018\Installation"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2018\Installation"; } }
        }
        public static class REGISTRY_APPLICATIONS
        {
          public static String HKLM { get { return @"Software\Ellemex"; } }
          public static String HKCU { get { return @"Software\Ellemex"; } }
        }
        public static class APPLICATION_id63
        {
          public static String id { get { return "63"; } }
          public static String name { get { return "EllemexControlCenter"; } }
          public static String subkey { get { return @"Ellemex ControlCenter"; } }
          public static String folder { get { return @"Ellemex ControlCenter"; } }
        }
        public static class APPLICATION_id99
        {
          public static String id { get { return "99"; } }
          public static String name { get { return "EllemexBlurayPlayer"; } }
          public static String subkey { get { return @"Ellemex Blu-ray Player"; } }
          public static String folder { get { return @"Ellemex Blu-ray Player"; } }
        }
        public static class APPLICATION_id128
        {
          public static String id { get { return "128"; } }
          public static String name { get { return "EllemexCoverDesigner"; } }
          public static String subkey { get { return @"Ellemex CoverDesigner"; } }
          public static String folder { get { return @"Ellemex CoverDesigner"; } }
        }
        public static class APPLICATION_id155
        {
          public static String id { get { return "155"; } }
          public static String name { get { return "EllemexDisc2Device"; } }
          public static String subkey { get { return @"Ellemex Disc2Device"; } }
          public static String folder { get { return @"Ellemex Disc2Device"; } }
        }
        public static class APPLICATION_id157
        {
          public static String id { get { return "157"; } }
          public static String name { get { return "EllemexInfo"; } }
          public static String subkey { get { return @"Ellemex Info"; } }
          public static String folder { get { return @"Ellemex Info"; } }
        }
        public static class APPLICATION_id198
        {
          public static String id { get { return "198"; } }
          public static String name { get { return "EllemexBurningROM"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex Burning ROM"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex Burning ROM"; } }
        }
        public static class APPLICATION_id199
        {
          public static String id { get { return "199"; } }
          public static String name { get { return "EllemexExpress"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex Express"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex Express"; } }
        }
        public static class APPLICATION_id203
        {
          public static String id { get { return "203"; } }
          public static String name { get { return "EllemexVision"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex Vision"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex Vision"; } }
        }
        public static class APPLICATION_id201
        {
          public static String id { get { return "201"; } }
          public static String name { get { return "EllemexBurnRights"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex BurnRights"; } }
          /// <summary>
          /// Folder adds the Toolkit segment and subkey doesn't, just as in the 2019 and 2020
          /// entries with this name.
          /// </summary>
          public static String folder { get { return @"Ellemex 2018\Ellemex Toolkit\Ellemex BurnRights"; } }
        }
        /// <summary>
        /// In this line the entry with this name uses id 202 and not 213, and its paths carry the
        /// 2018 year segment.
        /// </summary>
        public static class APPLICATION_id202
        {
          public static String id { get { return "202"; } }
          public static String name { get { return "EllemexLauncher"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex Launcher"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex Launcher"; } }
        }
        public static class APPLICATION_id205
        {
          public static String id { get { return "205"; } }
          public static String name { get { return "EllemexRescueAgent"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex Toolkit\Ellemex RescueAgent"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex Toolkit\Ellemex RescueAgent"; } }
        }
        public static class APPLICATION_id204
        {
          public static String id { get { return "204"; } }
          public static String name { get { return "EllemexRecode"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex Recode"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex Recode"; } }
        }
        /// <summary>
        /// Same id and values as in the 2019 and 2020 lines; none of its strings depend on the
        /// year.
        /// </summary>
        public static class APPLICATION_id176
        {
          public static String id { get { return "176"; } }
          public static String name { get { return "StashimiStubInstaller"; } }
          public static String subkey { get { return @"Affiliate\stashimi"; } }
          public static String folder { get { return @"Affiliate\stashimi"; } }
        }
        public static class APPLICATION_id208
        {
          public static String id { get { return "208"; } }
          public static String name { get { return "EllemexMediaHome"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex MediaHome"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex MediaHome"; } }
        }
        public static class APPLICATION_id209
        {
          public static String id { get { return "209"; } }
          public static String name { get { return "EllemexBackItUp"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex BackItUp"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex BackItUp"; } }
        }
        public static class APPLICATION_id210
        {
          public static String id { get { return "210"; } }
          public static String name { get { return "EllemexDuplicateManager"; } }
          public static String subkey { get { return @"Ellemex 2018\Ellemex DuplicateManager"; } }
          public static String folder { get { return @"Ellemex 2018\Ellemex DuplicateManager"; } }
        }
      }

      public static partial class PRODUCT_LINE_Ellemex2017Suite
      {
        /// <summary>
        /// Id 1032 is one below the 2018 line's 1033, which continues the yearly step.
        /// </summary>
        public static String id { get { return "1032"; } }
        public static String name { get { return "Ellemex2017Suite"; } }
        public static class FOLDERS
        {
          public static String ALLUSERS { get { return "Ellemex"; } }
          public static String CURRENTUSER { get { return "Ellemex"; } }
          /// <summary>
          /// Same common directory as in every other line shown.
          /// </summary>
          public static String SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }
          /// <summary>
          /// The 2017 year segment here must stay in step with REGISTRY_SHARED_FOR_LINES below.
          /// </summary>
          public static String SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 2017\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_ALL
        {
          /// <summary>
          /// HKLM and HKCU are equal here as well, and they match the SHARED_FOR_ALL registry paths
          /// of the other lines.
          /// </summary>
          public static String HKLM { get { return @"Software\Ellemex\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Shared"; } }
        }
        public static class REGISTRY_SHARED_FOR_LINES
        {
          /// <summary>
          /// Uses the 2017 year segment, matching FOLDERS.SHARED_FOR_GENERATION above; as
          /// elsewhere, HKLM and HKCU hold the same text.
          /// </summary>
          public static String HKLM { get { return @"Software\Ellemex\Ellemex 2017\Shared"; } }
          public static String HKCU { get { return @"Software\Ellemex\Ellemex 2017\Shared"; } }
        }
      }
    }
  }
}
