/*
 * Exposes the kiosk's settings from the application configuration file as typed properties. Each
 * property reads or writes the base ConfigurationSection indexer under an attribute name held in a
 * constant. When an attribute is absent from the file, the DefaultValue on its
 * ConfigurationProperty applies. The two image elements are read-only nested elements; the other
 * properties can also be set in memory.
 */
namespace Spitfire.Configuration
{
    using System.Configuration;

    using Spitfire.Components.Kiosk;

    /// <summary>
    /// Provides access to the kiosk configuration.
    /// </summary>
    public class KioskConfigurationSection : ConfigurationSection
    {
        #region Constant Fields

        /// <summary>
        /// Each constant holds the attribute name of one setting, and its property passes that same
        /// text to the base indexer.
        /// </summary>
        private const string _impersonateKioskName = "impersonateKiosk";
        private const string _impersonateArea = "impersonateArea";
        private const string _area = "area";
        private const string _timeframeBeforeAppointmentName = "timeframeBeforeAppointment";
        private const string _timeframeAfterAppointmentName = "timeframeAfterAppointment";
        /// <summary>
        /// Attribute names don't always match property names: "enableHiVis" backs
        /// HiVisabilityEnabled, and "forceHiVis" backs ForceHiVisability.
        /// </summary>
        private const string _hiVisEnabledName = "enableHiVis";
        private const string _forceHiVisName = "forceHiVis";
        /// <summary>
        /// Backs LanguageSelectionEnabled, so the file attribute is "languageSelectionEnabled" even
        /// though the constant is named for allowing language selection.
        /// </summary>
        private const string _allowLanguageSelectionName = "languageSelectionEnabled";
        private const string _findKioskAreaInAppointment = "findKioskAreaInAppointment";
        private const string _receptionImageElement = "receptionImageElement";
        private const string _demographicsImageElement = "demographicsImageElement";
        private const string _kioskId = "kioskId";
        private const string _showDisclaimerIfNoArea = "showDisclaimerIfNoArea";
        private const string _enableResidency = "enableResidency";
        private const string _enableCustomQuestions = "enableCustomQuestions";
        private const string _enableDemographics = "enableDemographics";
        private const string _demographicQuestionsPerPage = "demographicQuestionsPerPage";
        private const string _questionGroups = "questionGroups";
        private const string _enableHospitalNumberEntry = "enableHospitalNumberEntry";
        private const string _usePostCodeOrYear = "usePostCodeOrYear";
        private const string _enableCheckDemogsQ = "enableCheckDemogsQ";
        private const string _enableCheckTodaysMobile = "enableCheckTodaysMobile";
        private const string _enableAppointmentsList = "enableAppointmentsList";
        private const string _enableInterrupt = "enableInterrupt";
        private const string _enableQAS = "enableQAS";
        private const string _enableSignaturePage = "enableSignaturePage";
        private const string _pdfFilePath = "pdfFilePath";
        private const string _reverseBirthDay = "reverseBirthDay";
        /// <summary>
        /// Backs NumericHospitalNumberEntry, a separate flag from enableHospitalNumberEntry.
        /// </summary>
        private const string _numericHospitalNumberEntry = "numericHospitalNumberEntry";

        #endregion
        /// <summary>
        /// The attribute name here is a literal; it must equal the constant's text, or the indexer
        /// lookup in the getter and setter won't find this property.
        /// </summary>
        [ConfigurationProperty("enableHospitalNumberEntry", DefaultValue = false)]
        public bool EnableHospitalNumberEntry
        {
            get
            {
                // The framework converts the attribute text to bool when the section loads, and a
                // value it can't convert makes loading fail, so the cast here only unboxes.
                return (bool)base[_enableHospitalNumberEntry];
            }
            set
            {
                // Setting changes the section's in-memory value only; nothing in this class writes
                // it back to the file.
                base[_enableHospitalNumberEntry] = value;
            }
        }

        /// <summary>
        /// Defaults to the text "postcode"; no validator limits the attribute to a fixed set of
        /// choices, so any string is returned as written.
        /// </summary>
        [ConfigurationProperty("usePostCodeOrYear", DefaultValue = "postcode")]
        public string UsePostCodeOrYear
        {
            get
            {
                return (string)base[_usePostCodeOrYear];
            }
            set
            {
                base[_usePostCodeOrYear] = value;
            }
        }

        /// <summary>
        /// Off unless the file turns it on.
        /// </summary>
        [ConfigurationProperty("enableCheckDemogsQ", DefaultValue = false)]
        public bool EnableCheckDemogsQ
        {
            get
            {
                return (bool)base[_enableCheckDemogsQ];
            }
            set
            {
                base[_enableCheckDemogsQ] = value;
            }
        }

