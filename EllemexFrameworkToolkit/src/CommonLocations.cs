/*
 * Resolves per-application folder names and registry key paths for one generation, product line
 * and application id, all taken from an IApplicationPolicy. ReadSettings finds the data type by
 * name in the executing assembly, walks its nested types and reads their static string properties
 * into the fields. ClearSettings nulls those fields when reading fails or an id is missing. One
 * product line instead gets fixed test values. The constructor reads once and subscribes to the
 * policy's Changed event to read again. The public properties combine the fields with registry
 * lookups, trying HKCU before HKLM, and with the local application data folder.
 */
using System;
using System.Globalization;
using System.Reflection;
using Microsoft.Win32;
using System.IO;
using System.Security;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// Common locations, everything but Application Support.
	/// </summary>
	public class CommonLocations
	{
		string generation;
		string productline;

		string folderAllUsers;
		string folderCurrentUser;

		string folderSharedForAll;
		string folderSharedForGeneration;

		/// <summary>
		/// Registry paths come in HKLM/HKCU pairs for the same setting; all are null after
		/// ClearSettings, and "" when the data type lacks that property.
		/// </summary>
		string regSharedForAllHklm;
		string regSharedForAllHkcu;

		string regSharedForGroupsHklm;
		string regSharedForGroupsHkcu;

		string regSharedForAppsHklm;
		string regSharedForAppsHkcu;

		string regInstallationHklm;
		string regInstallationHkcu;

		string regAppsHklm;
		string regAppsHkcu;

		string appId;
		string appName;
		string appSubkey;
		string appFolder;

		/// <summary>
		/// Assigned only after the first read succeeds; GlobalLanguage uses it to map the stored
		/// registry string to a culture.
		/// </summary>
		Func<string, CultureInfo> findAvailableCulture;

		/// <summary>
		/// The child name is normalized before lookup, so "SHARED-FOR-ALL" is looked up as
		/// "SHARED_FOR_ALL". A missing nested type throws a FrameworkException, which the
		/// constructor and the Changed handler catch.
		/// </summary>
		static private Type GetSubclass(Type t, string childName)
		{
			if (t == null) throw new ArgumentNullException("t");

			string normChildName = CommonLocationsNameNormalizer.Normalize(childName);

			Type child = t.GetNestedType(normChildName);
			if (child == null)
			{
				throw new FrameworkException("Common location initialization failed: cannot find '" + normChildName + "' at " + t.Name);
			}

			return child;
		}

		/// <summary>
		/// Unlike GetSubclass, a missing property is not an error and yields an empty string. The
		/// value is read as a static property, hence the null target.
		/// </summary>
		static private string GetProperty(Type t, string childName)
		{
			if (t == null) throw new ArgumentNullException("t");

			PropertyInfo pi = t.GetProperty(CommonLocationsNameNormalizer.Normalize(childName));
			if (pi == null)
			{
				return "";
			}

			return (string)pi.GetValue(null, null);
		}

		/// <summary>
		/// The subtype itself must exist, but either hive path may come back as "".
		/// </summary>
		static private void ReadRegSettings(Type from, string subtype, out string hklm, out string hkcu)
		{
			Type root = GetSubclass(from, subtype);

			hklm = GetProperty(root, "HKLM");
			hkcu = GetProperty(root, "HKCU");
		}


		/// <summary>
		/// Initializes a new CommonLocations instance from settings defined in CommonLocationsData.cs 
		/// </summary>
		/// <param name="pol"> Application policy containing an app id that exists in CommonLocationsData.cs, or throws an exception. </param>
		public CommonLocations(IApplicationPolicy pol)
		{
			// On a FrameworkException the fields are nulled and logged, then the exception is
			// rethrown, so construction fails.
			try
			{
				ReadSettings(pol);
			}
			catch (FrameworkException e)
			{
				ClearSettings();
				Logger.Error("Configuring common locations resulted in exception", e);
				throw;
			}
			findAvailableCulture = pol.FindAvailableCulture;
			// Rereads after a policy change do not rethrow: a failure leaves the instance alive
			// with every path nulled.
			pol.Changed += (s, e) =>
			{
				try
				{
					ReadSettings(pol);
				}
				catch (FrameworkException ex)
				{
					ClearSettings();
					Logger.Error("Configuring common locations resulted in exception", ex);
				}
			};
		}

		/// <summary>
		/// Read settings from CommonLocationsData.cs 
		/// </summary>
		/// <param name="pol"> Application policy containing an app id that exists in CommonLocationsData.cs, or throws an exception. </param>
		public void ReadSettings(IApplicationPolicy pol)
		{
			if (pol == null) throw new FrameworkException("Incorrect initialization of common locations", new ArgumentNullException("pol"));

			generation = pol.GetGeneration();
			productline = pol.GetProductLine();
			appId = pol.GetApplicationId();
			// The test product line skips both the null-id check and the reflection lookup.
			if (productline == "WPF Examples")
			{
				ReadSettingsForTest();
				return;
			}

			// A missing key clears every field silently instead of throwing.
			if ((generation == null) || (productline == null) || (appId == null))
			{
				ClearSettings();
				return;
			}

			Assembly assembly = Assembly.GetExecutingAssembly();

			Type ellemex = assembly.GetType("Ellemex.Framework.Toolkit.CommonLocationsData.ELLEMEX");

			// Names are built by concatenation, e.g. generation "2" selects nested type
			// "GENERATION_id2", and any characters not valid in an identifier become '_'.
			Type generationX = GetSubclass(ellemex, "GENERATION_id" + generation);
			Type productLine = GetSubclass(generationX, "PRODUCT_LINE_" + productline);

			Type application = GetSubclass(productLine, "APPLICATION_id" + appId);
			// Missing name, subkey or folder properties become "" rather than failing.
			appName = GetProperty(application, "name");
			appSubkey = GetProperty(application, "subkey");
			appFolder = GetProperty(application, "folder");

			Type folders = GetSubclass(productLine, "FOLDERS");
			folderAllUsers = GetProperty(folders, "ALLUSERS");
			folderCurrentUser = GetProperty(folders, "CURRENTUSER");
			folderSharedForAll = GetProperty(folders, "SHARED-FOR-ALL");
			folderSharedForGeneration = GetProperty(folders, "SHARED-FOR-GENERATION");

			ReadRegSettings(productLine, "REGISTRY-SHARED-FOR-ALL", out regSharedForAllHklm, out regSharedForAllHkcu);
			ReadRegSettings(productLine, "REGISTRY-SHARED-FOR-LINES", out regSharedForGroupsHklm, out regSharedForGroupsHkcu);
			ReadRegSettings(productLine, "REGISTRY-SHARED-FOR-APPLICATIONS", out regSharedForAppsHklm, out regSharedForAppsHkcu);
			ReadRegSettings(productLine, "REGISTRY-INSTALLATION", out regInstallationHklm, out regInstallationHkcu);
			ReadRegSettings(productLine, "REGISTRY-APPLICATIONS", out regAppsHklm, out regAppsHkcu);
		}

		/// <summary>
		/// All values derive from appId or are constants, e.g. appId "Demo" gives subkey
		/// Examples\Demo and folder Demo.
		/// </summary>
		private void ReadSettingsForTest()
		{
			appName = appId;
			appSubkey = @"Examples\" + appName;
			appFolder = appName;
			folderAllUsers = folderCurrentUser = @"Ellemex";
			folderSharedForAll = @"Ellemex\Shared";
			folderSharedForGeneration = @"Ellemex\Examples\Shared";
			regSharedForAllHklm = regSharedForAllHkcu = @"Software\Ellemex\Shared";
			regSharedForGroupsHklm = regSharedForGroupsHkcu = regSharedForAppsHklm = regSharedForAppsHkcu = @"Software\Ellemex\Examples\Shared";
			regInstallationHklm = regInstallationHkcu = @"Software\Ellemex\Examples\Installation";
			regAppsHklm = regAppsHkcu = @"Software\Ellemex";
		}

		/// <summary>
		/// Clear values and null them out in the public members.
		/// </summary>
		private void ClearSettings()
		{
			appName = null;
			appSubkey = null;
			appFolder = null;
			folderAllUsers = null;
			folderCurrentUser = null;
			folderSharedForAll = null;
			folderSharedForGeneration = null;
			regSharedForAllHkcu = regSharedForAllHklm = null;
			regSharedForGroupsHkcu = regSharedForGroupsHklm = null;
			regSharedForAppsHkcu = regSharedForAppsHklm = null;
			regInstallationHkcu = regInstallationHklm = null;
			regAppsHkcu = regAppsHklm = null;
		}

		/// <summary>
		/// This function is needed since some registry ACLs do check('rights==pattern') instead of ('rights & pattern == pattern')
		/// </summary>
		/// <param name="root"></param>
		/// <param name="writable"></param>
		/// <returns></returns>
		private static RegistryKey TryOpenRegChild(RegistryKey root, string path, bool writable)
		{
			try
			{
				RegistryKey reg = root.OpenSubKey(path, writable);
				if (reg != null)
				{
					return reg;
				}
			}
			catch (ArgumentException)
			{
			}
			catch (SecurityException)
			{
			}
			return null;
		}

		private static bool ReadFromRegistry<T>(RegistryKey root, string path, string attr, out T value)
		{
			try
			{
				using (RegistryKey reg = root.OpenSubKey(path))
				{
					if (reg != null)
					{
						object rv = reg.GetValue(attr);
						// Succeeds only if the stored object is a T; a DWORD value read as int
						// matches, but the same name holding a string yields false.
						if (rv is T)
						{
							value = (T)rv;
							return true;
						}
					}
				}
			}
			catch (ArgumentException)
			{
			}
			catch (SecurityException)
			{
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			// Every failure, whether a missing key, wrong type or access error, ends here with
			// default(T) and false.
			value = default(T);
			return false;
		}

		private static bool ReadFromHkcuOrHklm<T>(string hkcu, string hklm, string attr, out T value)
		{
			// HKCU takes precedence. A null path skips that hive, so once settings are cleared
			// both hives are skipped and the result is false.
			if ((hkcu != null) && ReadFromRegistry(Registry.CurrentUser, hkcu, attr, out value)) return true;
			if ((hklm != null) && ReadFromRegistry(Registry.LocalMachine, hklm, attr, out value)) return true;
			value = default(T);
			return false;
		}

		/// <summary>
		/// Gets the language that is set by the user's global settings. This is not necessarily the processes language.
		/// </summary>
		/// <value>A CultureInfo, or null if not configured.</value>
		public CultureInfo GlobalLanguage
		{
			get
			{
				string fl;
				if (ReadFromHkcuOrHklm(regSharedForAllHkcu, regSharedForAllHklm, "FamilyLanguage", out fl))
				{
					return findAvailableCulture(fl);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets  the (pure) application name.
		/// </summary>
		/// <value>The (pure) application name.</value>
		public string ApplicationName
		{
			get
			{
				return appName;
			}
		}

		/// <summary>
		/// Gets a flag indiciting whether multi-user-interface is enabled.
		/// </summary>
		/// <value>Flag</value>
		public bool MUIEnabled
		{
			get
			{
				// MUI counts as enabled unless DisableMUI exists as an integer and is nonzero. A
				// missing or non-integer value leaves it enabled.
				int disable; return !ReadFromHkcuOrHklm(regSharedForAllHkcu, regSharedForAllHklm, "DisableMUI", out disable) || (disable == 0);
			}
		}

		/// <summary>
		/// Gets CSIDL_LOCAL_APPDATA.
		/// </summary>
		public string LocalApplicationDataFolder
		{
			get
			{
				string appDataRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				if (string.IsNullOrEmpty(appDataRoot))
				{
					return null;
				}
				try
				{
					// With root R, folderCurrentUser "Ellemex" and appFolder "Demo", this gives
					// R\Ellemex\Demo. If settings were cleared, Path.Combine gets null and throws
					// ArgumentNullException, which is caught below.
					string userFolder = Path.Combine(appDataRoot, folderCurrentUser);
					return Path.Combine(userFolder, appFolder);

				}
				catch (ArgumentNullException e)
				{
					Logger.Error("Internal error: local/ellemex AppData is null", e);
				}
				catch (ArgumentException e)
				{
					Logger.Error("Invalid characters in path", e);
				}
				return null;
			}
		}
	}

}
