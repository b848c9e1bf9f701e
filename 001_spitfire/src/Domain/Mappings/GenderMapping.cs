/*
 * Indexes gender mappings by each mapping's Key, so a duplicate Key is rejected with
 * ArgumentException when it is added.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Domain.Mappings
{
    public class GenderMappingCollection : KeyedCollection<string, GenderMapping>
    {
        protected override string GetKeyForItem(GenderMapping item)
        {
            return item.Key;
        }
    }

    public class GenderMapping
    {
        public string Key { get; set; }
        public string ImportKey { get; set; }
        public string ResourceKey { get; set; }
    }
}