        [ConfigurationProperty("enableCheckTodaysMobile", DefaultValue = false)]
        public bool EnableCheckTodaysMobile
        {
            get
            {
                return (bool)base[_enableCheckTodaysMobile];
            }
            set
            {
                base[_enableCheckTodaysMobile] = value;
            }
        }

        /// <summary>
        /// Off by default, like most feature flags here; residency, custom questions, demographics
        /// and language selection are the ones that default to on.
        /// </summary>
        [ConfigurationProperty("enableAppointmentsList", DefaultValue = false)]
        public bool EnableAppointmentsList
        {
            get
            {
                return (bool)base[_enableAppointmentsList];
            }
            set
            {
                base[_enableAppointmentsList] = value;
            }
        }

        /// <summary>
        /// Defaults to 0, and no validator bounds it, so negative values pass through unchanged.
        /// </summary>
        [ConfigurationProperty("questionGroups", DefaultValue = 0)]
        public int QuestionGroups
        {
            get
            {
                return (int)base[_questionGroups];
            }
            set
            {
                base[_questionGroups] = value;
            }
        }

        /// <summary>
        /// Defaults to 4 when the attribute is absent; nothing checks that it is positive, so a
        /// configured 0 reaches callers as 0.
        /// </summary>
        [ConfigurationProperty("demographicQuestionsPerPage", DefaultValue = 4)]
        public int DemographicQuestionsPerPage
        {
            get
            {
                return (int)base[_demographicQuestionsPerPage];
            }
            set
            {
                base[_demographicQuestionsPerPage] = value;
            }
        }

        /// <summary>
        /// Off by default, so this behaviour stays off until the file enables it.
        /// </summary>
        [ConfigurationProperty("showDisclaimerIfNoArea", DefaultValue = false)]
        public bool ShowDisclaimerIfNoArea
        {
            get
            {
                return (bool)base[_showDisclaimerIfNoArea];
            }
            set
            {
                base[_showDisclaimerIfNoArea] = value;
            }
        }

        /// <summary>
        /// Defaults to true, so a file that omits this attribute leaves residency enabled.
        /// </summary>
        [ConfigurationProperty("enableResidency", DefaultValue = true)]
        public bool EnableResidency
        {
            get
            {
                return (bool)base[_enableResidency];
            }
            set
            {
                base[_enableResidency] = value;
            }
        }

        /// <summary>
        /// Defaults to true, so omitting the attribute leaves custom questions enabled.
        /// </summary>
        [ConfigurationProperty("enableCustomQuestions", DefaultValue = true)]
        public bool EnableCustomQuestions
        {
            get
            {
                return (bool)base[_enableCustomQuestions];
            }
            set
            {
                base[_enableCustomQuestions] = value;
            }
        }

