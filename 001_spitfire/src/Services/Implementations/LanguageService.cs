/*
 * Returns the same English language record, id 1 and code en, marked as default, for any country.
 * Only the Country field reflects the argument.
 */
using Spitfire.Services.Data;
using Spitfire.Services.Contracts;

namespace Spitfire.Services.Implementations
{
    public class LanguageService : ILanguageService
    {
        public LanguageData GetDefaultLanguageForCountry(CountryData country)
        {
            return new LanguageData
            {
                Country = country,
                DefaultLanguage = true,
                LanguageCode = "en",
                LanguageID = 1,
                LanguageName = "English",
            };
        }
    }
}
