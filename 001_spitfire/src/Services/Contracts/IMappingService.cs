/*
 * Translates coded demographic values between import keys and internal values for gender, marital
 * status, religion, ethnicity, disability, title and relationship. Each field follows the same
 * pattern: a lookup from import key to value, a default for when that lookup finds nothing, and
 * the reverse lookup back to the import key. Every field except gender also returns its full
 * mapping dictionary. ReligionMappingStrategy uses this pattern: it falls back to the default when
 * the value comes back empty, and it uses the dictionary to turn a trimmed internal value into a
 * resource key.
 */
using System.Collections.Generic;
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IMappingService
    {
        string GetGenderValue(string importKey);
        string GetDefaultGenderValue();
        string GetGenderImportKey(string value);
        string GetMaritalStatusValue(string importKey);
        string GetDefaultMaritalStatusValue();
        string GetMaritalStatusImportKey(string value);
        Dictionary<string, string> GetAllMaritalStatusMappings();
        string GetReligionValue(string importKey);
        string GetDefaultReligionValue();
        string GetReligionImportKey(string value);
        /// <summary>
        /// ReligionMappingStrategy indexes this dictionary by trimmed internal value and uses the
        /// entry it finds as a resource key.
        /// </summary>
        Dictionary<string, string> GetAllReligionMappings();
        string GetEthnicityValue(string importKey);
        string GetDefaultEthnicityValue();
        string GetEthnicityImportKey(string value);
        Dictionary<string, string> GetAllEthnicityMappings();
        string GetDisabilityValue(string importKey);
        string GetDefaultDisabilityValue();
        string GetDisabilityImportKey(string value);
        Dictionary<string, string> GetAllDisabilityMappings();
        string GetTitleValue(string importKey);
        string GetDefaultTitleValue();
        string GetTitleImportKey(string value);
        Dictionary<string, string> GetAllTitleMappings();
        string GetRelationshipValue(string importKey);
        string GetDefaultRelationshipValue();
        string GetRelationshipImportKey(string value);
        Dictionary<string, string> GetAllRelationshipMappings();
        /// <summary>
        /// Pick-list mappings are selected by column name instead of through a method for each
        /// field.
        /// </summary>
        Dictionary<string, string> GetAllPickListMappings(string columnName);
    }
}
