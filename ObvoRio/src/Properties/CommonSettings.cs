/*
 * Holds the user's application settings as one shared object persisted to an XML file under the
 * roaming application data folder. First access to Instance creates the object and makes sure the
 * folder exists. It then either loads the file or writes the defaults to create it, and finally
 * clears the dirty flag. Every property setter ignores equal values; a real change marks the
 * object dirty, and most setters also raise PropertyChanged. Save writes only when dirty unless
 * forced, while Load copies a deserialized copy into this object through the public setters so
 * listeners see loaded changes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;
using ObvoRio.Controls.OptionTabs;
using ObvoRio.Helper;
using EvdaZa.Helper;

namespace ObvoRio.Properties
{
    public class CommonSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Dirty flag. It starts true so the first Save on a fresh install writes the file even
        /// though nothing was changed. It is cleared after a successful save and at the end of
        /// Initialize.
        /// </summary>
        private bool isChanged = true;

        /// <summary>
        /// These initial values are the defaults. Any setting missing from the file takes the same
        /// value in the deserialized copy, and Load then copies that value over the current one.
        /// </summary>
        private bool useSystemLanguage = true;
        private Language language = Language.English;
        private double volume = 1.0d;
        private bool mute;
        private bool isFullScreenAutoStartEnabled;
        private bool isAutoPlayNextFile;
        private bool isPlayFromLastPosition = true;
        private string playbackPositions = "";
        private uint playbackResumeStart = 5;
        private uint playbackResumeEnd = 5;
        private uint playbackResumeDuration = 60;
        private uint playbackPositionsCount = 10;
        private bool playbackResumePrompt = true;
        private string version = "";
        private bool isClosed = false;
        private int showMode = 0;
        private Rect starupRect;
        private string dvdPath = "";
        private bool isDefaultLanguageEnabled = true;
        private PlayerVideoLanguage playerVideoLanguage = PlayerVideoLanguage.English;
        private string price = "";
        private bool isPurchasedInFilePlayback = false;
        private bool is7DayFreeExpired = true;
        private bool isAlwaysOnTop;

        private const string FileName = "CommonSettings.xml";
        
        private static string folderPath;
        /// <summary>
        /// Built on first use by creating, where missing, the roaming application data folder, a
        /// vendor folder inside it and a product folder inside that. The resulting path is cached
        /// for later calls.
        /// </summary>
        private static string FolderPath
        {
            get
            {
                if (folderPath == null)
                {
                    string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    if (!Directory.Exists(appDataPath))
                    {
                        Directory.CreateDirectory(appDataPath);
                    }

                    string companyPath = appDataPath + "\\Ellemex";
                    if (!Directory.Exists(companyPath))
                    {
                        Directory.CreateDirectory(companyPath);
                    }

                    string productPath = companyPath + "\\ObvoRio365";
                    if (!Directory.Exists(productPath))
                    {
                        Directory.CreateDirectory(productPath);
                    }

                    folderPath = productPath;
                }

                return folderPath;
            }
        }


        private static string FilePath => Path.Combine(FolderPath, FileName);

        private static CommonSettings instance;
        /// <summary>
        /// Created lazily on first access. Initialize runs before the object is returned, so
        /// callers get the values from the file, or the defaults when there is no file or loading
        /// failed.
        /// </summary>
        public static CommonSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CommonSettings();
                    instance.Initialize();
                }

                return instance;
            }
        }

        /// <summary>
        /// Runs from Instance, where this and instance are the same object. Clearing isChanged at
        /// the end matters because Load goes through the setters and would otherwise leave the
        /// object dirty just from reading the file.
        /// </summary>
        private void Initialize()
        {
            if (!Directory.Exists(FolderPath))
            {
                Directory.CreateDirectory(FolderPath);
            }

            if (File.Exists(FilePath))
            {
                instance.Load();
            }
            else
            {
                // No file yet, so the defaults are written; this works because isChanged starts
                // out true.
                instance.Save();
            }

            instance.isChanged = false;
        }

        /// <summary>
        /// Deserializes into a separate object, then copies each differing property through its
        /// setter, so PropertyChanged fires for each loaded change and isChanged becomes true. Any
        /// exception, including a malformed file, is only traced. Properties copied before the
        /// failure keep their new values and the rest stay as they were.
        /// </summary>
        private void Load()
        {
            try
            {
                using (FileStream ios = File.OpenRead(FilePath))
                {

                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(CommonSettings));
                    CommonSettings savedInfo = xmlSerializer.Deserialize(ios) as CommonSettings;

                    // Only public instance properties are walked, so the static Instance property
                    // is excluded.
                    PropertyInfo[] properties = typeof(CommonSettings).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                    foreach (PropertyInfo propertyInfo in properties)
                    {
                        var propertyValue = propertyInfo.GetValue(this, new object[0]);
                        object propertyValue2 = propertyInfo.GetValue(savedInfo, new object[0]);
                        // object.Equals compares the boxed values, so equal numbers, bools,
                        // strings and rectangles are skipped and their setters are not called.
                        if (!object.Equals(propertyValue, propertyValue2))
                        {
                            propertyInfo.SetValue(this, propertyValue2, new object[0]);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MHStackTrace.Instance.Trace(e);
            }
        }

        /// <summary>
        /// Skips writing when nothing has changed unless isForce is true. The dirty flag is cleared
        /// only after the file is fully written, so a failed save leaves it set and a later Save
        /// tries again.
        /// </summary>
        public void Save(bool isForce = false)
        {
            if (!isForce && !isChanged)
            {
                return;
            }

            try
            {
                // An existing file is truncated before writing, so no bytes from a longer earlier
                // document remain after the new XML.
                FileMode fileMode = File.Exists(FilePath)
                ? FileMode.Truncate
                : FileMode.Create;

                using (FileStream ios = new FileStream(FilePath, fileMode))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(CommonSettings));
                    xmlSerializer.Serialize(ios, this);
                }

                isChanged = false;
            }
            catch (Exception e)
            {
                MHStackTrace.Instance.Trace(e);
            }
        }

        /// <summary>
        /// Unlike Initialize, this does not clear isChanged afterwards. Values that differ in the
        /// file leave the object dirty, and the next Save writes them back.
        /// </summary>
        public void Reload()
        {
            Load();
        }

        public void OnExit()
        {
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when there is a subscriber. The name passed must match the
        /// property name for bindings to pick up the change.
        /// </summary>
        private void ReportPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        
        /// <summary>
        /// Every setter below follows one pattern. An equal value is ignored, with no event and no
        /// dirty flag. A new value is stored, reported where the setter raises PropertyChanged, and
        /// marks the settings for the next Save.
        /// </summary>
        public bool UseSystemLanguage
        {
            get => useSystemLanguage;

            set
            {
                if (useSystemLanguage != value)
                {
                    useSystemLanguage = value;
                    ReportPropertyChanged("UseSystemLanguage");
                    isChanged = true;
                }
            }
        }

        public Language Language
        {
            get => language;

            set
            {
                if (language != value)
                {
                    language = value;
                    ReportPropertyChanged("Language");
                    isChanged = true;
                }
            }
        }
        
        /// <summary>
        /// No range check is made: whatever value is assigned is stored and saved as is.
        /// </summary>
        public double Volume
        {
            get => volume;

            set
            {
                if (volume != value)
                {
                    volume = value;
                    ReportPropertyChanged("Volume");
                    isChanged = true;
                }
            }
        }

        public bool Mute
        {
            get => mute;

            set
            {
                if (mute != value)
                {
                    mute = value;
                    ReportPropertyChanged("Mute");
                    isChanged = true;
                }
            }
        }

        public bool IsFullScreenAutoStartEnabled {
            get => isFullScreenAutoStartEnabled;

            set
            {
                if (isFullScreenAutoStartEnabled != value)
                {
                    isFullScreenAutoStartEnabled = value;
                    ReportPropertyChanged("IsFullScreenAutoStartEnabled");
                    isChanged = true;
                }
            }
        }

        public bool IsAutoPlayNextFile
        {
            get => isAutoPlayNextFile;

            set
            {
                if (isAutoPlayNextFile != value)
                {
                    isAutoPlayNextFile = value;
                    ReportPropertyChanged("IsAutoPlayNextFile");
                    isChanged = true;
                }
            }
        }

        public bool IsPlayFromLastPosition
        {
            get => isPlayFromLastPosition;

            set
            {
                if (isPlayFromLastPosition != value)
                {
                    isPlayFromLastPosition = value;
                    ReportPropertyChanged("IsPlayFromLastPosition");
                    isChanged = true;
                }
            }
        }

        /// <summary>
        /// Kept as a single string; the setter stores whatever text it is given.
        /// </summary>
        public string PlaybackPositions
        {
            get => playbackPositions;

            set
            {
                if (playbackPositions != value)
                {
                    playbackPositions = value;
                    ReportPropertyChanged("PlaybackPositions");
                    isChanged = true;
                }
            }
        }

        /// <summary>
        /// This and the next three counts are unsigned, so negative values cannot be stored; no
        /// other range is enforced.
        /// </summary>
        public uint PlaybackResumeStart
        {
            get => playbackResumeStart;

            set
            {
                if (playbackResumeStart != value)
                {
                    playbackResumeStart = value;
                    ReportPropertyChanged("PlaybackResumeStart");
                    isChanged = true;
                }
            }
        }

        public uint PlaybackResumeEnd
        {
            get => playbackResumeEnd;

            set
            {
                if (playbackResumeEnd != value)
                {
                    playbackResumeEnd = value;
                    ReportPropertyChanged("PlaybackResumeEnd");
                    isChanged = true;
                }
            }
        }

        public uint PlaybackResumeDuration
        {
            get => playbackResumeDuration;

            set
            {
                if (playbackResumeDuration != value)
                {
                    playbackResumeDuration = value;
                    ReportPropertyChanged("PlaybackResumeDuration");
                    isChanged = true;
                }
            }
        }

        public uint PlaybackPositionsCount
        {
            get => playbackPositionsCount;

            set
            {
                if (playbackPositionsCount != value)
                {
                    playbackPositionsCount = value;
                    ReportPropertyChanged("PlaybackPositionsCount");
                    isChanged = true;
                }
            }
        }

        public bool PlaybackResumePrompt {
            get => playbackResumePrompt;

            set
            {
                if (playbackResumePrompt != value)
                {
                    playbackResumePrompt = value;
                    ReportPropertyChanged("PlaybackResumePrompt");
                    isChanged = true;
                }
            }
        }

        /// <summary>
        /// Version, IsClosed, ShowMode, StarupRect, DVDPath, Price, IsPurchasedInFilePlayback and
        /// Is7DayFreeExpired only set the dirty flag and raise no PropertyChanged, so bindings to
        /// them are not refreshed when they change.
        /// </summary>
        public string Version
        {
            get => version;

            set
            {
                if (version != value)
                {
                    version = value;
                    isChanged = true;
                }
            }
        }

        public bool IsClosed
        {
            get => isClosed;

            set
            {
                if (isClosed != value)
                {
                    isClosed = value;
                    isChanged = true;
                }
            }
        }

        public int ShowMode
        {
            get => showMode;

            set
            {
                if (showMode != value)
                {
                    showMode = value;
                    isChanged = true;
                }
            }
        }

        /// <summary>
        /// Rect is compared by value, so assigning an identical rectangle does not mark the
        /// settings dirty.
        /// </summary>
        public Rect StarupRect
        {
            get => starupRect;

            set
            {
                if (starupRect != value)
                {
                    starupRect = value;
                    isChanged = true;
                }
            }
        }

        public string DVDPath
        {
            get => dvdPath;

            set
            {
                if (dvdPath != value)
                {
                    dvdPath = value;
                    isChanged = true;
                }
            }
        }

        /// <summary>
        /// Unlike its neighbours, this setter raises PropertyChanged, as do PlayerVideoLanguage and
        /// IsAlwaysOnTop.
        /// </summary>
        public bool IsDefaultLanguageEnabled
        {
            get => isDefaultLanguageEnabled;

            set
            {
                if (isDefaultLanguageEnabled != value)
                {
                    isDefaultLanguageEnabled = value;
                    ReportPropertyChanged("IsDefaultLanguageEnabled");
                    isChanged = true;
                }
            }
        }

        public PlayerVideoLanguage PlayerVideoLanguage
        {
            get => playerVideoLanguage;

            set
            {
                if (playerVideoLanguage != value)
                {
                    playerVideoLanguage = value;
                    ReportPropertyChanged("PlayerVideoLanguage");
                    isChanged = true;
                }
            }
        }

        public string Price
        {
            get => price;

            set
            {
                if (price != value)
                {
                    price = value;
                    isChanged = true;
                }
            }
        }

        public bool IsPurchasedInFilePlayback
        {
            get => isPurchasedInFilePlayback;

            set
            {
                if (isPurchasedInFilePlayback != value)
                {
                    isPurchasedInFilePlayback = value;
                    isChanged = true;
                }
            }
        }

        public bool Is7DayFreeExpired
        {
            get => is7DayFreeExpired;

            set
            {
                if (is7DayFreeExpired != value)
                {
                    is7DayFreeExpired = value;
                    isChanged = true;
                }
            }
        }

        public bool IsAlwaysOnTop {
            get => isAlwaysOnTop;

            set
            {
                if (isAlwaysOnTop != value)
                {
                    isAlwaysOnTop = value;
                    ReportPropertyChanged("IsAlwaysOnTop");
                    isChanged = true;
                }
            }
        }
    }
}
