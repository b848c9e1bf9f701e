/*
 * Describes a selectable language by its name, numeric id, two flag image paths and a stylesheet.
 */
namespace Spitfire.Domain
{
    public class Language
    {
        public string Name { get; set; }

        public int LanguageId { get; set; }

        public string FlagPath { get; set; }

        public string FlagClickedPath { get; set; }

        public string StyleSheet { get; set; }
    }
}
