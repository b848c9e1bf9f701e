namespace Spitfire.Domain
{
    /// <summary>
    /// This static class provides the names of the pages events that we will use
    /// to handle "external" or Spitfire level events.  For example, the user 
    /// selects a new language, we then need to restart the page at the new ui culture.
    /// Other concrete example is when the user selects to view the kiosk in high contrast.  
    /// </summary>
    public static class EventNames
    {
        /// <summary>
        /// Each value equals its member name. The strings are the event identifiers, so changing
        /// one changes which handlers match it.
        /// </summary>
        public const string SelectCountry = "SelectCountry";
        public const string SelectLanguage = "SelectLanguage";
        public const string CountryChanged = "CountryChanged";
        public const string LanguageChanged = "LanguageChanged";
        public const string HiVisablityChanged = "HiVisablityChanged";
    }
}
