/*
 * Converts genders between an imported prefix and an internal value through the mapping service.
 * That service must be set in the locator-marked field before any conversion runs.
 */
using System;
using Spitfire.Domain.Mappings.Contracts;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Utilities;
using System.Web;
using Spitfire.Web;

namespace Spitfire.Domain.Mappings
{
    public class GenderMappingStrategy : IMappingStrategy
    {
        [Locator]
        protected IMappingService _mappingService;

        #region IMappingStrategy Members

        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            // A non-string input becomes null before the lookup. When the lookup yields null or
            // empty, the service's default gender is used, so unmatched prefixes still map to that
            // default.
            var prefix = externalRepresentation as string;

            var gender = _mappingService.GetGenderValue(prefix);

            if (string.IsNullOrEmpty(gender))
            {
                gender = _mappingService.GetDefaultGenderValue();   
            }

            return (T) (object) gender;
        }

        public T GetExternalRepresentation<T>(T internalRepresentation)
        {
            string gender = internalRepresentation as string;

            // T must accept a string, or the cast back throws.
            string prefix = _mappingService.GetGenderImportKey(gender);

            return (T) (object) prefix;
        }

        public string GetResourceKey<T>(T internalValue)
        {
            throw new NotImplementedException();
        }

        public string GetDisplayRepresentation<T>(T internalValue)
        {
            return (string)(object)internalValue;
        }

        #endregion
    }
}
