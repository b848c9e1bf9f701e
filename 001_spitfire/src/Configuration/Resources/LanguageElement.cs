namespace Spitfire.Configuration.Resources
{
    using System.Configuration;

    /// <summary>
    /// One language entry in the locales configuration. Name is the key, so the configuration
    /// system rejects two entries with the same name in one collection. languageId, flagPath and
    /// flagClickedPath are required and loading fails without them. styleSheet is optional, so
    /// StyleSheet can come back unset.
    /// </summary>
    public class LanguageElement : ConfigurationElement
    {
        /// <summary>
        /// Name attribute name.
        /// </summary>
        private const string _nameName = "name";

        /// <summary>
        /// Language Id Attribute name.
        /// </summary>
        private const string _languageIdName = "languageId";

        /// <summary>
        /// FlagPath Attribute name.
        /// </summary>
        private const string _flagPathName = "flagPath";

        /// <summary>
        /// FlagClickedPath Attribute name.
        /// </summary>
        private const string _flagClickedPathName = "flagClickedPath";

        /// <summary>
        /// Stylesheet Attribute name
        /// </summary>
        private const string _stylesheetName = "styleSheet";

        /// <summary>
        /// Gets the name of the language.
        /// </summary>
        [ConfigurationProperty(_nameName, IsKey = true, IsRequired = true)]
        public string Name => (string)base[_nameName];

        /// <summary>
        /// Gets the language id.
        /// </summary>
        [ConfigurationProperty(_languageIdName, IsRequired = true)]
        public int LanguageId => (int)base[_languageIdName];

        /// <summary>
        /// Gets the flag url.
        /// </summary>
        [ConfigurationProperty(_flagPathName, IsRequired = true)]
        public string FlagPath => (string)base[_flagPathName];

        /// <summary>
        /// Gets the flag clicked url.
        /// </summary>
        [ConfigurationProperty(_flagClickedPathName, IsRequired = true)]
        public string FlagClickedPath => (string)base[_flagClickedPathName];

        /// <summary>
        /// Gets the stylesheet.
        /// </summary>
        [ConfigurationProperty(_stylesheetName, IsRequired = false)]
        public string StyleSheet => (string)base[_stylesheetName];
    }
}
