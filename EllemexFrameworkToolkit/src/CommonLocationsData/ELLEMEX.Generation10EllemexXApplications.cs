/*
 * Holds fixed registry key paths, folder paths, display names and string ids for Ellemex product
 * generations, arranged as nested static classes: generation, then product line, then application.
 * Every value is a get-only static property that returns a string literal, so nothing is computed,
 * cached or shared at run time, and the getters can be read in any order. Product-line classes
 * give hive-relative registry paths for HKLM and HKCU plus folder names, while application classes
 * give a name, a registry subkey and a folder. A value is reached by its full nesting path, for
 * example ELLEMEX.GENERATION_id9.PRODUCT_LINE_Ellemex_9.APPLICATION_id19.subkey.
 */
namespace Ellemex.Framework.Toolkit.CommonLocationsData
{
	internal static partial class ELLEMEX
	{
		public static partial class GENERATION_id10
		{
			public static partial class PRODUCT_LINE_EllemexX
			{
				public static partial class APPLICATION_EllemexPhotoSnapViewer
				{
					/// <summary>
					/// The viewer's folder here is the bare "Ellemex PhotoSnap Viewer", the same as
					/// generation 8's APPLICATION_id11, whereas generation 9's APPLICATION_id11
					/// nests it under "Ellemex 9\".
					/// </summary>
					public static string folder { get { return @"Ellemex PhotoSnap Viewer"; } }
				}

				/// <summary>
				/// Applications under this line are named by class rather than by a numeric suffix,
				/// and these classes have no id property, so only name, subkey and folder can be
				/// read. These are static properties, not const fields, so their values cannot be
				/// used in switch case labels or attribute arguments.
				/// </summary>
				public static class APPLICATION_EllemexDriveSpeed
				{
					/// <summary>
					/// The name "EllemexDriveSpeed" is also returned by APPLICATION_id19 in
					/// generations 9 and 8, so a name alone does not pick an entry. The subkeys
					/// differ: "Ellemex Toolkit\Ellemex DriveSpeed" here, "Ellemex 9\Ellemex
					/// Toolkit\Ellemex DriveSpeed" in generation 9 and "Ellemex Toolkit\DriveSpeed"
					/// in generation 8.
					/// </summary>
					public static string name { get { return "EllemexDriveSpeed"; } }
					/// <summary>
					/// Subkeys are relative paths with no hive and no "Software\" prefix. They use
					/// single backslashes because the literals are verbatim (@) strings; an
					/// ordinary string literal would need "\\".
					/// </summary>
					public static string subkey { get { return @"Ellemex Toolkit\Ellemex DriveSpeed"; } }
					public static string folder { get { return @"Ellemex Toolkit\Ellemex DriveSpeed"; } }
				}

				public static class APPLICATION_EllemexProductInstaller
				{
					public static string name { get { return "EllemexProductInstaller"; } }
					/// <summary>
					/// Version 5 is used here, while generation 9's APPLICATION_id30 has the same
					/// name with "Ellemex ProductInstaller 4". Neither entry has the generation
					/// folder segment.
					/// </summary>
					public static string subkey { get { return @"Ellemex ProductInstaller 5"; } }
					public static string folder { get { return @"Ellemex ProductInstaller 5"; } }
				}

				public static class APPLICATION_SecurDiscViewer
				{
					/// <summary>
					/// The subkey and folder "SecurDisc Viewer" are identical to those of
					/// generation 9's APPLICATION_id53, so both entries resolve to the same
					/// relative location.
					/// </summary>
					public static string name { get { return "SecurDiscViewer"; } }
					public static string subkey { get { return @"SecurDisc Viewer"; } }
					public static string folder { get { return @"SecurDisc Viewer"; } }
				}

				/// <summary>
				/// From here to the end of this product line, each class has a same-named
				/// counterpart in generation 9's PRODUCT_LINE_Ellemex_9. In each case the
				/// counterpart's subkey and folder are these values with "Ellemex 9\" in front, for
				/// example "Ellemex Radio Gadget" becomes "Ellemex 9\Ellemex Radio Gadget".
				/// </summary>
				public static class APPLICATION_EllemexRadioGadget
				{
					public static string name { get { return "EllemexRadioGadget"; } }
					public static string subkey { get { return @"Ellemex Radio Gadget"; } }
					public static string folder { get { return @"Ellemex Radio Gadget"; } }
				}

