/*
 * Converts disability values between their imported form, the internal stored value and localized
 * display text, sending every lookup to _mappingService. GetDisplayRepresentation builds on
 * GetResourceKey, which maps an internal value to a resource key. The type parameters only work as
 * string: other types fail at the casts.
 */
using System;
using System.Collections.Generic;
using System.Text;

using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Domain.Mappings.Contracts;
using Spitfire.Services.Contracts;
using Spitfire.Components.Localization;

namespace Spitfire.Domain.Mappings
{
    public class DisabilityMappingStrategy : IMappingStrategy
    {
        #region Locator Components

        /// <summary>
        /// Every method here reads this field, so it must be set before any call.
        /// </summary>
        [Locator]
        protected IMappingService _mappingService;

        #endregion

        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            string value = externalRepresentation as string;

            string internalRepresentation = _mappingService.GetDisabilityValue(value);

            // The service's own lookup already falls back to the default, so this runs only when
            // that lookup came back empty.
            if (string.IsNullOrEmpty(internalRepresentation))
            {
                internalRepresentation = _mappingService.GetDefaultDisabilityValue();
            }

            // The double cast compiles for any T but succeeds at run time only when T is string or
            // object.
            return (T)(object)internalRepresentation;
        }
        public T GetExternalRepresentation<T>(T internalRepresentation)
        {
            string value = internalRepresentation as string;

            string externalRepresentation = _mappingService.GetDisabilityImportKey(value);

            return (T)(object)externalRepresentation;
        }

        public string GetResourceKey<T>(T internalValue)
        {
           
            Dictionary<string, string> resourceKeyMapping = _mappingService.GetAllDisabilityMappings();
            string value = (string)(object)internalValue;

            // The value is trimmed before the lookup, so " 2 " finds the key stored for "2". A
            // null value throws on Trim.
            if (resourceKeyMapping.ContainsKey(value.Trim()))
            {
                return resourceKeyMapping[value.Trim()];
            }

            return string.Empty;
        }

        public string GetDisplayRepresentation<T>(T internalValue)
        {
            ILocalizationComponent localizationComponent = ComponentLocator.Get<ILocalizationComponent>();

            string key = this.GetResourceKey<T>(internalValue);
            // An unmapped value returns an empty string without calling the localization
            // component.
            return string.IsNullOrEmpty(key) ? string.Empty : localizationComponent.Get().GetString(key);
        }

    }
}
