/*
 * Indexes patient status mappings by Input, not Output, so lookups go from an input value to its
 * output and duplicate inputs are rejected.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Domain.Mappings
{
    public class PatientStatusMappingCollection : KeyedCollection<string, PatientStatusMapping>
    {
        protected override string GetKeyForItem(PatientStatusMapping item)
        {
            return item.Input;
        }
    }

    public class PatientStatusMapping
    {
        public string Input { get; set; }
        public string Output { get; set; }
    }
}