				public static class APPLICATION_EllemexAskToolbar
				{
					public static string name { get { return "EllemexAskToolbar"; } }
					public static string subkey { get { return @"Ellemex Ask Toolbar"; } }
					public static string folder { get { return @"Ellemex Ask Toolbar"; } }
				}

				public static class APPLICATION_EllemexScratchBox
				{
					public static string name { get { return "EllemexScratchBox"; } }
					public static string subkey { get { return @"Ellemex ScratchBox"; } }
					public static string folder { get { return @"Ellemex ScratchBox"; } }
				}

				public static class APPLICATION_EllemexSoundBox
				{
					public static string name { get { return "EllemexSoundBox"; } }
					public static string subkey { get { return @"Ellemex SoundBox"; } }
					public static string folder { get { return @"Ellemex SoundBox"; } }
				}

				public static class APPLICATION_EllemexAudioEffectLibrary
				{
					public static string name { get { return "EllemexAudioEffectLibrary"; } }
					public static string subkey { get { return @"Ellemex AudioEffectLibrary"; } }
					public static string folder { get { return @"Ellemex AudioEffectLibrary"; } }
				}

				public static class APPLICATION_SecurDiscClient
				{
					public static string name { get { return "SecurDiscClient"; } }
					/// <summary>
					/// The subkey and folder "NBH" do not repeat the application name, so neither
					/// can be rebuilt from name. Keep the literal exactly as it stands.
					/// </summary>
					public static string subkey { get { return @"NBH"; } }
					public static string folder { get { return @"NBH"; } }
				}

				public static class APPLICATION_EllemexPerformanceMonitor
				{
					public static string name { get { return "EllemexPerformanceMonitor"; } }
					public static string subkey { get { return @"Ellemex PerformanceMonitor"; } }
					/// <summary>
					/// The subkey and folder differ by one space ("PerformanceMonitor" against
					/// "Performance Monitor"). A registry path and a folder path for this
					/// application therefore cannot be derived from each other.
					/// </summary>
					public static string folder { get { return @"Ellemex Performance Monitor"; } }
				}

				public static class APPLICATION_EllemexPhotoSnapShared
				{
					public static string name { get { return "EllemexPhotoSnapShared"; } }
					public static string subkey { get { return @"Ellemex PhotoSnap Shared"; } }
					public static string folder { get { return @"Ellemex PhotoSnap Shared"; } }
				}
			}
		}

		/// <summary>
		/// Holds two product lines, Ellemex 9 and Pritatro Media Link, each with its own folder
		/// group, registry groups and application classes.
		/// </summary>
		public static class GENERATION_id9
		{
			/// <summary>
			/// Ids are strings, not ints. An ordinal string comparison puts "10" before "9" because
			/// '1' sorts before '9', so parse ids with int.Parse before ordering them numerically.
			/// </summary>
			public static string id { get { return "9"; } }

			public static class PRODUCT_LINE_Ellemex_9
			{
				/// <summary>
				/// Product-line ids are strings of different lengths: "901" and "909" here, "8065"
				/// in generation 8. Code should not assume a fixed width or reuse the generation id
				/// "9".
				/// </summary>
				public static string id { get { return "901"; } }
				public static string name { get { return "Ellemex 9"; } }

				/// <summary>
				/// Folder values are relative fragments with no drive or special-folder root.
				/// ALLUSERS and CURRENTUSER both return "Ellemex", so the two scopes cannot be told
				/// apart by these values alone.
				/// </summary>
				public static class FOLDERS
				{
					public static string ALLUSERS { get { return @"Ellemex"; } }
					public static string CURRENTUSER { get { return @"Ellemex"; } }
					public static string SHARED_FOR_ALL { get { return @"Ellemex\Shared"; } }
					/// <summary>
					/// SHARED_FOR_GENERATION places the generation folder "Ellemex 9" between the
					/// product folder and "Shared", while SHARED_FOR_ALL sits directly under
					/// "Ellemex".
					/// </summary>
					public static string SHARED_FOR_GENERATION { get { return @"Ellemex\Ellemex 9\Shared"; } }
				}

