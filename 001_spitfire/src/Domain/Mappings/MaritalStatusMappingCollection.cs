/*
 * Indexes marital status mappings by Key, so a duplicate Key throws ArgumentException on add, and
 * ImportKey or Value cannot be used for lookup.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Domain.Mappings
{
    public class MaritalStatusMappingCollection : KeyedCollection<string, MaritalStatusMapping>
    {
        protected override string GetKeyForItem(MaritalStatusMapping item)
        {
            return item.Key;
        }
    }

    public class MaritalStatusMapping
    {
        public string Key { get; set; }
        public string ImportKey { get; set; }
        public string ResourceKey { get; set; }
        public string Value { get; set; }
    }
}
