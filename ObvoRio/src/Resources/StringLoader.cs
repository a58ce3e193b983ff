/*
 * Resolves display strings from application resources and fills in product-name placeholders so
 * that XAML and code get finished text. A static class holds the replacement names, which have
 * public setters and are read on each lookup. LoadString looks up a resource key on the running
 * application and swaps bracketed tokens for those names. StringExtension lets XAML markup call
 * LoadString with a string key. A design-mode helper compares assembly directories.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Markup;

namespace ObvoRio.Resources
{
    public static class StringLoader
    {
        /// <summary>
        /// Seeds the default names before any member is used. Because every setter is public, a
        /// caller can replace a name at startup, and later LoadString calls will use the new value.
        /// </summary>
        static StringLoader()
        {
            ApplicationName = "Ellemex DVD Player";
            GenerationName = "2021";
            ApplicationNameShort = "ObvoRio";
            EllemexMeidaHomeName = "Ellemex MediaHome";
            WindowsExplorer = "Windows Explorer";
            OneDrive = "OneDrive";
            EllemexBurningROMName = "Ellemex Burning ROM";
            EllemexBurningROM365Name = "Ellemex Burning ROM 365";
            EllemexDuplicateManagerName = "Ellemex DuplicateManager Photo 365";
            EllemexRecodeName = "Ellemex Recode";
            EllemexRecode365Name = "Ellemex Recode 365";
            EllemexVideoName = "Ellemex Video";
            EllemexBackItUpName = "Ellemex BackItUp";
            EllemexStart = "Ellemex Start";
            Ellemex = "Ellemex";
        }

        public static string ApplicationName { get; set; }

        public static string GenerationName { get; set; }

        public static string ApplicationNameShort { get; set; }

        /// <summary>
        /// Ellemex MediaHome
        /// </summary>
        public static string EllemexMeidaHomeName { get; set; }

        /// <summary>
        /// Windows Explorer
        /// </summary>
        public static string WindowsExplorer { get; set; }

        /// <summary>
        /// One Drive
        /// </summary>
        public static string OneDrive { get; set; }

        /// <summary>
        /// Ellemex Burning ROM
        /// </summary>
        public static string EllemexBurningROMName { get; set; }

        /// <summary>
        /// Ellemex Burning ROM 365
        /// </summary>
        public static string EllemexBurningROM365Name { get; set; }

        /// <summary>
        /// Ellemex DuplicateManager Photo 365
        /// </summary>
        public static string EllemexDuplicateManagerName { get; set; }

        /// <summary>
        /// Ellemex Recode
        /// </summary>
        public static string EllemexRecodeName { get; set; }
        /// <summary>
        /// Ellemex Recode 365
        /// </summary>
        public static string EllemexRecode365Name { get; set; }
        /// <summary>
        /// Ellemex Video
        /// </summary>
        public static string EllemexVideoName { get; set; }
        /// <summary>
        /// Ellemex Back it Up
        /// </summary>
        public static string EllemexBackItUpName { get; set; }
        /// <summary>
        /// Ellemex Start
        /// </summary>
        public static string EllemexStart { get; set; }
        /// <summary>
        /// Ellemex
        /// </summary>
        public static string Ellemex { get; set; }

        /// <summary>
        /// Returns the resolved resource text with its tokens replaced. If there is no running
        /// application, or the key does not resolve to a string, it returns the key itself. For
        /// example, an unknown key "Title_Missing" comes back as "Title_Missing".
        /// </summary>
        public static string LoadString(string key)
        {
            var self = System.Windows.Application.Current;
            if (self != null)
            {
                // Only string resources are processed. A resource of any other type is treated the
                // same as a missing one.
                if (self.TryFindResource(key) is string s)
                {
                    // These first six replacements always run. String.Replace removes a token when
                    // the new value is null, so clearing one of these names deletes its
                    // placeholder from the text.
                    s = s.Replace("[APPLICATION_NAME]", ApplicationName);
                    s = s.Replace("[GENERATION_NAME]", GenerationName);
                    s = s.Replace("[APPLICATION_NAME_SHORT]", ApplicationNameShort);
                    s = s.Replace("[ELLEMEX_MEDIAHOME_NAME]", EllemexMeidaHomeName);
                    s = s.Replace("[WINDOWS_EXPLORER_NAME]", WindowsExplorer);
                    s = s.Replace("[ONE_DRIVE]", OneDrive);
                    // From here on, each token is replaced only when its name is non-empty.
                    // Setting one of these names to null or "" therefore leaves the bracketed
                    // placeholder visible in the output instead of removing it.
                    if (!string.IsNullOrEmpty(EllemexBurningROMName))
                    {
                        s = s.Replace("[ELLEMEX_BURNINGROM_NAME]", EllemexBurningROMName);
                    }
                    if (!string.IsNullOrEmpty(EllemexBurningROM365Name))
                    {
                        s = s.Replace("[ELLEMEX_BURNINGROM_365_NAME]", EllemexBurningROM365Name);
                    }
                    if (!string.IsNullOrEmpty(EllemexDuplicateManagerName))
                    {
                        s = s.Replace("[ELLEMEX_DUPLICATE_MANAGER_NAME]", EllemexDuplicateManagerName);
                    }
                    if (!string.IsNullOrEmpty(EllemexRecodeName))
                    {
                        s = s.Replace("[ELLEMEX_RECODE_NAME]", EllemexRecodeName);
                    }
                    if (!string.IsNullOrEmpty(EllemexRecode365Name))
                    {
                        s = s.Replace("[ELLEMEX_RECODE_365_NAME]", EllemexRecode365Name);
                    }
                    if (!string.IsNullOrEmpty(EllemexVideoName))
                    {
                        s = s.Replace("[ELLEMEX_VIDEO_NAME]", EllemexVideoName);
                    }
                    if (!string.IsNullOrEmpty(EllemexBackItUpName))
                    {
                        s = s.Replace("[ELLEMEX_BACKITUP_NAME]", EllemexBackItUpName);
                    }
                    if (!string.IsNullOrEmpty(EllemexStart))
                    {
                        s = s.Replace("[ELLEMEX_START]", EllemexStart);
                    }
                    if (!string.IsNullOrEmpty(Ellemex))
                    {
                        // Replacing this short token last does not disturb the longer tokens. None
                        // of them contains the exact sequence "[ELLEMEX]" because each continues
                        // with an underscore.
                        s = s.Replace("[ELLEMEX]", Ellemex);
                    }
                    return s;
                }
                else if (System.Windows.Application.Current.IsInDesignMode())
                { }
            }
            // The key is the fallback so that the UI shows an identifiable string rather than
            // nothing when a lookup fails.
            return key;
        }

        /// <summary>
        /// Determines whether the Application instance is in design mode.
        /// </summary>
        public static bool IsInDesignMode(this System.Windows.Application self)
        {
            // A null application is reported as not being in design mode.
            if (self == null)
            {
                return false;
            }
            var appPath = System.IO.Path.GetDirectoryName(self.GetType().Assembly.Location);
            var execPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Returns true when the directory of the executing assembly does not begin with the
            // directory of the application's assembly. The comparison ignores case. For example,
            // an application in C:\App with this assembly in C:\App\lib gives false, while this
            // assembly in C:\Tools gives true.
            return !(execPath.StartsWith(appPath, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Markup extension that XAML can use with a key, either positionally or through ResourceKey.
    /// The ConstructorArgument attribute maps the constructor parameter to that property for XAML
    /// serialization.
    /// </summary>
    public class StringExtension : MarkupExtension
    {
        public StringExtension()
        { }

        public StringExtension(object resourceKey)
        {
            ResourceKey = resourceKey;
        }

        [ConstructorArgument("resourceKey")]
        public object ResourceKey { get; set; }

        /// <summary>
        /// Runs each time the markup is evaluated, so the text reflects the names current at that
        /// moment. Keys that are not strings, including null, produce an empty string rather than
        /// the key.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (ResourceKey is string key)
            {
                return StringLoader.LoadString(key);
            }
            return string.Empty;
        }
    }
}
