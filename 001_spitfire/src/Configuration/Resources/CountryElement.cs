namespace Spitfire.Configuration.Resources
{
    using System.Configuration;

    /// <summary>
    /// A country and its culture.
    /// </summary>
    public class CountryElement: ConfigurationElement
    {
        #region Constants and Fields

        // The name of the configuration attribute for the countryname.
        private const string _nameName = "name";

        // The name of the configuration attribute for the country id.
        private const string _countryIdName = "countryId";

        // The name of the configuration attribute for the languageid.
        private const string _languageIdName = "languageId";

        // The name of the configuration attribute for the languages node.
        private const string _languagesName = "languages";

        // The name of the configuration attribute for the flagpath.
        private const string _flagPathName = "flagPath";

        // The name of the configuration attribute for the flagclickedpath.
        private const string _flagClickedPathName = "flagClickedPath";

        // The name of the configuration attribute for the stylesheet.
        private const string _stylesheetName = "styleSheet";

        #endregion

        #region Public Properties

        /// <summary>
        /// Name is the key that identifies this country within its collection, and it must be
        /// present.
        /// </summary>
        [ConfigurationProperty(_nameName, IsKey=true, IsRequired=true)]
        public string Name
        {
            get
            {
                return (string)this[_nameName];
            }
        }

        [ConfigurationProperty(_languageIdName, IsRequired=false, DefaultValue=-1)]
        public int LanguageId
        {
            get
            {
                // An absent attribute yields the declared default of -1. The null-coalescing
                // operator gives the same -1 if the stored value is null.
                return (int?)this[_languageIdName] ?? -1;
            }
        }

        [ConfigurationProperty(_countryIdName, IsRequired=true)]
        public int CountryId
        {
            get
            {
                // Required and without a default, so a missing countryId is reported by the
                // configuration system instead of reading as zero.
                return (int)this[_countryIdName];
            }
        }

        [ConfigurationProperty(_languagesName)]
        public LanguageElementCollection Languages
        {
            get
            {
                // Falls back to an empty collection so callers can enumerate without a null check.
                return (LanguageElementCollection)this[_languagesName] ?? new LanguageElementCollection();
            }
        }

        [ConfigurationProperty(_flagPathName, IsRequired=true)]
        public string FlagPath
        {
            get
            {
                return (string)this[_flagPathName];
            }
        }

        [ConfigurationProperty(_flagClickedPathName, IsRequired=true)]
        public string FlagClickedPath
        {
            // Both flag paths are required, while styleSheet is optional.
            get
            {
                return (string)this[_flagClickedPathName];
            }
        }

        [ConfigurationProperty(_stylesheetName)]
        public string StyleSheet
        {
            get
            {
                return (string)this[_stylesheetName];
            }
        }
        #endregion
    }
}
