/*
 * Supplies a fixed default country by building a new CountryData on every call, with id 1, code
 * "gb" and RequiresLogin left false.
 */
namespace Spitfire.Services.Implementations
{
    using Spitfire.Services.Contracts;
    using Spitfire.Services.Data;

    public class CountryService : ICountryService
    {
        public CountryData GetDefaultCountry()
        {
            return new CountryData()
                       {
                           CountryID = 1,
                           CountryCode = "gb",
                           CountryName = "United Kingdom"
                       };
        }
    }
}
