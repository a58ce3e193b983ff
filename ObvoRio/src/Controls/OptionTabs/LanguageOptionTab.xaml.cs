/*
 * Lets the user either follow the Windows system language or pick an interface language from the
 * Language enum, and stores that choice in the shared settings. The tab creates its view model and
 * makes it the DataContext. The view model reads the stored flag and language when it is
 * constructed. When it follows the system, it looks for the enum member whose attribute culture
 * has the same LCID as the system default language. Apply writes the flag, and the chosen language
 * only when the system language is not used, then saves both settings stores; exceptions are
 * traced rather than thrown.
 */
using ObvoRio.Models;
using EvdaZa.Helper;
using ObvoRio.Properties;
using System;
using System.ComponentModel;
using ObvoRio.Helper;
using System.Windows;

namespace ObvoRio.Controls.OptionTabs
{
    /// <summary>
    /// Interaction logic for LanguageOptionTab.xaml
    /// </summary>
    public partial class LanguageOptionTab : OptionTab
    {
        LanguageOptionViewModel viewModel;

        /// <summary>
        /// The view model loads the settings in its own constructor; as DataContext it is also what
        /// OptionTab.GetOptionInterface returns for applying.
        /// </summary>
        public LanguageOptionTab()
        {
            InitializeComponent();
            viewModel = new LanguageOptionViewModel();
            DataContext = viewModel;
            Visibility = Visibility.Hidden;
        }
    }

    /// <summary>
    /// ViewModel for LanguageOption
    /// </summary>
    class LanguageOptionViewModel : ViewModelBase, IOptionsDialog
    {
        /// <summary>
        /// Starts true, so when Load assigns a stored false the setter sees a change and selects
        /// the stored language. A stored true changes nothing in the setter, which is why Load
        /// selects the system language itself.
        /// </summary>
        private bool useSystemLanguage = true;

        private ICollectionView languages;
        public ICollectionView Languages
        {
            get
            {
                if (languages == null)
                {
                    // Built once, on first access. Load always reaches this property, so the view
                    // exists before Apply reads the languages field directly.
                    languages = typeof(Language).CreateViewFromEnum();
                }
                return languages;
            }
        }

        public bool UseSystemLanguage
        {
            get { return useSystemLanguage; }
            set
            {
                // Acts only on a real change. Switching back to false restores the stored
                // language, not the one the system lookup picked.
                if (value != useSystemLanguage)
                {
                    useSystemLanguage = value;
                    if (value)
                    {
                        SetSystemDefaultLanguage();
                    }
                    else
                    {
                        Languages.MoveCurrentToItemOrFirst(CommonSettings.Instance.Language);
                    }

                    ReportPropertyChanged("UseSystemLanguage");
                }
            }
        }

        public LanguageOptionViewModel()
        {
            Load();
        }

        private void Load()
        {
            UseSystemLanguage = CommonSettings.Instance.UseSystemLanguage;
            if (UseSystemLanguage)
            {
                SetSystemDefaultLanguage();
            }
            else
            {
                Languages.MoveCurrentToItemOrFirst(CommonSettings.Instance.Language);
            }
        }

        #region IOptionsDialog Members
        public void Apply()
        {
            try
            {
                // The flag is always written. The language is written only for a manual choice, so
                // while the system language is followed the stored language keeps its old value.
                CommonSettings.Instance.UseSystemLanguage = UseSystemLanguage;
                if (!UseSystemLanguage)
                {
                    CommonSettings.Instance.Language = (Language) languages.CurrentItem;
                }
                // Both stores are saved even if only one of them changed.
                Settings.Default.Save();
                CommonSettings.Instance.Save(false);
            }
            catch (Exception exception)
            {
                MHStackTrace.Instance.Trace(exception);
            }
        }

        public bool CanApply()
        {
            return true;
        }

        /// <summary>
        /// Nothing is undone, so edits stay in the view model until it is rebuilt.
        /// </summary>
        public void Revert()
        {
        }
        #endregion

        #region Private helpers

        /// <summary>
        /// Starts from the stored language and replaces it with the first enum member whose
        /// attribute value, read as a culture name, gives the system LCID. For example, a member
        /// whose value is "de-DE" has LCID 1031 and is chosen when the system default is 1031. With
        /// no match, the stored language is selected.
        /// </summary>
        private void SetSystemDefaultLanguage()
        {
            // get system default language
            var defLCID = NativeMethods.GetSystemDefaultLangID();
            var curLanguage = CommonSettings.Instance.Language;

            // search among languages to make sure the default language is available, if not, keep current
            var languages = Enum.GetValues(typeof(Language));
            for (int i = 0; i < languages.Length; i++)
            {
                var result = languages.GetValue(i);
                GenericAttribute attr;
                if (result != null && result.TryGetAttribute(out attr))
                {
                    if (attr != null)
                    {
                        int tempLCID = new System.Globalization.CultureInfo((string)attr.Value).LCID;

                        if (defLCID == tempLCID)
                        {
                            curLanguage = (Language)result;
                            break;
                        }
                    }
                }
            }

            Languages.MoveCurrentToItemOrFirst(curLanguage);
        }

        #endregion
    }
}
