/*
 * Translates marital status codes between an external import form and an internal code, and turns
 * an internal code into localized display text. All of the lookups go through the mapping service.
 * Importing falls back to the service's default code when nothing matches, while exporting returns
 * whatever the service gives. The display text comes from a resource key taken from the service's
 * full mapping table.
 */
namespace Spitfire.Domain.Mappings
{
    using System.Collections.Generic;
    using Spitfire.Components.Localization;
    using Spitfire.Domain.Mappings.Contracts;
    using Spitfire.Services.Contracts;
    using TrueClarity.Extensibility.ComponentModel;

    /// <summary>
    /// The marital status mapping strategy.
    /// </summary>
    public class MaritalStatusMappingStrategy : IMappingStrategy
    {
        [Locator]
        protected IMappingService _mappingService;

        #region IMappingStrategy Members

        /// <summary>
        /// Get an internal representation of the value.
        /// </summary>
        /// <typeparam name="T">The type of value to update.</typeparam>
        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            // The as cast gives null when T is not string, and that null is passed to the service.
            string candidate = externalRepresentation as string;
            string internalCode = _mappingService.GetMaritalStatusValue(candidate);
            // A null or empty match is replaced by the service's default, so import never returns
            // an empty code unless the default itself is empty.
            if(string.IsNullOrEmpty(internalCode))
            {
                internalCode = _mappingService.GetDefaultMaritalStatusValue();
            }
            // The cast back to T succeeds only when T is string or object.
            return (T)(object)internalCode;
        }

        /// <summary>
        /// Get an external representation of the value.
        /// </summary>
        /// <typeparam name="T">The type of value to update.</typeparam>
        /// <param name="internalRepresentation">The internal representation.</param>
        public T GetExternalRepresentation<T>(T internalRepresentation)
        {
            string candidate = internalRepresentation as string;
            // Unlike import, there is no fallback here, so an unmatched code comes back as
            // whatever the service returns.
            string externalCode = _mappingService.GetMaritalStatusImportKey(candidate);
            return (T)(object)externalCode;
        }

        public string GetResourceKey<T>(T internalValue)
        {
            Dictionary<string, string> mapping = _mappingService.GetAllMaritalStatusMappings();
            // The direct cast throws when T is not string, and a null value makes the Trim calls
            // below throw.
            string key = (string)(object)internalValue;
            // Trimming lets a stored value with padding, such as "S  ", find the entry keyed "S".
            if (mapping.ContainsKey(key.Trim()))
            {
                return mapping[key.Trim()];
            }
            else
            {
                return string.Empty;
            }
        }

        public string GetDisplayRepresentation<T>(T internalValue)
        {
            // The localizer is fetched from the ComponentLocator on each call rather than held in
            // an injected field.
            ILocalizationComponent localizer = ComponentLocator.Get<ILocalizationComponent>();
            string key = GetResourceKey<T>(internalValue);
            // An unmatched value gives an empty string without calling the localizer at all.
            return string.IsNullOrEmpty(key) ? string.Empty : localizer.Get().GetString(key);
        }

        #endregion
    }
}