				/// <summary>
				/// Registry paths start at "Software\" and name no hive. In every REGISTRY_* class
				/// here, HKLM and HKCU return identical text, so only the hive the path is opened
				/// under separates machine settings from user settings.
				/// </summary>
				public static class REGISTRY_SHARED_FOR_ALL
				{
					public static string HKLM { get { return @"Software\Ellemex\Shared"; } }
					public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
				}

				/// <summary>
				/// REGISTRY_SHARED_FOR_LINES and REGISTRY_SHARED_FOR_APPLICATIONS return the same
				/// path in this product line. Under the same hive, a value written through one is
				/// seen through the other.
				/// </summary>
				public static class REGISTRY_SHARED_FOR_LINES
				{
					public static string HKLM { get { return @"Software\Ellemex\Ellemex 9\Shared"; } }
					public static string HKCU { get { return @"Software\Ellemex\Ellemex 9\Shared"; } }
				}

				public static class REGISTRY_SHARED_FOR_APPLICATIONS
				{
					public static string HKLM { get { return @"Software\Ellemex\Ellemex 9\Shared"; } }
					public static string HKCU { get { return @"Software\Ellemex\Ellemex 9\Shared"; } }
				}

				public static class REGISTRY_INSTALLATION
				{
					/// <summary>
					/// Installation data sits under the generation key "Ellemex 9". Generation 8's
					/// REGISTRY_INSTALLATION is "Software\Ellemex\Installation", with no
					/// product-line segment.
					/// </summary>
					public static string HKLM { get { return @"Software\Ellemex\Ellemex 9\Installation"; } }
					public static string HKCU { get { return @"Software\Ellemex\Ellemex 9\Installation"; } }
				}

				public static class REGISTRY_APPLICATIONS
				{
					/// <summary>
					/// The applications root here is the bare vendor key "Software\Ellemex". Most
					/// application subkeys below carry the "Ellemex 9\" segment themselves, whereas
					/// generation 8 puts "Ellemex8" in its root and leaves it out of its subkeys.
					/// </summary>
					public static string HKLM { get { return @"Software\Ellemex"; } }
					public static string HKCU { get { return @"Software\Ellemex"; } }
				}

				/// <summary>
				/// In every APPLICATION_idN class here the suffix matches the id property, for
				/// example APPLICATION_id19 returns "19". The name is a compact identifier, while
				/// subkey and folder are spaced path forms.
				/// </summary>
				public static class APPLICATION_id1
				{
					public static string id { get { return "1"; } }
					public static string name { get { return "InCD"; } }
					public static string subkey { get { return @"Ellemex 9\InCD"; } }
					public static string folder { get { return @"Ellemex 9\InCD"; } }
				}

				public static class APPLICATION_id3
				{
					public static string id { get { return "3"; } }
					public static string name { get { return "EllemexBackItUp"; } }
					/// <summary>
					/// Versioned entries such as "Ellemex BackItUp 4" sit without the "Ellemex 9\"
					/// segment. The same holds for MediaHome 4, ProductInstaller 4, Move It,
					/// SecurDisc Viewer, LiquidTV, ControlCenter 4 and the Cyletec entry.
					/// </summary>
					public static string subkey { get { return @"Ellemex BackItUp 4"; } }
					public static string folder { get { return @"Ellemex BackItUp 4"; } }
				}

				public static class APPLICATION_id4
				{
					public static string id { get { return "4"; } }
					public static string name { get { return "EllemexBurningROM"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Burning ROM"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Burning ROM"; } }
				}

				public static class APPLICATION_id5
				{
					public static string id { get { return "5"; } }
					public static string name { get { return "EllemexCoverDesigner"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex CoverDesigner"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex CoverDesigner"; } }
				}

				public static class APPLICATION_id6
				{
					public static string id { get { return "6"; } }
					public static string name { get { return "EllemexExpress"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Express"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Express"; } }
				}

