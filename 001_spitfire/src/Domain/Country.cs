/*
 * Holds a country's display data: its name, its ids, flag images for normal and clicked states,
 * its languages and its stylesheet.
 */
namespace Spitfire.Domain
{
    public class Country
    {
        public string Name { get; set; }
        public int CountryId { get; set; }
        public int LanguageId { get; set; }
        public string FlagPath { get; set; }
        public string FlagClickedPath { get; set; }
        public Language[] Languages { get; set; }
        public string StyleSheet { get; set; }
    }
}
