using System;
using System.Linq;
using System.Web;
using Spitfire.Components.Resources;
using Spitfire.Domain;
using TrueClarity.Data.Common;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.Data;
using TrueClarity.Extensibility.Data.Contracts;

namespace Spitfire.Activators
{
    /// <summary>
    /// Provides storage for an object that describes the current language.
    /// </summary>
    public class CurrentLanguageActivator : IStorageActivator
    {
        [Locator]
        protected IResourceLocalesComponent _locales;

        /// <summary>
        /// The country's language list decides which language ids Get can resolve.
        /// </summary>
        [Storage(EventDependency = "CountryChanged")]
        protected CurrentCountry _currentCountry;

        private CurrentLanguage _language;

        /// <summary>
        /// Gets an object from storage.
        /// </summary>
        /// <typeparam name="TType">The type of object to retrieve from storage.</typeparam>
        /// <returns>An object of the specified storage type.</returns>
        public TType Get<TType>()
        {
            // Any type argument other than CurrentLanguage throws.
            if (typeof(TType) == typeof(CurrentLanguage))
            {
                Language language;

                // With no current request or no session state, the locale default language id is
                // used; otherwise the default is the fallback for the session value.
                int languageId = (HttpContext.Current != null && HttpContext.Current.Session != null)
                    ? DataGuard.GetSafeValue(HttpContext.Current.Session["LanguageId"], _locales.Get().DefaultLanguageId)
                    : _locales.Get().DefaultLanguageId;

                // load the valid available language from the state
                if (_currentCountry.Country.Languages.Length > 0)
                {
                    // When the country lists languages but none has this id, FirstOrDefault yields
                    // null, so CurrentLanguage.Language can be null.
                    language = _currentCountry.Country.Languages
                        .Where(l => l.LanguageId == languageId)
                        .FirstOrDefault();
                }
                else
                {
                    // A country without languages gets a synthesized language carrying the
                    // requested id and the country's own name.
                    language = new Language
                    {
                        LanguageId = languageId,
                        Name = _currentCountry.Country.Name
                    };
                }

                // assign the language to the local object
                _language = new CurrentLanguage
                {
                    Language = language
                };

                // return the instance of the configured language object
                return (TType)((object)_language);
            }
            else
                throw new Exception(String.Format("Can't create type '{0}'.", typeof(TType)));
        }

        /// <summary>
        /// Listens for an event to switch the current language of the domain.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">Contains the new language to use.</param>
        [Event("LanguageChanged")]
        protected void OnLanguageChanged(object sender, EventArgs<SelectLanguageEventArgs> args)
        {
            // assign the language id to the session
            HttpContext.Current.Session["LanguageId"] = args.Data.LanguageId;
        }
    }
}
