/*
 * Indexes ethnicity mappings by each mapping's Key, so adding a second mapping with the same Key
 * throws ArgumentException and lookups go by that Key.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Domain.Mappings
{
    public class EthnicityMappingCollection : KeyedCollection<string, EthnicityMapping>
    {
        protected override string GetKeyForItem(EthnicityMapping item)
        {
            return item.Key;
        }
    }

    public class EthnicityMapping
    {
        public string Key { get; set; }
        public string ImportKey { get; set; }
        public string ResourceKey { get; set; }
        public string Value { get; set; }
    }
}