				public static class APPLICATION_id8
				{
					public static string id { get { return "8"; } }
					public static string name { get { return "EllemexImageDrive"; } }
					/// <summary>
					/// Toolkit applications add a third level, "Ellemex 9\Ellemex Toolkit\...",
					/// which is also used by the DriveSpeed, InfoTool, RescueAgent and DiscSpeed
					/// subkeys.
					/// </summary>
					public static string subkey { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex ImageDrive"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex ImageDrive"; } }
				}

				public static class APPLICATION_id9
				{
					public static string id { get { return "9"; } }
					public static string name { get { return "EllemexMediaHome"; } }
					public static string subkey { get { return @"Ellemex MediaHome 4"; } }
					public static string folder { get { return @"Ellemex MediaHome 4"; } }
				}

				public static class APPLICATION_id10
				{
					public static string id { get { return "10"; } }
					public static string name { get { return "EllemexPhotoSnap"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex PhotoSnap"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex PhotoSnap"; } }
				}

				public static class APPLICATION_id11
				{
					public static string id { get { return "11"; } }
					public static string name { get { return "EllemexPhotoSnapViewer"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex PhotoSnap Viewer"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex PhotoSnap Viewer"; } }
				}

				public static class APPLICATION_id12
				{
					public static string id { get { return "12"; } }
					public static string name { get { return "EllemexRecode"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Recode"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Recode"; } }
				}

				public static class APPLICATION_id13
				{
					public static string id { get { return "13"; } }
					public static string name { get { return "EllemexShowTime"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex ShowTime"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex ShowTime"; } }
				}

				public static class APPLICATION_id14
				{
					public static string id { get { return "14"; } }
					public static string name { get { return "EllemexSoundTrax"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex SoundTrax"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex SoundTrax"; } }
				}

				public static class APPLICATION_id15
				{
					public static string id { get { return "15"; } }
					public static string name { get { return "EllemexStartSmart"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex StartSmart"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex StartSmart"; } }
				}

				public static class APPLICATION_id16
				{
					public static string id { get { return "16"; } }
					public static string name { get { return "EllemexVision"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Vision"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Vision"; } }
				}

				public static class APPLICATION_id17
				{
					public static string id { get { return "17"; } }
					public static string name { get { return "EllemexWaveEditor"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex WaveEditor"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex WaveEditor"; } }
				}

				public static class APPLICATION_id19
				{
					public static string id { get { return "19"; } }
					public static string name { get { return "EllemexDriveSpeed"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex DriveSpeed"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex DriveSpeed"; } }
				}

				public static class APPLICATION_id20
				{
					public static string id { get { return "20"; } }
					public static string name { get { return "EllemexInfoTool"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex InfoTool"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex InfoTool"; } }
				}

				public static class APPLICATION_id21
				{
					public static string id { get { return "21"; } }
					public static string name { get { return "EllemexRescueAgent"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex RescueAgent"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex RescueAgent"; } }
				}

