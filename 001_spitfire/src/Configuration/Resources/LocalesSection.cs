namespace Spitfire.Configuration.Resources
{
    using System.Configuration;

    /// <summary>
    /// Root of the locales configuration. Countries, defaultLanguageId and defaultCountryId are all
    /// required, so a config file missing any of them fails when the section loads.
    /// </summary>
    public class LocalesSection : ConfigurationSection
    {
        private const string _countriesName = "countries";
        
        private const string _defaultLanguageIdName = "defaultLanguageId";

        private const string _defaultCountryIdName = "defaultCountryId";

        /// <summary>
        /// The collection must be present, but it is not required to contain entries.
        /// </summary>
        [ConfigurationProperty(_countriesName, IsRequired = true)]
        public CountryElementCollection Countries => (CountryElementCollection)base[_countriesName];

        /// <summary>
        /// Gets the default language id for the system.
        /// </summary>
        [ConfigurationProperty(_defaultLanguageIdName, IsRequired = true)]
        public int DefaultLanguageId => (int)base[_defaultLanguageIdName];

        /// <summary>
        /// Gets the default country id for the system.
        /// </summary>
        [ConfigurationProperty(_defaultCountryIdName, IsRequired = true)]
        public int DefaultCountryId => (int)base[_defaultCountryIdName];
    }
}
