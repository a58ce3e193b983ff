using System;
using System.Text.RegularExpressions;

namespace EvdaZa.Helper
{
	/// <summary>
	/// This helper class provides method to handle versions.
	/// </summary>
	public static class VersionHelper
	{
		private const string VersionStringPattern = @"^\d+(\.\d+){0,3}$";

		/// <summary>
		/// Check whether current OS is below Vista.
		/// </summary>
		/// <returns>
		/// true if current OS is below Vista, otherwise false.
		/// </returns>
		public static bool IsBelowVista()
		{
			var VistaOsVersion = new Version(6, 0);
			return (Environment.OSVersion.Platform == PlatformID.Win32NT &&
			        Environment.OSVersion.Version < VistaOsVersion);
		}

		/// <summary>
		/// Convert a string representing a version to a Version object.
		/// </summary>
		/// <param name="value">
		/// A string representing the version.
		/// </param>
		/// <param name="version">
		/// A Version object representing the given version.
		/// </param>
		/// <returns>
		/// True if the string was valid, otherwise false.
		/// </returns>
		public static bool TryParse(string value, out Version version)
		{
			Regex rpGeneralVersion = new Regex(VersionStringPattern);
			if(rpGeneralVersion.Match(value).Success)
			{
				version = new Version(value.Contains(".") ? value : value + ".0");
				return true;
			}
			version = null;
			return false;
		}
	}
}