				public static class APPLICATION_id22
				{
					public static string id { get { return "22"; } }
					public static string name { get { return "EllemexBurnRights"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex BurnRights"; } }
					/// <summary>
					/// The subkey and folder differ here: the folder includes an "Ellemex Toolkit"
					/// level that the subkey lacks. Code that derives one path from the other would
					/// land in the wrong location.
					/// </summary>
					public static string folder { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex BurnRights"; } }
				}

				public static class APPLICATION_id30
				{
					public static string id { get { return "30"; } }
					public static string name { get { return "EllemexProductInstaller"; } }
					public static string subkey { get { return @"Ellemex ProductInstaller 4"; } }
					public static string folder { get { return @"Ellemex ProductInstaller 4"; } }
				}

				public static class APPLICATION_id49
				{
					public static string id { get { return "49"; } }
					/// <summary>
					/// The name "MoveIt" lacks the "Ellemex" prefix that most names carry and
					/// differs from its subkey "Ellemex Move It". Names therefore cannot be turned
					/// into paths by adding spaces.
					/// </summary>
					public static string name { get { return "MoveIt"; } }
					public static string subkey { get { return @"Ellemex Move It"; } }
					public static string folder { get { return @"Ellemex Move It"; } }
				}

				public static class APPLICATION_id50
				{
					public static string id { get { return "50"; } }
					/// <summary>
					/// The name says "DiscCopyGadget", but the subkey and folder say "CopyGadget".
					/// Read each value from its own property rather than building one from another.
					/// </summary>
					public static string name { get { return "EllemexDiscCopyGadget"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex CopyGadget"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex CopyGadget"; } }
				}

				public static class APPLICATION_id53
				{
					public static string id { get { return "53"; } }
					public static string name { get { return "SecurDiscViewer"; } }
					public static string subkey { get { return @"SecurDisc Viewer"; } }
					public static string folder { get { return @"SecurDisc Viewer"; } }
				}

				public static class APPLICATION_id56
				{
					public static string id { get { return "56"; } }
					public static string name { get { return "EllemexTest"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Test"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Test"; } }
				}

				public static class APPLICATION_id57
				{
					public static string id { get { return "57"; } }
					public static string name { get { return "EllemexDiscSpeed"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex DiscSpeed"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Toolkit\Ellemex DiscSpeed"; } }
				}

				public static class APPLICATION_id58
				{
					public static string id { get { return "58"; } }
					public static string name { get { return "EllemexLiquidTV"; } }
					public static string subkey { get { return @"Ellemex LiquidTV"; } }
					public static string folder { get { return @"Ellemex LiquidTV"; } }
				}

				public static class APPLICATION_id63
				{
					public static string id { get { return "63"; } }
					public static string name { get { return "EllemexControlCenter"; } }
					public static string subkey { get { return @"Ellemex ControlCenter 4"; } }
					public static string folder { get { return @"Ellemex ControlCenter 4"; } }
				}

				public static class APPLICATION_id71
				{
					public static string id { get { return "71"; } }
					public static string name { get { return "EllemexLive"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Live"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Live"; } }
				}

				public static class APPLICATION_id73
				{
					public static string id { get { return "73"; } }
					public static string name { get { return "EllemexRadioGadget"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Radio Gadget"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Radio Gadget"; } }
				}

				public static class APPLICATION_id74
				{
					public static string id { get { return "74"; } }
					public static string name { get { return "EllemexLiveGadget"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Live Gadget"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Live Gadget"; } }
				}

				public static class APPLICATION_id75
				{
					public static string id { get { return "75"; } }
					public static string name { get { return "EllemexAskToolbar"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex Ask Toolbar"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex Ask Toolbar"; } }
				}

				public static class APPLICATION_id86
				{
					public static string id { get { return "86"; } }
					/// <summary>
					/// This entry falls outside the Ellemex naming. Its subkey and folder
					/// "Cyletec\DSI" are two levels deep and contain no Ellemex segment, and its
					/// name joins the two levels.
					/// </summary>
					public static string name { get { return "CyletecDSI"; } }
					public static string subkey { get { return @"Cyletec\DSI"; } }
					public static string folder { get { return @"Cyletec\DSI"; } }
				}

				/// <summary>
				/// The remaining classes in this line are named by class and have no id property.
				/// Each one matches a class in generation 10's PRODUCT_LINE_EllemexX, with "Ellemex
				/// 9\" added in front of its subkey and folder.
				/// </summary>
				public static class APPLICATION_EllemexScratchBox
				{
					public static string name { get { return "EllemexScratchBox"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex ScratchBox"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex ScratchBox"; } }
				}

				public static class APPLICATION_EllemexSoundBox
				{
					public static string name { get { return "EllemexSoundBox"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex SoundBox"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex SoundBox"; } }
				}

				public static class APPLICATION_EllemexAudioEffectLibrary
				{
					public static string name { get { return "EllemexAudioEffectLibrary"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex AudioEffectLibrary"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex AudioEffectLibrary"; } }
				}

				public static class APPLICATION_SecurDiscClient
				{
					public static string name { get { return "SecurDiscClient"; } }
					public static string subkey { get { return @"Ellemex 9\NBH"; } }
					public static string folder { get { return @"Ellemex 9\NBH"; } }
				}

				public static class APPLICATION_EllemexPerformanceMonitor
				{
					public static string name { get { return "EllemexPerformanceMonitor"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex PerformanceMonitor"; } }
					/// <summary>
					/// The folder again spells "Performance Monitor" with a space, unlike the
					/// subkey. The "Ellemex 9\" prefix is the only difference from generation 10's
					/// pair.
					/// </summary>
					public static string folder { get { return @"Ellemex 9\Ellemex Performance Monitor"; } }
				}

				public static class APPLICATION_EllemexPhotoSnapShared
				{
					public static string name { get { return "EllemexPhotoSnapShared"; } }
					public static string subkey { get { return @"Ellemex 9\Ellemex PhotoSnap Shared"; } }
					public static string folder { get { return @"Ellemex 9\Ellemex PhotoSnap Shared"; } }
				}

			}

			/// <summary>
			/// This second product line under generation 9 uses a different vendor root,
			/// "Pritatro", and holds a single application.
			/// </summary>
			public static class PRODUCT_LINE_Pritatro_Media_Link
			{
				/// <summary>
				/// The id "909" sits beside "901" for the Ellemex 9 line within the same
				/// generation.
				/// </summary>
				public static string id { get { return "909"; } }
				public static string name { get { return "Pritatro Media Link"; } }

				public static class FOLDERS
				{
					/// <summary>
					/// FOLDERS in this line has only ALLUSERS and CURRENTUSER, both
					/// "Pritatro\Pritatro Media Link", and no SHARED_* members.
					/// </summary>
					public static string ALLUSERS { get { return @"Pritatro\Pritatro Media Link"; } }
					public static string CURRENTUSER { get { return @"Pritatro\Pritatro Media Link"; } }
				}

				public static class REGISTRY_SHARED_FOR_ALL
				{
					/// <summary>
					/// All three shared registry groups in this line return
					/// "Software\Pritatro\Pritatro Media Link\Shared". Shared settings for every
					/// scope therefore go into one key.
					/// </summary>
					public static string HKLM { get { return @"Software\Pritatro\Pritatro Media Link\Shared"; } }
					public static string HKCU { get { return @"Software\Pritatro\Pritatro Media Link\Shared"; } }
				}

				public static class REGISTRY_SHARED_FOR_LINES
				{
					public static string HKLM { get { return @"Software\Pritatro\Pritatro Media Link\Shared"; } }
					public static string HKCU { get { return @"Software\Pritatro\Pritatro Media Link\Shared"; } }
				}

				public static class REGISTRY_SHARED_FOR_APPLICATIONS
				{
					public static string HKLM { get { return @"Software\Pritatro\Pritatro Media Link\Shared"; } }
					public static string HKCU { get { return @"Software\Pritatro\Pritatro Media Link\Shared"; } }
				}

				public static class REGISTRY_INSTALLATION
				{
					public static string HKLM { get { return @"Software\Pritatro\Pritatro Media Link\Installation"; } }
					public static string HKCU { get { return @"Software\Pritatro\Pritatro Media Link\Installation"; } }
				}

				public static class REGISTRY_APPLICATIONS
				{
					/// <summary>
					/// The applications root is "Software\Pritatro". The application subkey
					/// "Pritatro Media Link" is the same text that the product-line paths place
					/// after that root.
					/// </summary>
					public static string HKLM { get { return @"Software\Pritatro"; } }
					public static string HKCU { get { return @"Software\Pritatro"; } }
				}

				public static class APPLICATION_id85
				{
					public static string id { get { return "85"; } }
					public static string name { get { return "PritatroMediaLink"; } }
					public static string subkey { get { return @"Pritatro Media Link"; } }
					public static string folder { get { return @"Pritatro Media Link"; } }
				}

			}

		}

		public static partial class GENERATION_id8
		{
			/// <summary>
			/// Generation 8's product-line id "8065" has four digits, unlike generation 9's
			/// three-digit ids.
			/// </summary>
			public static string id { get { return "8"; } }

			public static partial class PRODUCT_LINE_Ellemex8
			{
				public static string id { get { return "8065"; } }
				/// <summary>
				/// The name "Ellemex8" has no space, unlike "Ellemex 9". The same spelling appears
				/// in this line's FOLDERS and registry roots.
				/// </summary>
				public static string name { get { return "Ellemex8"; } }

				public static class FOLDERS
				{
					/// <summary>
					/// These folders already include the line segment "Ellemex\Ellemex8", whereas
					/// generation 9's FOLDERS stop at "Ellemex".
					/// </summary>
					public static string ALLUSERS { get { return @"Ellemex\Ellemex8"; } }
					public static string CURRENTUSER { get { return @"Ellemex\Ellemex8"; } }
				}

				public static class REGISTRY_SHARED_FOR_ALL
				{
					/// <summary>
					/// This is the same "Software\Ellemex\Shared" key as generation 9's
					/// SHARED_FOR_ALL, so the all-scope shared settings of both generations sit in
					/// one registry key.
					/// </summary>
					public static string HKLM { get { return @"Software\Ellemex\Shared"; } }
					public static string HKCU { get { return @"Software\Ellemex\Shared"; } }
				}

				public static class REGISTRY_SHARED_FOR_LINES
				{
					/// <summary>
					/// Line-shared settings sit in the "NL3" child of the all-shared key rather
					/// than under "Ellemex8".
					/// </summary>
					public static string HKLM { get { return @"Software\Ellemex\Shared\NL3"; } }
					public static string HKCU { get { return @"Software\Ellemex\Shared\NL3"; } }
				}

				public static class REGISTRY_SHARED_FOR_APPLICATIONS
				{
					public static string HKLM { get { return @"Software\Ellemex\Ellemex8\Shared"; } }
					public static string HKCU { get { return @"Software\Ellemex\Ellemex8\Shared"; } }
				}

				public static class REGISTRY_INSTALLATION
				{
					/// <summary>
					/// The installation key is vendor-wide here, with no "Ellemex8" segment, unlike
					/// REGISTRY_APPLICATIONS and REGISTRY_SHARED_FOR_APPLICATIONS in this line.
					/// </summary>
					public static string HKLM { get { return @"Software\Ellemex\Installation"; } }
					public static string HKCU { get { return @"Software\Ellemex\Installation"; } }
				}

				public static class REGISTRY_APPLICATIONS
				{
					/// <summary>
					/// Because this root already ends in "Ellemex8", the application subkeys below
					/// are single names such as "InCD", with no generation prefix.
					/// </summary>
					public static string HKLM { get { return @"Software\Ellemex\Ellemex8"; } }
					public static string HKCU { get { return @"Software\Ellemex\Ellemex8"; } }
				}

				public static class APPLICATION_id1
				{
					public static string id { get { return "1"; } }
					public static string name { get { return "InCD"; } }
					/// <summary>
					/// Generation 9's APPLICATION_id1 keeps the same id "1" and name "InCD" but
					/// uses "Ellemex 9\InCD". Ids and names stay the same across generations while
					/// the paths change.
					/// </summary>
					public static string subkey { get { return @"InCD"; } }
					public static string folder { get { return @"InCD"; } }
				}

				public static class APPLICATION_id2
				{
					public static string id { get { return "2"; } }
					public static string name { get { return "Ellemex3D"; } }
					public static string subkey { get { return @"Ellemex3D"; } }
					public static string folder { get { return @"Ellemex3D"; } }
				}


				public static class APPLICATION_id4
				{
					public static string id { get { return "4"; } }
					public static string name { get { return "EllemexBurningROM"; } }
					/// <summary>
					/// "Ellemex - Burning Rom" uses a dash and different letter case from the name
					/// "EllemexBurningROM". Windows registry key lookups ignore case, but the dash
					/// and spaces must match exactly.
					/// </summary>
					public static string subkey { get { return @"Ellemex - Burning Rom"; } }
					public static string folder { get { return @"Ellemex - Burning Rom"; } }
				}

				public static class APPLICATION_id5
				{
					public static string id { get { return "5"; } }
					public static string name { get { return "EllemexCoverDesigner"; } }
					/// <summary>
					/// The subkey "Cover Designer" and the folder "Ellemex CoverDesigner" differ in
					/// both prefix and spacing, so each must be read from its own property.
					/// </summary>
					public static string subkey { get { return @"Cover Designer"; } }
					public static string folder { get { return @"Ellemex CoverDesigner"; } }
				}

				public static class APPLICATION_id7
				{
					public static string id { get { return "7"; } }
					public static string name { get { return "EllemexHome"; } }
					public static string subkey { get { return @"Ellemex Home"; } }
					public static string folder { get { return @"Ellemex Home"; } }
				}

				public static class APPLICATION_id9
				{
					public static string id { get { return "9"; } }
					public static string name { get { return "EllemexMediaHome"; } }
					public static string subkey { get { return @"Ellemex MediaHome"; } }
					public static string folder { get { return @"Ellemex MediaHome"; } }
				}

				public static class APPLICATION_id10
				{
					public static string id { get { return "10"; } }
					public static string name { get { return "EllemexPhotoSnap"; } }
					public static string subkey { get { return @"Ellemex PhotoSnap"; } }
					public static string folder { get { return @"Ellemex PhotoSnap"; } }
				}

				public static class APPLICATION_id11
				{
					public static string id { get { return "11"; } }
					public static string name { get { return "EllemexPhotoSnapViewer"; } }
					public static string subkey { get { return @"Ellemex PhotoSnap Viewer"; } }
					public static string folder { get { return @"Ellemex PhotoSnap Viewer"; } }
				}

				public static class APPLICATION_id12
				{
					public static string id { get { return "12"; } }
					public static string name { get { return "EllemexRecode"; } }
					public static string subkey { get { return @"Ellemex Recode"; } }
					public static string folder { get { return @"Ellemex Recode"; } }
				}

				public static class APPLICATION_id13
				{
					public static string id { get { return "13"; } }
					public static string name { get { return "EllemexShowTime"; } }
					public static string subkey { get { return @"Ellemex ShowTime"; } }
					public static string folder { get { return @"Ellemex ShowTime"; } }
				}

				public static class APPLICATION_id14
				{
					public static string id { get { return "14"; } }
					public static string name { get { return "EllemexSoundTrax"; } }
					public static string subkey { get { return @"Ellemex SoundTrax"; } }
					public static string folder { get { return @"Ellemex SoundTrax"; } }
				}

				public static class APPLICATION_id15
				{
					public static string id { get { return "15"; } }
					public static string name { get { return "EllemexStartSmart"; } }
					public static string subkey { get { return @"Ellemex StartSmart"; } }
					public static string folder { get { return @"Ellemex StartSmart"; } }
				}

				public static class APPLICATION_id16
				{
					public static string id { get { return "16"; } }
					public static string name { get { return "EllemexVision"; } }
					/// <summary>
					/// The subkey and folder "EllemexVision" have no space, unlike most other
					/// generation 8 entries, and equal the name.
					/// </summary>
					public static string subkey { get { return @"EllemexVision"; } }
					public static string folder { get { return @"EllemexVision"; } }
				}

				public static class APPLICATION_id17
				{
					public static string id { get { return "17"; } }
					public static string name { get { return "EllemexWaveEditor"; } }
					public static string subkey { get { return @"Ellemex WaveEditor"; } }
					public static string folder { get { return @"Ellemex WaveEditor"; } }
				}


				public static class APPLICATION_id18
				{
					public static string id { get { return "18"; } }
					public static string name { get { return "EllemexCDDVDSpeed"; } }
					/// <summary>
					/// Toolkit entries in this generation sit under "Ellemex Toolkit\" with short
					/// leaf names. Here the name "EllemexCDDVDSpeed" maps to the leaf "CD Speed".
					/// </summary>
					public static string subkey { get { return @"Ellemex Toolkit\CD Speed"; } }
					public static string folder { get { return @"Ellemex Toolkit\CD Speed"; } }
				}

				public static class APPLICATION_id19
				{
					public static string id { get { return "19"; } }
					public static string name { get { return "EllemexDriveSpeed"; } }
					/// <summary>
					/// The id "19" and name are the same as generation 9's APPLICATION_id19, but
					/// the path is "Ellemex Toolkit\DriveSpeed", with neither the "Ellemex 9\"
					/// segment nor the "Ellemex " leaf prefix.
					/// </summary>
					public static string subkey { get { return @"Ellemex Toolkit\DriveSpeed"; } }
					public static string folder { get { return @"Ellemex Toolkit\DriveSpeed"; } }
				}
			}
		}
	}
}
