/*
 * Holds settings saved as XML with XmlSerializer, which writes public instance fields such as the
 * main window's show mode and startup rectangle. Load reads the settings file under the roaming
 * application-data folder. If the file is absent, Load creates a chain of folders and saves the
 * defaults. Save writes the current values back. Both methods log failures instead of throwing,
 * and Load then returns defaults.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;

namespace ObvoRio
{
    public class MainWindowSection
    {
        public int ShowMode = 0;
        public Rect StarupRect;
    }
    public class Options
    {
        public MainWindowSection MainWindow = new MainWindowSection();
        /// <summary>
        /// These are shared static paths, so changing them redirects every later Load and Save;
        /// XmlSerializer ignores static fields.
        /// </summary>
        public static string appPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Ellemex\Ellemex2020\ObvoRio365\");
        public static string configFile = Path.Combine(appPath, "ObvoRio.xml");

        internal static Options Load()
        {
            try
            {
                if (File.Exists(configFile))
                {
                    using (FileStream fs = new FileStream(configFile, FileMode.Open))
                    {
                        fs.Seek(0, SeekOrigin.Begin);
                        System.Xml.Serialization.XmlSerializer xml =
                            new System.Xml.Serialization.XmlSerializer(typeof(Options));
                        // Deserialize throws on malformed XML, and the outer catch turns that into
                        // default options.
                        Options options = xml.Deserialize(fs) as Options;
                        fs.Close();
                        return options;
                    }
                }
                else
                {
                    // Path.Combine with a single argument returns it unchanged, so this is the
                    // roaming folder itself.
                    string roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                    if (!Directory.Exists(roaming))
                    {
                        Directory.CreateDirectory(roaming);
                    }

                    string dir = roaming + @"\Ellemex";
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    string dir2020 = dir + @"\Ellemex2020";
                    if (!Directory.Exists(dir2020))
                    {
                        Directory.CreateDirectory(dir2020);
                    }

                    string PrevObvoRio365 = dir + @"\ObvoRio365";
                    if (!Directory.Exists(PrevObvoRio365))
                    {
                        Directory.CreateDirectory(PrevObvoRio365);
                    }

                    // On first run the defaults are written at once, so the file exists for the
                    // next Load.
                    Options options = new Options();
                    options.Save();
                    return options;
                }
            }
            catch (Exception ex)
            {
                Locator.Logger.WriteException(ex);
            }
            return new Options();
        }

        public void Save()
        {
            try
            {
                // Serializing into memory first means a serialization error is thrown before the
                // file is opened, so FileMode.Create does not truncate the existing file in that
                // case.
                using (MemoryStream ms = new MemoryStream())
                {
                    System.Xml.Serialization.XmlSerializer xml =
                        new System.Xml.Serialization.XmlSerializer(typeof(Options));
                    xml.Serialize(ms, this);

                    ms.Seek(0, SeekOrigin.Begin);

                    // CreateDirectory also creates any missing parent folders.
                    if (!Directory.Exists(appPath))
                    {
                        Directory.CreateDirectory(appPath);
                    }

                    using (Stream file = new FileStream(configFile, FileMode.Create, FileAccess.ReadWrite))
                    {
                        file.Write(ms.ToArray(), 0, (int)ms.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                Locator.Logger.WriteException(ex);
            }
        }
    }
}
