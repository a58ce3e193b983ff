/*
 * Checks and migrates the application's stored settings at startup. ValidateAndUpgradeConfigFiles
 * finds the local user.config path by reflection and scans its application folder for every
 * per-version user.config. Any file that fails to parse is renamed to a ".old" backup. If no
 * current file or backup exists, it copies the newest version's file and clears its saved window
 * rectangle. Upgrade and UpgradeCommonSettings read older settings files into name/value
 * dictionaries, then WriteSettings or WriteCommonSettings map known names onto Settings.Default
 * and CommonSettings.Instance and save them. Both then call UpgradeWindowConfig, except on some
 * early-exit paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using ObvoRio;
using ObvoRio.Controls.OptionTabs;
using ObvoRio.Helper;
using ObvoRio.Properties;
using Ellemex.DVDPlayerManager;
using EvdaZa.Helper;
using Ellemex.MediaLibrary;

namespace UserConfigValidation
{
		public static class UserConfigValidation
		{
			/// <summary>
			/// Suffix added to a config path to form its backup name, for example "user.config"
			/// becomes "user.config.old"; also checked when deciding whether a fresh copy is
			/// needed.
			/// </summary>
			const string BackupFileExtension = ".old";

			/// <summary>
			/// Reads the whole file node by node only to find out whether it is well-formed XML; a
			/// malformed file is moved aside so a later load does not fail on it. A missing file is
			/// only logged.
			/// </summary>
			static void ValidateFileXMLStructure(string configFile)
			{
				if (configFile == null)
					throw new ArgumentNullException("configFile");

                if (File.Exists(configFile))
                {
                    try
                    {
                        // The using block closes the reader before the catch runs, so the file
                        // handle is already released when RemoveConfigFile tries to move it.
                        using (XmlReader xmlReader = XmlReader.Create(configFile))
                        {
                            while (xmlReader.Read()) ;
                        }
                    }
                    catch (XmlException exception)
                    {
                        // Only XmlException is handled here; an I/O error from the reader or from
                        // the move propagates to the caller's catch.
                        RemoveConfigFile(configFile);
                        Trace.TraceError(exception.ToString());
                    }
                }
                else
                {
                    Trace.TraceInformation(@"Could not find config file. Skipped checking for invalid XML in user.config");
                }
			}


			/// <summary>
			/// Entry point that runs validation first and the copy-forward second, so a malformed
			/// newest file has been renamed before the copy step looks for files. Every exception
			/// is traced and swallowed, so startup continues whatever fails.
			/// </summary>
			public static void ValidateAndUpgradeConfigFiles()
			{
				try
				{
					string localConfigFilename = GetLocalConfigFilename();
					string userConfigDir = Path.GetDirectoryName(localConfigFilename);
					string appConfigRootDir = Path.GetDirectoryName(userConfigDir);

					// Searches the app folder recursively, so it finds one user.config per version
					// subfolder, including the current one if present.
					string[] configFiles = FindAllConfigFiles(appConfigRootDir);

					foreach (string configFile in configFiles)
					{
						ValidateFileXMLStructure(configFile);
					}

					// A ".old" backup counts as existing, so a file renamed during validation
					// stops a newer-looking file from being copied over it.
					if (!File.Exists(localConfigFilename) && !File.Exists(localConfigFilename + BackupFileExtension))
					{
						//take the latest config file
						string newestConfigFile = configFiles.OrderByDescending(file => GetVersionFromConfigFilePath(file)).FirstOrDefault();
						if (newestConfigFile != null)
						{
							// The current version folder may not exist yet; CreateDirectory does
							// nothing if it does, and File.Copy would fail without it.
							Directory.CreateDirectory(userConfigDir);
							File.Copy(newestConfigFile, localConfigFilename);
							// Applied only to the copied file, so the window rectangle saved by an
							// older version is not reused.
							ResetWindowStartupRectangle(localConfigFilename);
						}
					}
				}
				catch (Exception e)
				{
					MHStackTrace.Instance.Trace(e);
				}
			}

			/// <summary>
			/// Rewrites one setting value in place in an existing user.config file. A document
			/// without a root, or without that setting, is left untouched.
			/// </summary>
			static void ResetWindowStartupRectangle(string configFile)
			{
				try
				{
					// The same stream is used for reading and writing, so the file is loaded and
					// saved under one open handle.
					using (FileStream fileStream = FileOperations.Open(configFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Delete))
					{
						XDocument userConfigurationFile = XDocument.Load(fileStream);
						if (userConfigurationFile.Root == null)
							return;

						// The absolute XPath goes through configuration, userSettings, the
						// settings group and the setting with name WindowStartupRectangle, and
						// returns its value element.
						var startupRectNode = userConfigurationFile.Root.XPathSelectElement("/configuration/userSettings/ObvoRio.Properties.Settings/setting[@name=\"WindowStartupRectangle\"]/value");
                        if (startupRectNode != null)
                        {
                            startupRectNode.Value = "0, 0, 0, 0";
                            // Rewinds so the save overwrites the file from its start instead of
                            // appending after the loaded content.
                            fileStream.Position = 0;
                            userConfigurationFile.Save(fileStream);
                            // Truncates at the end of what was just written; without this, a
                            // document shorter than the original would leave old trailing bytes
                            // and produce invalid XML.
                            fileStream.SetLength(fileStream.Position);
                        }
					}
				}
				catch (XmlException exception)
				{
					Trace.TraceError(exception.ToString());
				}
			}


			static Version GetVersionFromConfigFilePath(string filePath)
			{
				try
				{
					string versionFolder = Path.GetFileName(Path.GetDirectoryName(filePath));
					return new Version(versionFolder);
				}
				catch (Exception e)
				{
					MHStackTrace.Instance.Trace(e);
					return new Version();
				}
			}

            /// <summary>
            /// Returns an empty array instead of throwing when the folder is missing or unreadable,
            /// so the caller's loop and sort simply find nothing.
            /// </summary>
            static string[] FindAllConfigFiles(string userConfigDir)
			{
				try
				{
					return Directory.GetFiles(userConfigDir, "user.config", SearchOption.AllDirectories);
				}
				catch (Exception e)
				{
					MHStackTrace.Instance.Trace(e);
				}
				return new string[] { };
			}

			/// <summary>
			/// Renames the file to its ".old" backup so it is no longer loaded but stays on disk.
			/// </summary>
			public static void RemoveConfigFile(string filePath)
			{
				string backupFilePath = filePath + BackupFileExtension;
                // File.Move throws when the destination already exists, so an earlier backup is
                // deleted first; only the latest bad file is kept.
                if (File.Exists(backupFilePath))
                {
                    File.Delete(backupFilePath);
                }
				File.Move(filePath, backupFilePath);
			}

			/// <summary>
			/// Reads the per-user local config path from a non-public type inside the
			/// System.Configuration assembly through reflection. Failures here surface as
			/// exceptions to ValidateAndUpgradeConfigFiles, which traces them.
			/// </summary>
			static string GetLocalConfigFilename()
			{
                System.Diagnostics.Trace.WriteLine("------------------------a------------------------");
			    // GetType returns null if the named type is not in that assembly; the next lines
			    // then throw, and that exception is caught by the caller.
			    Type clientSettingsStoreType = (typeof (System.Configuration.Configuration)).Assembly.GetType("System.Configuration.ClientConfigPaths");
                System.Diagnostics.Trace.WriteLine("------------------------b------------------------");
                System.Reflection.PropertyInfo currentPropertyInfo = clientSettingsStoreType.GetProperty("Current", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                System.Diagnostics.Trace.WriteLine("------------------------c------------------------");
				// Current is static, so it is read with a null target; the instance it returns is
				// then the target for the LocalConfigFilename lookup.
				object current = currentPropertyInfo.GetValue(null, null);
                System.Diagnostics.Trace.WriteLine("------------------------d------------------------");
                System.Reflection.PropertyInfo localUserConfigFilepathPropertyInfo = clientSettingsStoreType.GetProperty("LocalConfigFilename", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                System.Diagnostics.Trace.WriteLine("------------------------e------------------------");
				return (string)localUserConfigFilepathPropertyInfo.GetValue(current, null);
			}


			/// <summary>
			/// Moves settings from the newest version folder under the local application data
			/// folder into the current settings stores, then calls UpgradeWindowConfig. The early
			/// return when nothing is read skips that window step; an exception is traced and the
			/// window step still runs.
			/// </summary>
			public static void Upgrade()
			{
				try
				{
					var baseDir = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Ellemex_AG");
					if (Directory.Exists(baseDir))
					{
						Version maxVersion = new Version("0.0.0.0");
						string targetDir = string.Empty;
						// Only subfolders whose names start with "ObvoRio.exe" are considered;
						// their own subfolders are version folders.
						var dirs = Directory.EnumerateDirectories(baseDir).Where(it => Path.GetFileName(it).StartsWith("ObvoRio.exe"));
						foreach (var dir in dirs)
						{
							var subDirs = Directory.EnumerateDirectories(dir);
							foreach (var subDir in subDirs)
							{
								// new Version throws on a folder name that is not a version, which
								// ends the whole search through the outer catch without copying
								// anything.
								Version curVersion = new Version(Path.GetFileName(subDir));
								if (curVersion > maxVersion)
								{
									maxVersion = curVersion;
									targetDir = dir;
								}
							}
						}

						if (targetDir != string.Empty)
						{
							var targetConfigFile = targetDir + "\\" + maxVersion + "\\user.config";
							if (File.Exists(targetConfigFile))
							{
								var userSettings = ReadSettings(targetConfigFile);
								// ReadSettings returns null when the userSettings section or the
								// settings group is missing; in that case nothing is written and
								// UpgradeWindowConfig is also skipped.
								if (userSettings.IsNullOrEmpty())
								{
									return;
								}
								WriteSettings(userSettings);
							}
						}
					}

				}
				catch (Exception e)
				{
					MHStackTrace.Instance.Trace(e);
				}
                
                UpgradeWindowConfig();
			}


			/// <summary>
			/// Copies values from an older roaming settings file into CommonSettings without
			/// overwriting values already present in CommonSettings.xml.
			/// </summary>
			public static void UpgradeCommonSettings()
			{
                bool IsCommonSettingFolderExisted = false;
				try
				{
					var commonSettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ellemex\\ObvoRio365\\");
                    var commonSetting = Path.Combine(commonSettingsFolder, "CommonSettings.xml");
                    // Recorded before any writing, so the check at the end reflects whether
                    // CommonSettings.xml existed before this migration, not after
                    // WriteCommonSettings saves.
                    IsCommonSettingFolderExisted = File.Exists(commonSetting);
					// The old file name comes from App.ApplicationName with ".config" appended, in
					// the same folder as CommonSettings.xml.
					var oldSettingsFile = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Ellemex\\ObvoRio365\\", App.ApplicationName + ".config");
					if (File.Exists(oldSettingsFile))
					{
						var commonSettings = new Dictionary<string, string>();
						var userSettings = ReadConfigSettings(oldSettingsFile);
						if (userSettings.IsNullOrEmpty())
						{
							return;
						}
                        // Without an existing CommonSettings.xml the dictionary stays empty, so
                        // every recognised key from the old file is applied.
                        if (IsCommonSettingFolderExisted)
                        {
                            commonSettings = ReadConfigSettings(commonSetting);
                        }
						WriteCommonSettings(userSettings, commonSettings);
					}
				}
				catch (Exception e)
				{
					MHStackTrace.Instance.Trace(e);
				}
                // Runs only when CommonSettings.xml was absent at the start. An early return above
                // skips it as well; after a caught exception it still runs.
                if (!IsCommonSettingFolderExisted)
                    UpgradeWindowConfig();
			}

            static List<string> userSettings = new List<string>() 
            {  
                "IsFullScreenAutoStartEnabled",
                "IsHardwareDeinterlacingEnabled", 
                "IsHardwareAccelerationOn", 
                "IsEnableAudioPostProcessing", 
                "IsShowBalloonTip", 
            };
            /// <summary>
            /// Collects every setting element under configuration/userSettings/&lt;settings
            /// group&gt; as name to inner text of its value child. Returns null when either section
            /// is missing. A repeated name makes Dictionary.Add throw, and a setting without a
            /// value child throws when InnerText is read.
            /// </summary>
            public static Dictionary<string, string> ReadSettings(string configFile)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(configFile);
                XmlNode xmlNode = xmlDocument.DocumentElement.SelectSingleNode("userSettings");
                if (xmlNode == null)
                {
                    return null;
                }
                string groupName = "ObvoRio.Properties.Settings";
                XmlNode groupNode = xmlNode.SelectSingleNode(groupName);
                if (groupNode == null)
                {
                    return null;
                }
                var settings = new Dictionary<string, string>();
                // GetElementsByTagName searches all descendants, not just direct children of the
                // group.
                foreach (XmlNode node in ((XmlElement)groupNode).GetElementsByTagName("setting"))
                {
                    string name = ((XmlElement)node).GetAttribute("name");
                    string value = ((XmlElement)node).SelectSingleNode("value").InnerText;
                    settings.Add(name, value);
                }
                return settings;
            }

			/// <summary>
			/// Applies each recognised name to Settings.Default or CommonSettings.Instance;
			/// unrecognised names fall through the switch and are ignored. Parse failures throw out
			/// of the loop before the saves at the end, so values already assigned in this call are
			/// not saved here.
			/// </summary>
			public static void WriteSettings(Dictionary<string, string> settings)
			{
				foreach (var kv in settings)
				{
					var key = kv.Key;
					var value = kv.Value;
					switch (key)
					{
                        case "IsFullScreenAutoStartEnabled":
                            // Booleans use an exact, case-sensitive comparison with "True", as
                            // written by the settings serializer; "true", "1" or an empty string
                            // all become false.
                            if (value == "True")
                                CommonSettings.Instance.IsFullScreenAutoStartEnabled = true;
                            else
                                CommonSettings.Instance.IsFullScreenAutoStartEnabled = false;
                            break;
						case "IsHardwareDeinterlacingEnabled":
							if (value == "True")
							{
								Settings.Default.IsHardwareDeinterlacingEnabled = true;
							}
							else
							{
								Settings.Default.IsHardwareDeinterlacingEnabled = false;
							}
							break;
						case "IsHardwareAccelerationOn":
							if (value == "True")
							{
								Settings.Default.IsHardwareAccelerationOn = true;
							}
							else
							{
								Settings.Default.IsHardwareAccelerationOn = false;
							}
							break;
						case "IsEnableAudioPostProcessing":
							if (value == "True")
							{
								Settings.Default.IsEnableAudioPostProcessing = true;
							}
							else
							{
								Settings.Default.IsEnableAudioPostProcessing = false;
							}
							break;
						case "IsShowBalloonTip":
							if (value == "True")
							{
								Settings.Default.IsShowBalloonTip = true;
							}
							else
							{
								Settings.Default.IsShowBalloonTip = false;
							}
							break;
						case "GAClientId":
							Settings.Default.GAClientId = value;
							break;
						case "GASessionCount":
							// Empty numeric values are skipped, keeping the current setting;
							// int.Parse, and uint.Parse further down, use the current culture,
							// while the double fields are parsed with the invariant culture so
							// "0.5" reads the same on every machine.
							if (value.IsNullOrEmpty())
								break;
							Settings.Default.GASessionCount = int.Parse(value);
							break;
						case "GALastDataCollectTime":
							Settings.Default.GALastDataCollectTime = value;
							break;
						case "IsSettingUpgraded":
							if (value == "True")
							{
								Settings.Default.IsSettingUpgraded = true;
							}
							else
							{
								Settings.Default.IsSettingUpgraded = false;
							}
							break;
						case "IsShowClosingMainWindow":
							Settings.Default.IsShowClosingMainWindow = value == "True" ? true : false;
							break;
						case "IsAudioPostProcessingDisabled":
							Settings.Default.IsAudioPostProcessingDisabled = value == "True" ? true : false;
							break;
                        case "IsDefaultLanguageEnabled":
                            CommonSettings.Instance.IsDefaultLanguageEnabled = value == "True" ? true : false;
                            break;
                        case "Mute":
                            CommonSettings.Instance.Mute = value == "True" ? true : false;
                            break;
                        case "Volume":
                            if (value.IsNullOrEmpty())
                                break;
                            CommonSettings.Instance.Volume = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "PlayerHardwareAcceleration":
                            Settings.Default.PlayerHardwareAcceleration = value == "True" ? true : false;
                            break;
                        case "IsOSDEnabled":
                            Settings.Default.IsOSDEnabled = value == "True" ? true : false;
                            break;
                        case "VideoTuner_HD_Upscale":
                            Settings.Default.VideoTuner_HD_Upscale = value == "True" ? true : false;
                            break;
                        case "VideoTuner_Framerate_Optimization":
                            Settings.Default.VideoTuner_Framerate_Optimization = value == "True" ? true : false;
                            break;
                        case "VideoTuner_Auto_Color":
                            Settings.Default.VideoTuner_Auto_Color = value == "True" ? true : false;
                            break;
                        case "IsFitToScreenAutoStartEnabled":
                            Settings.Default.IsFitToScreenAutoStartEnabled = value == "True" ? true : false;
                            break;
                        case "Setting":
                            Settings.Default.Setting = value;
                            break;
                        case "PlayerRenderingMode":
                            // Enum.Parse ignores case but throws on an empty or unknown name, for
                            // example "Software" parses only if the enum defines a member of that
                            // name.
                            Settings.Default.PlayerRenderingMode = (PlayerRenderingMode)Enum.Parse(typeof(PlayerRenderingMode), value, true);
                            break;
                        case "AudioOutputMode":
                            Settings.Default.AudioOutputMode = (AudioOutputMode)Enum.Parse(typeof(AudioOutputMode), value, true);
                            break;
                        case "DynamicRangeControl":
                            Settings.Default.DynamicRangeControl = (DynamicRangeControlType)Enum.Parse(typeof(DynamicRangeControlType), value, true);
                            break;
                        case "CompressionLevel":
                            if (value.IsNullOrEmpty())
                                break;
                            Settings.Default.CompressionLevel = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "PlayerDeinterlacingMode":
                            Settings.Default.PlayerDeinterlacingMode = (PlayerDeinterlacingMode)Enum.Parse(typeof(PlayerDeinterlacingMode), value, true);
                            break;
                        case "PlayerVideoLanguage":
                            CommonSettings.Instance.PlayerVideoLanguage = (PlayerVideoLanguage)Enum.Parse(typeof(PlayerVideoLanguage), value, true);
                            break;
                        case "Language":
                            CommonSettings.Instance.Language = (Language)Enum.Parse(typeof(Language), value, true);
                            break;
                        case "UseSystemLanguage":
                            CommonSettings.Instance.UseSystemLanguage = value == "True" ? true : false;
                            break;
                        case "IsPlayFromLastPosition":
                            CommonSettings.Instance.IsPlayFromLastPosition = value == "True" ? true : false;
                            break;
                        case "PlaybackPositions":
                            CommonSettings.Instance.PlaybackPositions = value;
                            break;
                        case "PlaybackResumeStart":
                            if (value.IsNullOrEmpty())
                                break;
                            CommonSettings.Instance.PlaybackResumeStart = uint.Parse(value);
                            break;
                        case "PlaybackResumeEnd":
                            if (value.IsNullOrEmpty())
                                break;
                            CommonSettings.Instance.PlaybackResumeEnd = uint.Parse(value);
                            break;
                        case "PlaybackResumeDuration":
                            if (value.IsNullOrEmpty())
                                break;
                            CommonSettings.Instance.PlaybackResumeDuration = uint.Parse(value);
                            break;
                        case "PlaybackPositionsCount":
                            if (value.IsNullOrEmpty())
                                break;
                            CommonSettings.Instance.PlaybackPositionsCount = uint.Parse(value);
                            break;
                        case "PlaybackResumePrompt":
                            CommonSettings.Instance.PlaybackResumePrompt = value == "True" ? true : false;
                            break;
                        case "UseCultureLanguageForSubtitle":
                            Settings.Default.UseCultureLanguageForSubtitle = value == "True" ? true : false;
                            break;
					}
				}
                // Both stores are saved once after the loop, so every assignment made above is
                // written together.
                Settings.Default.Save();
                CommonSettings.Instance.Save(false);
			}
            /// <summary>
            /// Reads a flat XML file in which each direct child of the root is one setting: the
            /// element name is the key and its inner text the value, so
            /// &lt;Mute&gt;True&lt;/Mute&gt; gives "Mute" → "True". A repeated element name makes
            /// Add throw.
            /// </summary>
            public static Dictionary<string, string> ReadConfigSettings(string configFile)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(configFile);
                XmlElement rootNode = xmlDocument.DocumentElement;
                if (rootNode == null)
                {
                    return null;
                }
                var settings = new Dictionary<string, string>();
                foreach (XmlNode node in rootNode.ChildNodes)
                {
                    string key = node.Name;
                    string value = node.InnerText;
                    settings.Add(key, value);
                }
                return settings;
            }

            /// <summary>
            /// Applies only the CommonSettings-related keys from the old file, and only where the
            /// existing common settings have no value for that key.
            /// </summary>
            public static void WriteCommonSettings(Dictionary<string, string> settings, Dictionary<string, string> commonSettings)
            {
                foreach (var kv in settings)
                {
                    var key = kv.Key;
                    var value = kv.Value;
                    // FirstOrDefault on a missing key gives a default pair with a null Value, so a
                    // key absent from commonSettings, or present but empty, counts as unset. For
                    // example, with Volume "0.8" in commonSettings the old Volume is ignored; if
                    // Volume is missing or empty, the old value is applied.
                    if (string.IsNullOrEmpty(commonSettings.FirstOrDefault(item => item.Key == key).Value))
                    {
                        switch (key)
                        {
                            case "IsFullScreenAutoStartEnabled":
                                if (value == "True")
                                    CommonSettings.Instance.IsFullScreenAutoStartEnabled = true;
                                else
                                    CommonSettings.Instance.IsFullScreenAutoStartEnabled = false;
                                break;
                            case "Mute":
                                CommonSettings.Instance.Mute = value == "True" ? true : false;
                                break;
                            case "Volume":
                                if (value.IsNullOrEmpty())
                                    break;
                                CommonSettings.Instance.Volume = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case "Language":
                                CommonSettings.Instance.Language = (Language)Enum.Parse(typeof(Language), value, true);
                                break;
                            case "UseSystemLanguage":
                                CommonSettings.Instance.UseSystemLanguage = value == "True" ? true : false;
                                break;
                            case "IsPlayFromLastPosition":
                                CommonSettings.Instance.IsPlayFromLastPosition = value == "True" ? true : false;
                                break;
                            case "PlaybackPositions":
                                CommonSettings.Instance.PlaybackPositions = value;
                                break;
                            case "PlaybackResumeStart":
                                if (value.IsNullOrEmpty())
                                    break;
                                CommonSettings.Instance.PlaybackResumeStart = uint.Parse(value);
                                break;
                            case "PlaybackResumeEnd":
                                if (value.IsNullOrEmpty())
                                    break;
                                CommonSettings.Instance.PlaybackResumeEnd = uint.Parse(value);
                                break;
                            case "PlaybackResumeDuration":
                                if (value.IsNullOrEmpty())
                                    break;
                                CommonSettings.Instance.PlaybackResumeDuration = uint.Parse(value);
                                break;
                            case "PlaybackPositionsCount":
                                if (value.IsNullOrEmpty())
                                    break;
                                CommonSettings.Instance.PlaybackPositionsCount = uint.Parse(value);
                                break;
                            case "PlaybackResumePrompt":
                                CommonSettings.Instance.PlaybackResumePrompt = value == "True" ? true : false;
                                break;
                            case "IsDefaultLanguageEnabled":
                                CommonSettings.Instance.IsDefaultLanguageEnabled = value == "True" ? true : false;
                                break;
                            case "PlayerVideoLanguage":
                                CommonSettings.Instance.PlayerVideoLanguage = (PlayerVideoLanguage)Enum.Parse(typeof(PlayerVideoLanguage), value, true);
                                break;
                        }
                    }
                }
                // Saved once after all keys are processed; a parse exception above propagates to
                // UpgradeCommonSettings before this point, so nothing is saved.
                CommonSettings.Instance.Save(true);
            }

			/// <summary>
			/// When the older XML file exists, copies the main window's show mode and startup
			/// rectangle from the current options into CommonSettings and saves it. Any exception
			/// is discarded, so a failure here never stops the caller.
			/// </summary>
			public static void UpgradeWindowConfig()
			{
				var commonSettings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Ellemex\Ellemex2020\ObvoRio365\");
				var oldSettingsFile = Path.Combine(commonSettings, "ObvoRio.xml");
				if (File.Exists(oldSettingsFile))
				{
					try
					{
						// The values are read from ObvoRio.Locator.Options.MainWindow, not from
						// the old file, whose presence only decides whether the copy happens.
						CommonSettings.Instance.ShowMode = ObvoRio.Locator.Options.MainWindow.ShowMode;
						CommonSettings.Instance.StarupRect = ObvoRio.Locator.Options.MainWindow.StarupRect;
						CommonSettings.Instance.Save(false);
					}
					catch (Exception)
					{
					}
				}
			}
		}
}
