/*
 * Supplies the default country; ILanguageService turns a country into its default language.
 */
namespace Spitfire.Services.Contracts
{
    public interface ICountryService
    {
        Data.CountryData GetDefaultCountry();
    }
}
