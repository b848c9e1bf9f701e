/*
 * Serializable data carrier for a language: id, name, code, the country it belongs to and whether
 * it is the default language.
 */
namespace Spitfire.Services.Data
{
    using System;

    /// <summary>
    /// Serializing a LanguageData also serializes the CountryData in Country, which is marked
    /// [Serializable] too.
    /// </summary>
    [Serializable]
    public class LanguageData
    {
        private int _languageID;

        private string _languageName;

        private string _languageCode;

        /// <summary>
        /// Holds a reference to a CountryData object rather than a copy of its values, and stays
        /// null until assigned.
        /// </summary>
        private CountryData _country;

        private bool _defaultLanguage;

        public int LanguageID
        {
            get => this._languageID;
            set => this._languageID = value;
        }

        public string LanguageName
        {
            get => this._languageName;
            set => this._languageName = value;
        }

        public string LanguageCode
        {
            get => this._languageCode;
            set => this._languageCode = value;
        }

        public CountryData Country
        {
            get => this._country;
            set => this._country = value;
        }

        public bool DefaultLanguage
        {
            get => this._defaultLanguage;
            set => this._defaultLanguage = value;
        }
    }
}
