/*
 * Indexes religion mappings by each mapping's Key, so adding a second mapping with the same Key
 * throws ArgumentException.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Domain.Mappings
{
    public class ReligionMappingCollection : KeyedCollection<string, ReligionMapping>
    {
        protected override string GetKeyForItem(ReligionMapping item)
        {
            return item.Key;
        }
    }

    public class ReligionMapping
    {
        public string Key { get; set; }
        public string ResourceKey { get; set; }
        public string Value { get; set; }
        public string ImportKey { get; set; }
    }
}
