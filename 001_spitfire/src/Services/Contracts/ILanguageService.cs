/*
 * Picks the default language for a given country from ICountryService.
 */
namespace Spitfire.Services.Contracts
{
    public interface ILanguageService
    {
        Data.LanguageData GetDefaultLanguageForCountry(Data.CountryData country);
    }
}
