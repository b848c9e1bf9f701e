/*
 * Lists the available countries and the ids chosen by default.
 */
namespace Spitfire.Domain
{
    public class ResourceLocales
    {
        public Country[] Countries { get; set; }

        public int DefaultCountryId { get; set; }

        public int DefaultLanguageId { get; set; }
    }
}
