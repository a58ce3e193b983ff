/*
 * The settings provider of ObvoRio.Properties.Settings. It keeps the user settings in one XML file,
 * %APPDATA%\Ellemex\ObvoRio365\<application name>.config, one element per setting under the root,
 * holding the setting's serialized value as text. App.OnStartup tests that file to choose between a
 * first-run upgrade and a settings move, and UserConfigValidation reads it element by element.
 * Settings that are not in the file keep their default values.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace ObvoRio.Common
{
    public class AppConfigProvider : SettingsProvider
    {
        private const string RootElementName = "userSettings";
        private static string configFilePath;

        public override string ApplicationName { get; set; }

        /// <summary>
        /// The file the settings are kept in.
        /// </summary>
        public static string ConfigFilePath
        {
            get
            {
                if (configFilePath == null)
                {
                    configFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Ellemex\ObvoRio365\", GetApplicationName() + ".config");
                }
                return configFilePath;
            }
            set
            {
                configFilePath = value;
            }
        }

        // Kept apart so that only a caller that needs the default path loads the application type.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetApplicationName()
        {
            return App.ApplicationName;
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            if (string.IsNullOrEmpty(ApplicationName))
            {
                ApplicationName = "ObvoRio";
            }
            base.Initialize(string.IsNullOrEmpty(name) ? GetType().Name : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            XElement root = Load().Root;
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                XElement element = root == null ? null : root.Element(property.Name);
                if (element != null)
                {
                    value.SerializedValue = element.Value;
                }
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            XDocument document = Load();
            if (document.Root == null)
            {
                document = new XDocument(new XElement(RootElementName));
            }

            foreach (SettingsPropertyValue value in collection)
            {
                object serialized = value.SerializedValue;
                string text = serialized as string;
                if (text == null && serialized is byte[])
                {
                    text = Convert.ToBase64String((byte[])serialized);
                }
                document.Root.SetElementValue(value.Name, text);
                value.IsDirty = false;
            }

            string directory = Path.GetDirectoryName(ConfigFilePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            document.Save(ConfigFilePath);
        }

        private static XDocument Load()
        {
            string path = ConfigFilePath;
            return File.Exists(path) ? XDocument.Load(path) : new XDocument();
        }
    }
}
