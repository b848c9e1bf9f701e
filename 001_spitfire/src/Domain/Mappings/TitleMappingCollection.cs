/*
 * Indexes title mappings by InputValue rather than Key, so lookups start from the incoming title
 * text and duplicate inputs are rejected.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Domain.Mappings
{
    public class TitleMappingCollection : KeyedCollection<string,TitleMapping>
    {
        protected override string GetKeyForItem(TitleMapping item)
        {
            return item.InputValue;
        }
    }

    public class TitleMapping
    {
        public string InputValue { get; set; }
        public string Key { get; set; }
        public string OutputValue { get; set; }
    }
}
