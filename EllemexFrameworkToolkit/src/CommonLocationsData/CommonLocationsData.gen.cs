/*
 * Supplies fixed registry paths, folder paths and identifiers for several product lines, arranged
 * as nested static classes so a caller reaches a value by its full qualified name, such as a
 * line's REGISTRY_INSTALLATION.HKLM or an application's subkey. Every member is an
 * expression-bodied static property returning a verbatim string literal, so there is no state, no
 * initialization order and no failure path, and each read yields the same constant. All registry
 * values are paths relative to a hive and all folder values are relative to a base directory; the
 * hive or base is left to the caller. Because the outermost class is internal, every nested public
 * member is reachable only from within the same assembly.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData {
	
	internal static partial class ELLEMEX {
		public static partial class GENERATION_id11 {
			public static partial class PRODUCT_LINE_Ellemex2017Suite {
				/// <summary>
				/// The HKLM and HKCU values here, as in every registry class below, are the same
				/// relative path, so the hive a caller means is set by which root key it opens, not
				/// by the string. This line class is partial, so its full member set is the union
				/// of all its declarations in the assembly.
				/// </summary>
				public static class REGISTRY_SHARED_FOR_APPLICATIONS {
					/// <summary>
					/// The path nests a per-line segment under the generation key, one level deeper
					/// than the Installation key that follows, which sits directly under the
					/// generation key.
					/// </summary>
					public static string HKLM => @"Software\Ellemex\Ellemex 2017\Ellemex2017Suite\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 2017\Ellemex2017Suite\Shared";
				}
				/// <summary>
				/// Installation data is keyed per generation rather than per line, so any line
				/// sharing the same generation segment resolves to this same key.
				/// </summary>
				public static class REGISTRY_INSTALLATION {
					public static string HKLM => @"Software\Ellemex\Ellemex 2017\Installation";
					public static string HKCU => @"Software\Ellemex\Ellemex 2017\Installation";
				}
				
				/// <summary>
				/// Serves as the common root to which each application's subkey is relative; it
				/// carries no generation segment because versioned applications put the generation
				/// into their own subkey instead.
				/// </summary>
				public static class REGISTRY_APPLICATIONS {
					/// <summary>
					/// The subkeys below have no leading backslash, so joining them to this root
					/// needs a separator: this value, a backslash and the id181 subkey give
					/// Software\Ellemex\Ellemex 2017\Ellemex Burning ROM.
					/// </summary>
					public static string HKLM => @"Software\Ellemex";
					public static string HKCU => @"Software\Ellemex";
				}

				/// <summary>
				/// Each application class repeats its number in the id property as a string, so
				/// comparing with a numeric id needs parsing or formatting first. The classes for
				/// 63, 99, 128, 155 and 157 carry unversioned subkeys and the same values wherever
				/// they recur in the other lines.
				/// </summary>
				public static class APPLICATION_id63 {
					public static string id => @"63";
					public static string name => @"EllemexControlCenter";
					/// <summary>
					/// subkey and folder are separate properties because they are not always equal
					/// (see id184 below), so code must read the one matching the store it touches
					/// rather than reuse one for the other.
					/// </summary>
					public static string subkey => @"Ellemex ControlCenter";
					public static string folder => @"Ellemex ControlCenter";
				}
				public static class APPLICATION_id99 {
					public static string id => @"99";
					public static string name => @"EllemexBlurayPlayer";
					/// <summary>
					/// name drops both the spaces and the hyphen of the subkey, so a subkey cannot
					/// be rebuilt from name by inserting spaces alone.
					/// </summary>
					public static string subkey => @"Ellemex Blu-ray Player";
					public static string folder => @"Ellemex Blu-ray Player";
				}
				public static class APPLICATION_id128 {
					public static string id => @"128";
					public static string name => @"EllemexCoverDesigner";
					public static string subkey => @"Ellemex CoverDesigner";
					public static string folder => @"Ellemex CoverDesigner";
				}
				public static class APPLICATION_id155 {
					public static string id => @"155";
					public static string name => @"EllemexDisc2Device";
					public static string subkey => @"Ellemex Disc2Device";
					public static string folder => @"Ellemex Disc2Device";
				}
				public static class APPLICATION_id157 {
					public static string id => @"157";
					public static string name => @"EllemexInfo";
					public static string subkey => @"Ellemex Info";
					public static string folder => @"Ellemex Info";
				}
				/// <summary>
				/// From here the applications are versioned: the generation folder is the first
				/// segment of both subkey and folder, and the same name recurs in other lines under
				/// another id. EllemexBurningROM, for example, is 181 here and 170, 158, 145 and
				/// 127 in the other lines, so name alone does not pick one class across lines.
				/// </summary>
				public static class APPLICATION_id181 {
					public static string id => @"181";
					public static string name => @"EllemexBurningROM";
					/// <summary>
					/// The backslash inside the subkey is a registry path separator, so this
					/// application's key sits two levels under the applications root rather than
					/// one.
					/// </summary>
					public static string subkey => @"Ellemex 2017\Ellemex Burning ROM";
					public static string folder => @"Ellemex 2017\Ellemex Burning ROM";
				}
				public static class APPLICATION_id182 {
					public static string id => @"182";
					public static string name => @"EllemexExpress";
					public static string subkey => @"Ellemex 2017\Ellemex Express";
					public static string folder => @"Ellemex 2017\Ellemex Express";
				}
				/// <summary>
				/// Declarations are not sorted by id (186 precedes 184, and 188 precedes 187);
				/// order has no effect, since each class is reached only by its name.
				/// </summary>
				public static class APPLICATION_id186 {
					public static string id => @"186";
					public static string name => @"EllemexVision";
					public static string subkey => @"Ellemex 2017\Ellemex Vision";
					public static string folder => @"Ellemex 2017\Ellemex Vision";
				}
				public static class APPLICATION_id184 {
					public static string id => @"184";
					public static string name => @"EllemexBurnRights";
					public static string subkey => @"Ellemex 2017\Ellemex BurnRights";
					/// <summary>
					/// folder adds an Ellemex Toolkit segment that subkey lacks, so the registry
					/// key and the install directory diverge for this application; the same split
					/// recurs for BurnRights in every line that declares it.
					/// </summary>
					public static string folder => @"Ellemex 2017\Ellemex Toolkit\Ellemex BurnRights";
				}
				public static class APPLICATION_id185 {
					public static string id => @"185";
					public static string name => @"EllemexLauncher";
					public static string subkey => @"Ellemex 2017\Ellemex Launcher";
					public static string folder => @"Ellemex 2017\Ellemex Launcher";
				}
				public static class APPLICATION_id188 {
					public static string id => @"188";
					public static string name => @"EllemexRescueAgent";
					/// <summary>
					/// Unlike BurnRights, RescueAgent has the Toolkit segment in both subkey and
					/// folder, so the two values stay equal.
					/// </summary>
					public static string subkey => @"Ellemex 2017\Ellemex Toolkit\Ellemex RescueAgent";
					public static string folder => @"Ellemex 2017\Ellemex Toolkit\Ellemex RescueAgent";
				}
				public static class APPLICATION_id187 {
					public static string id => @"187";
					public static string name => @"EllemexRecode";
					public static string subkey => @"Ellemex 2017\Ellemex Recode";
					public static string folder => @"Ellemex 2017\Ellemex Recode";
				}

				/// <summary>
				/// id176 sits under an Affiliate segment outside any generation folder, and the
				/// 2016 line declares a class with identical values, so both lines resolve to the
				/// same key and folder.
				/// </summary>
				public static class APPLICATION_id176 {
					public static string id => @"176";
					public static string name => @"StashimiStubInstaller";
					/// <summary>
					/// The lowercase last segment is kept as written; registry and file-system
					/// lookups on Windows are case-insensitive, so its case does not change which
					/// key or folder is reached.
					/// </summary>
					public static string subkey => @"Affiliate\stashimi";
					public static string folder => @"Affiliate\stashimi";
				}

				public static class APPLICATION_id191 {
					public static string id => @"191";
					public static string name => @"EllemexMediaHome";
					public static string subkey => @"Ellemex 2017\Ellemex MediaHome";
					public static string folder => @"Ellemex 2017\Ellemex MediaHome";
				}
				/// <summary>
				/// BackItUp takes the 2017 segment here; the 15 and 12 lines declare it as ids 148
				/// and 126 with their own generation segments.
				/// </summary>
				public static class APPLICATION_id192 {
					public static string id => @"192";
					public static string name => @"EllemexBackItUp";
					public static string subkey => @"Ellemex 2017\Ellemex BackItUp";
					public static string folder => @"Ellemex 2017\Ellemex BackItUp";
				}

			}
			/// <summary>
			/// Unlike the 2017 declaration, this line class is not partial and carries its own id
			/// and name strings, a FOLDERS class and two extra shared registry classes, forming a
			/// chain from keys shared by all lines down to this line's own shared key.
			/// </summary>
			public static class PRODUCT_LINE_Ellemex2016Suite {
				/// <summary>
				/// The line id is a string, as the application ids are, so a numeric comparison
				/// needs parsing first.
				/// </summary>
				public static string id => @"1031";
				public static string name => @"Ellemex2016Suite";
				/// <summary>
				/// Folder values are relative, with no drive or root; ALLUSERS and CURRENTUSER are
				/// the same string, so only the caller's choice of base directory decides whether a
				/// per-machine or a per-user location is meant.
				/// </summary>
				public static class FOLDERS {
					public static string ALLUSERS => @"Ellemex";
					public static string CURRENTUSER => @"Ellemex";
					/// <summary>
					/// SHARED_FOR_ALL and SHARED_FOR_GENERATION both begin with the ALLUSERS
					/// segment, so joined to the same base they name subfolders inside it, for
					/// example base\Ellemex\Ellemex 2016\Shared.
					/// </summary>
					public static string SHARED_FOR_ALL => @"Ellemex\Shared";
					public static string SHARED_FOR_GENERATION => @"Ellemex\Ellemex 2016\Shared";
				}
				/// <summary>
				/// Registry sharing has three levels: this key is the same in every line,
				/// REGISTRY_SHARED_FOR_LINES adds the generation segment, and
				/// REGISTRY_SHARED_FOR_APPLICATIONS adds the line name beneath that.
				/// </summary>
				public static class REGISTRY_SHARED_FOR_ALL {
					public static string HKLM => @"Software\Ellemex\Shared";
					public static string HKCU => @"Software\Ellemex\Shared";
				}
				public static class REGISTRY_SHARED_FOR_LINES {
					public static string HKLM => @"Software\Ellemex\Ellemex 2016\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 2016\Shared";
				}
				public static class REGISTRY_SHARED_FOR_APPLICATIONS {
					/// <summary>
					/// The fourth segment equals this class's name property, so the per-line key is
					/// the generation key, then name, then Shared; changing name without this path
					/// would break that correspondence.
					/// </summary>
					public static string HKLM => @"Software\Ellemex\Ellemex 2016\Ellemex2016Suite\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 2016\Ellemex2016Suite\Shared";
				}
				/// <summary>
				/// Installation sits beside Shared under the generation key rather than under the
				/// line-name segment.
				/// </summary>
				public static class REGISTRY_INSTALLATION {
					public static string HKLM => @"Software\Ellemex\Ellemex 2016\Installation";
					public static string HKCU => @"Software\Ellemex\Ellemex 2016\Installation";
				}
				
				public static class REGISTRY_APPLICATIONS {
					public static string HKLM => @"Software\Ellemex";
					public static string HKCU => @"Software\Ellemex";
				}

				public static class APPLICATION_id63 {
					public static string id => @"63";
					public static string name => @"EllemexControlCenter";
					public static string subkey => @"Ellemex ControlCenter";
					public static string folder => @"Ellemex ControlCenter";
				}
				public static class APPLICATION_id99 {
					public static string id => @"99";
					public static string name => @"EllemexBlurayPlayer";
					public static string subkey => @"Ellemex Blu-ray Player";
					public static string folder => @"Ellemex Blu-ray Player";
				}
				public static class APPLICATION_id128 {
					public static string id => @"128";
					public static string name => @"EllemexCoverDesigner";
					public static string subkey => @"Ellemex CoverDesigner";
					public static string folder => @"Ellemex CoverDesigner";
				}
				public static class APPLICATION_id155 {
					public static string id => @"155";
					public static string name => @"EllemexDisc2Device";
					public static string subkey => @"Ellemex Disc2Device";
					public static string folder => @"Ellemex Disc2Device";
				}
				public static class APPLICATION_id157 {
					public static string id => @"157";
					public static string name => @"EllemexInfo";
					public static string subkey => @"Ellemex Info";
					public static string folder => @"Ellemex Info";
				}



				/// <summary>
				/// The versioned applications in this line use ids 170 to 178, none shared with the
				/// 2017 line, although their names, and their subkey and folder shapes apart from
				/// the generation segment, match.
				/// </summary>
				public static class APPLICATION_id170 {
					public static string id => @"170";
					public static string name => @"EllemexBurningROM";
					public static string subkey => @"Ellemex 2016\Ellemex Burning ROM";
					public static string folder => @"Ellemex 2016\Ellemex Burning ROM";
				}
				public static class APPLICATION_id171 {
					public static string id => @"171";
					public static string name => @"EllemexExpress";
					public static string subkey => @"Ellemex 2016\Ellemex Express";
					public static string folder => @"Ellemex 2016\Ellemex Express";
				}
				public static class APPLICATION_id173 {
					public static string id => @"173";
					public static string name => @"EllemexVision";
					public static string subkey => @"Ellemex 2016\Ellemex Vision";
					public static string folder => @"Ellemex 2016\Ellemex Vision";
				}
				public static class APPLICATION_id178 {
					public static string id => @"178";
					public static string name => @"EllemexBurnRights";
					public static string subkey => @"Ellemex 2016\Ellemex BurnRights";
					/// <summary>
					/// The same BurnRights split as in the 2017 line: the subkey lacks the Toolkit
					/// segment, the folder has it.
					/// </summary>
					public static string folder => @"Ellemex 2016\Ellemex Toolkit\Ellemex BurnRights";
				}
				public static class APPLICATION_id174 {
					public static string id => @"174";
					public static string name => @"EllemexLauncher";
					public static string subkey => @"Ellemex 2016\Ellemex Launcher";
					public static string folder => @"Ellemex 2016\Ellemex Launcher";
				}
				public static class APPLICATION_id175 {
					public static string id => @"175";
					public static string name => @"EllemexRescueAgent";
					public static string subkey => @"Ellemex 2016\Ellemex Toolkit\Ellemex RescueAgent";
					public static string folder => @"Ellemex 2016\Ellemex Toolkit\Ellemex RescueAgent";
				}
				public static class APPLICATION_id172 {
					public static string id => @"172";
					public static string name => @"EllemexRecode";
					public static string subkey => @"Ellemex 2016\Ellemex Recode";
					public static string folder => @"Ellemex 2016\Ellemex Recode";
				}

				/// <summary>
				/// Identical in every value to the 2017 line's id176 class, and the only
				/// application outside the unversioned five that keeps one id across lines.
				/// </summary>
				public static class APPLICATION_id176 {
					public static string id => @"176";
					public static string name => @"StashimiStubInstaller";
					public static string subkey => @"Affiliate\stashimi";
					public static string folder => @"Affiliate\stashimi";
				}

			}
			/// <summary>
			/// Structured like the 2016 line but with the generation segment Ellemex 16; it
			/// declares no id128 or id176 class, and its versioned applications use ids 158 to 166.
			/// </summary>
			public static class PRODUCT_LINE_Ellemex16Suite {
				public static string id => @"1030";
				public static string name => @"Ellemex16Suite";
				public static class FOLDERS {
					public static string ALLUSERS => @"Ellemex";
					public static string CURRENTUSER => @"Ellemex";
					public static string SHARED_FOR_ALL => @"Ellemex\Shared";
					/// <summary>
					/// Joined to a base directory this gives base\Ellemex\Ellemex 16\Shared, a
					/// sibling of the other generations' Shared folders under the same Ellemex
					/// folder.
					/// </summary>
					public static string SHARED_FOR_GENERATION => @"Ellemex\Ellemex 16\Shared";
				}
				public static class REGISTRY_SHARED_FOR_ALL {
					public static string HKLM => @"Software\Ellemex\Shared";
					public static string HKCU => @"Software\Ellemex\Shared";
				}
				public static class REGISTRY_SHARED_FOR_LINES {
					public static string HKLM => @"Software\Ellemex\Ellemex 16\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 16\Shared";
				}
				public static class REGISTRY_SHARED_FOR_APPLICATIONS {
					/// <summary>
					/// As in the other lines, the line-name segment Ellemex16Suite equals this
					/// class's name property.
					/// </summary>
					public static string HKLM => @"Software\Ellemex\Ellemex 16\Ellemex16Suite\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 16\Ellemex16Suite\Shared";
				}
				public static class REGISTRY_INSTALLATION {
					public static string HKLM => @"Software\Ellemex\Ellemex 16\Installation";
					public static string HKCU => @"Software\Ellemex\Ellemex 16\Installation";
				}
				
				public static class REGISTRY_APPLICATIONS {
					public static string HKLM => @"Software\Ellemex";
					public static string HKCU => @"Software\Ellemex";
				}

				public static class APPLICATION_id63 {
					public static string id => @"63";
					public static string name => @"EllemexControlCenter";
					public static string subkey => @"Ellemex ControlCenter";
					public static string folder => @"Ellemex ControlCenter";
				}
				public static class APPLICATION_id99 {
					public static string id => @"99";
					public static string name => @"EllemexBlurayPlayer";
					public static string subkey => @"Ellemex Blu-ray Player";
					public static string folder => @"Ellemex Blu-ray Player";
				}
				public static class APPLICATION_id155 {
					public static string id => @"155";
					public static string name => @"EllemexDisc2Device";
					public static string subkey => @"Ellemex Disc2Device";
					public static string folder => @"Ellemex Disc2Device";
				}
				public static class APPLICATION_id157 {
					public static string id => @"157";
					public static string name => @"EllemexInfo";
					public static string subkey => @"Ellemex Info";
					public static string folder => @"Ellemex Info";
				}

				/// <summary>
				/// Burning ROM here is id 158; the class name, id and generation segment change
				/// together from line to line, so all three must be kept in step when editing.
				/// </summary>
				public static class APPLICATION_id158 {
					public static string id => @"158";
					public static string name => @"EllemexBurningROM";
					public static string subkey => @"Ellemex 16\Ellemex Burning ROM";
					public static string folder => @"Ellemex 16\Ellemex Burning ROM";
				}
				public static class APPLICATION_id159 {
					public static string id => @"159";
					public static string name => @"EllemexExpress";
					public static string subkey => @"Ellemex 16\Ellemex Express";
					public static string folder => @"Ellemex 16\Ellemex Express";
				}
				public static class APPLICATION_id163 {
					public static string id => @"163";
					public static string name => @"EllemexVision";
					public static string subkey => @"Ellemex 16\Ellemex Vision";
					public static string folder => @"Ellemex 16\Ellemex Vision";
				}
				public static class APPLICATION_id165 {
					public static string id => @"165";
					public static string name => @"EllemexBurnRights";
					public static string subkey => @"Ellemex 16\Ellemex BurnRights";
					/// <summary>
					/// BurnRights again adds Ellemex Toolkit only to folder, while RescueAgent
					/// (id161) below has it in both values.
					/// </summary>
					public static string folder => @"Ellemex 16\Ellemex Toolkit\Ellemex BurnRights";
				}
				public static class APPLICATION_id166 {
					public static string id => @"166";
					public static string name => @"EllemexLauncher";
					public static string subkey => @"Ellemex 16\Ellemex Launcher";
					public static string folder => @"Ellemex 16\Ellemex Launcher";
				}
				public static class APPLICATION_id161 {
					public static string id => @"161";
					public static string name => @"EllemexRescueAgent";
					public static string subkey => @"Ellemex 16\Ellemex Toolkit\Ellemex RescueAgent";
					public static string folder => @"Ellemex 16\Ellemex Toolkit\Ellemex RescueAgent";
				}
				public static class APPLICATION_id162 {
					public static string id => @"162";
					public static string name => @"EllemexRecode";
					public static string subkey => @"Ellemex 16\Ellemex Recode";
					public static string folder => @"Ellemex 16\Ellemex Recode";
				}

			}
			/// <summary>
			/// This line declares Disc2Device and Info (155, 157) after its versioned applications
			/// rather than first; order is irrelevant, and their values match the other lines.
			/// </summary>
			public static class PRODUCT_LINE_Ellemex15Suite {
				public static string id => @"1028";
				public static string name => @"Ellemex15Suite";
				/// <summary>
				/// The same four folder values as the newer lines, differing only in the generation
				/// segment Ellemex 15.
				/// </summary>
				public static class FOLDERS {
					public static string ALLUSERS => @"Ellemex";
					public static string CURRENTUSER => @"Ellemex";
					public static string SHARED_FOR_ALL => @"Ellemex\Shared";
					public static string SHARED_FOR_GENERATION => @"Ellemex\Ellemex 15\Shared";
				}
				public static class REGISTRY_SHARED_FOR_ALL {
					public static string HKLM => @"Software\Ellemex\Shared";
					public static string HKCU => @"Software\Ellemex\Shared";
				}
				public static class REGISTRY_SHARED_FOR_LINES {
					public static string HKLM => @"Software\Ellemex\Ellemex 15\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 15\Shared";
				}
				/// <summary>
				/// Same three-level pattern, with generation segment Ellemex 15 and line name
				/// Ellemex15Suite.
				/// </summary>
				public static class REGISTRY_SHARED_FOR_APPLICATIONS {
					public static string HKLM => @"Software\Ellemex\Ellemex 15\Ellemex15Suite\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 15\Ellemex15Suite\Shared";
				}
				public static class REGISTRY_INSTALLATION {
					public static string HKLM => @"Software\Ellemex\Ellemex 15\Installation";
					public static string HKCU => @"Software\Ellemex\Ellemex 15\Installation";
				}
				
				public static class REGISTRY_APPLICATIONS {
					public static string HKLM => @"Software\Ellemex";
					public static string HKCU => @"Software\Ellemex";
				}

				public static class APPLICATION_id63 {
					public static string id => @"63";
					public static string name => @"EllemexControlCenter";
					public static string subkey => @"Ellemex ControlCenter";
					public static string folder => @"Ellemex ControlCenter";
				}
				public static class APPLICATION_id99 {
					public static string id => @"99";
					public static string name => @"EllemexBlurayPlayer";
					public static string subkey => @"Ellemex Blu-ray Player";
					public static string folder => @"Ellemex Blu-ray Player";
				}


				public static class APPLICATION_id145 {
					public static string id => @"145";
					public static string name => @"EllemexBurningROM";
					public static string subkey => @"Ellemex 15\Ellemex Burning ROM";
					public static string folder => @"Ellemex 15\Ellemex Burning ROM";
				}
				public static class APPLICATION_id146 {
					public static string id => @"146";
					public static string name => @"EllemexExpress";
					public static string subkey => @"Ellemex 15\Ellemex Express";
					public static string folder => @"Ellemex 15\Ellemex Express";
				}
				public static class APPLICATION_id147 {
					public static string id => @"147";
					public static string name => @"EllemexVision";
					public static string subkey => @"Ellemex 15\Ellemex Vision";
					public static string folder => @"Ellemex 15\Ellemex Vision";
				}
				/// <summary>
				/// BackItUp and the welcome application exist in this line with a 15 segment; the
				/// welcome application appears in no other line here.
				/// </summary>
				public static class APPLICATION_id148 {
					public static string id => @"148";
					public static string name => @"EllemexBackItUp";
					public static string subkey => @"Ellemex 15\Ellemex BackItUp";
					public static string folder => @"Ellemex 15\Ellemex BackItUp";
				}
				public static class APPLICATION_id149 {
					public static string id => @"149";
					/// <summary>
					/// name and subkey use different words here (WelcomeToEllemex against Ellemex
					/// Welcome), so a subkey or folder cannot be derived from name.
					/// </summary>
					public static string name => @"WelcomeToEllemex";
					public static string subkey => @"Ellemex 15\Ellemex Welcome";
					public static string folder => @"Ellemex 15\Ellemex Welcome";
				}
				public static class APPLICATION_id150 {
					public static string id => @"150";
					public static string name => @"EllemexBurnRights";
					public static string subkey => @"Ellemex 15\Ellemex BurnRights";
					public static string folder => @"Ellemex 15\Ellemex Toolkit\Ellemex BurnRights";
				}
				public static class APPLICATION_id151 {
					public static string id => @"151";
					public static string name => @"EllemexLauncher";
					public static string subkey => @"Ellemex 15\Ellemex Launcher";
					public static string folder => @"Ellemex 15\Ellemex Launcher";
				}
				public static class APPLICATION_id153 {
					public static string id => @"153";
					public static string name => @"EllemexRescueAgent";
					public static string subkey => @"Ellemex 15\Ellemex Toolkit\Ellemex RescueAgent";
					public static string folder => @"Ellemex 15\Ellemex Toolkit\Ellemex RescueAgent";
				}
				public static class APPLICATION_id154 {
					public static string id => @"154";
					public static string name => @"EllemexRecode";
					public static string subkey => @"Ellemex 15\Ellemex Recode";
					public static string folder => @"Ellemex 15\Ellemex Recode";
				}
				public static class APPLICATION_id155 {
					public static string id => @"155";
					public static string name => @"EllemexDisc2Device";
					public static string subkey => @"Ellemex Disc2Device";
					public static string folder => @"Ellemex Disc2Device";
				}
				public static class APPLICATION_id157 {
					public static string id => @"157";
					public static string name => @"EllemexInfo";
					public static string subkey => @"Ellemex Info";
					public static string folder => @"Ellemex Info";
				}

			}
			public static partial class PRODUCT_LINE_Ellemex12Suite {
				/// <summary>
				/// Partial like the 2017 line class; the applications it declares here are ids 63,
				/// 99, 126 and 127 only.
				/// </summary>
				public static string id => @"1025";
				public static string name => @"Ellemex12Suite";
				/// <summary>
				/// Same folder layout as the other lines, with generation segment Ellemex 12.
				/// </summary>
				public static class FOLDERS {
					public static string ALLUSERS => @"Ellemex";
					public static string CURRENTUSER => @"Ellemex";
					public static string SHARED_FOR_ALL => @"Ellemex\Shared";
					public static string SHARED_FOR_GENERATION => @"Ellemex\Ellemex 12\Shared";
				}
				public static class REGISTRY_SHARED_FOR_ALL {
					public static string HKLM => @"Software\Ellemex\Shared";
					public static string HKCU => @"Software\Ellemex\Shared";
				}
				public static class REGISTRY_SHARED_FOR_LINES {
					public static string HKLM => @"Software\Ellemex\Ellemex 12\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 12\Shared";
				}
				/// <summary>
				/// Same three-level pattern, with generation segment Ellemex 12 and line name
				/// Ellemex12Suite, so for example the shared application key is
				/// Software\Ellemex\Ellemex 12\Ellemex12Suite\Shared.
				/// </summary>
				public static class REGISTRY_SHARED_FOR_APPLICATIONS {
					public static string HKLM => @"Software\Ellemex\Ellemex 12\Ellemex12Suite\Shared";
					public static string HKCU => @"Software\Ellemex\Ellemex 12\Ellemex12Suite\Shared";
				}
				public static class REGISTRY_INSTALLATION {
					public static string HKLM => @"Software\Ellemex\Ellemex 12\Installation";
					public static string HKCU => @"Software\Ellemex\Ellemex 12\Installation";
				}
				
				public static class REGISTRY_APPLICATIONS {
					public static string HKLM => @"Software\Ellemex";
					public static string HKCU => @"Software\Ellemex";
				}

				public static class APPLICATION_id63 {
					public static string id => @"63";
					public static string name => @"EllemexControlCenter";
					public static string subkey => @"Ellemex ControlCenter";
					public static string folder => @"Ellemex ControlCenter";
				}
				public static class APPLICATION_id99 {
					public static string id => @"99";
					public static string name => @"EllemexBlurayPlayer";
					public static string subkey => @"Ellemex Blu-ray Player";
					public static string folder => @"Ellemex Blu-ray Player";
				}


				/// <summary>
				/// BackItUp precedes Burning ROM here, matching their id order of 126 then 127;
				/// both place the generation segment Ellemex 12 before the application folder.
				/// </summary>
				public static class APPLICATION_id126 {
					public static string id => @"126";
					public static string name => @"EllemexBackItUp";
					public static string subkey => @"Ellemex 12\Ellemex BackItUp";
					public static string folder => @"Ellemex 12\Ellemex BackItUp";
				}
				public static class APPLICATION_id127 {
					public static string id => @"127";
					public static string name => @"EllemexBurningROM";
					public static string subkey => @"Ellemex 12\Ellemex Burning ROM";
					public static string folder => @"Ellemex 12\Ellemex Burning ROM";
				}

			}
		}
	}
}