        /// <summary>
        /// Defaults to true, so omitting the attribute leaves demographics enabled.
        /// </summary>
        [ConfigurationProperty("enableDemographics", DefaultValue = true)]
        public bool EnableDemographics
        {
            get
            {
                return (bool)base[_enableDemographics];
            }
            set
            {
                base[_enableDemographics] = value;
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when the attribute is absent.
        /// </summary>
        [ConfigurationProperty("kioskId", DefaultValue = "")]
        public string KioskId
        {
            get
            {
                return (string)base[_kioskId];
            }
            set
            {
                base[_kioskId] = value;
            }
        }

        /// <summary>
        /// Has no DefaultValue; when the element is missing from the file, the framework still
        /// supplies an element with its own defaults rather than null.
        /// </summary>
        [ConfigurationProperty("receptionImageElement")]
        public KioskConfigurationImageElement ReceptionImageElement
        {
            get
            {
                // No setter is declared, so this element can't be replaced through this property.
                return (KioskConfigurationImageElement)base[_receptionImageElement];
            }
        }

        /// <summary>
        /// Built the same way as ReceptionImageElement: a nested element that is read-only through
        /// this property.
        /// </summary>
        [ConfigurationProperty("demographicsImageElement")]
        public KioskConfigurationImageElement DemographicsImageElement
        {
            get
            {
                return (KioskConfigurationImageElement)base[_demographicsImageElement];
            }
        }

        /// <summary>
        /// Gets whether the kiosk should impersonate.
        /// </summary>
        [ConfigurationProperty(_impersonateKioskName, DefaultValue = false)]
        public bool ImpersonateKiosk
        {
            get
            {
                return (bool)base[_impersonateKioskName];
            }
            set
            {
                base[_impersonateKioskName] = value;
            }
        }

        /// <summary>
        /// Gets whether the kiosk should look for its area in the appointment information.
        /// </summary>
        [ConfigurationProperty(_findKioskAreaInAppointment, DefaultValue = false)]
        public bool FindKioskAreaInAppointment
        {
            get
            {
                return (bool)base[_findKioskAreaInAppointment];
            }
            set
            {
                base[_findKioskAreaInAppointment] = value;
            }
        }

        /// <summary>
        /// Gets the timeframe before an appointment that we can show.
        /// </summary>
        [ConfigurationProperty(_timeframeBeforeAppointmentName, DefaultValue = 60)]
        public int TimeframeBeforeAppointment
        {
            get
            {
                return (int)base[_timeframeBeforeAppointmentName];
            }
            set
            {
                base[_timeframeBeforeAppointmentName] = value;
            }
        }

        /// <summary>
        /// Gets the timeframe after an appointment that we can show.
        /// </summary>
        [ConfigurationProperty(_timeframeAfterAppointmentName, DefaultValue = 60)]
        public int TimeframeAfterAppointment
        {
            get
            {
                return (int)base[_timeframeAfterAppointmentName];
            }
            set
            {
                base[_timeframeAfterAppointmentName] = value;
            }
        }

        /// <summary>
        /// Gets whether the kiosk should impersonate an area.
        /// </summary>
        [ConfigurationProperty(_impersonateArea, DefaultValue = false)]
        public bool ImpersonateArea
        {
            get
            {
                return (bool)base[_impersonateArea];
            }
            set
            {
                base[_impersonateArea] = value;
            }
        }

        /// <summary>
        /// Gets the impersonation area of the kiosk.
        /// </summary>
        [ConfigurationProperty(_area, DefaultValue = "")]
        public string Area
        {
            get
            {
                return (string)base[_area];
            }
            set
            {
                base[_area] = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether hi visaibility is enabled.
        /// </summary>
        [ConfigurationProperty(_hiVisEnabledName, DefaultValue = false)]
        public bool HiVisabilityEnabled
        {
            get
            {
                return (bool)base[_hiVisEnabledName];
            }
            set
            {
                base[_hiVisEnabledName] = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether hi visaibility is forced.
        /// </summary>
        [ConfigurationProperty(_forceHiVisName, DefaultValue = false)]
        public bool ForceHiVisability
        {
            get
            {
                return (bool)base[_forceHiVisName];
            }
            set
            {
                base[_forceHiVisName] = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether language selection is allowed.
        /// </summary>
        [ConfigurationProperty(_allowLanguageSelectionName, DefaultValue = true)]
        public bool LanguageSelectionEnabled
        {
            get
            {
                return (bool)base[_allowLanguageSelectionName];
            }
            set
            {
                base[_allowLanguageSelectionName] = value;
            }
        }
        #region Test
        /// <summary>
        /// Off by default; this property sits in a region named Test but is read the same way as
        /// the other flags.
        /// </summary>
        [ConfigurationProperty("enableInterrupt", DefaultValue = false)]
        public bool EnableInterrupt
        {
            get
            {
                return (bool)base[_enableInterrupt];
            }
            set
            {
                base[_enableInterrupt] = value;
            }
        }
        #endregion

        /// <summary>
        /// Off unless the file sets "enableQAS".
        /// </summary>
        [ConfigurationProperty("enableQAS", DefaultValue = false)]
        public bool EnableQAS
        {
            get
            {
                return (bool)base[_enableQAS];
            }
            set
            {
                base[_enableQAS] = value;
            }
        }

        /// <summary>
        /// Off unless the file sets "enableSignaturePage".
        /// </summary>
        [ConfigurationProperty("enableSignaturePage", DefaultValue = false)]
        public bool EnableSignaturePage
        {
            get 
            {
                return (bool)base[_enableSignaturePage];
            }
            set 
            {
                base[_enableSignaturePage] = value;
            }
        }

        /// <summary>
        /// Defaults to an empty string; the path is returned as written, with no check that the
        /// file exists.
        /// </summary>
        [ConfigurationProperty("pdfFilePath", DefaultValue = "")]
        public string PDFFilePath
        {

            get
            {
                return (string)base[_pdfFilePath];
            }
            set
            {
                base[_pdfFilePath] = value;
            }
        
        }

        /// <summary>
        /// Off by default; it is a plain flag, and this class doesn't change any date value itself.
        /// </summary>
        [ConfigurationProperty("reverseBirthDay", DefaultValue = false)]
        public bool ReverseBirthDay
        {
            get
            {
                return (bool)base[_reverseBirthDay];
            }
            set
            {
                base[_reverseBirthDay] = value;
            }
        }

        /// <summary>
        /// Off by default and read independently of EnableHospitalNumberEntry.
        /// </summary>
        [ConfigurationProperty("numericHospitalNumberEntry", DefaultValue = false)]
        public bool NumericHospitalNumberEntry
        {

            get {
 
                return (bool)base[_numericHospitalNumberEntry];
            }
            set
            {
                base[_numericHospitalNumberEntry] = value;
            }
        }
    }
}
