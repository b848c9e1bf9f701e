/*
 * Maps religion values between import keys, stored internal values and localized display text, all
 * through the injected IMappingService. An import key becomes an internal value, falling back to a
 * default when no mapping exists, and an internal value goes back to its import key. For display,
 * the internal value is looked up in the full mapping dictionary to get a resource key, and the
 * localization provider returns that key's string. Every method casts its result through object,
 * so only a string (or object) T works; any other type argument makes the cast throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Spitfire.Domain.Mappings.Contracts;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Services.Contracts;
using Spitfire.Domain;
using Spitfire.Components.Localization;

namespace Spitfire.Domain.Mappings
{
    public class ReligionMappingStrategy : IMappingStrategy
    {
        /// <summary>
        /// Field-level locator attribute; provides an Inversion of Control hook.
        /// </summary>
        [TrueClarity.Extensibility.ComponentModel.Locator]
        protected IMappingService _mappingService;
        
        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            // A non-string argument becomes null here and is passed on to the service as the key.
            string externalString = externalRepresentation as string;
            string internalString = _mappingService.GetReligionValue(externalString);
            // A null or empty result means the key had no mapping, so the configured default
            // religion value is returned instead.
            if (string.IsNullOrEmpty(internalString))
            {
                internalString = _mappingService.GetDefaultReligionValue();
            }
            // The double cast through object lets a string be returned as T; it succeeds only when
            // T is string or object.
            return (T) (object) internalString;
        }

        public T GetExternalRepresentation<T>(T internalRepresentation)
        {

            string internalString = internalRepresentation as string;
            // There is no default on this path: whatever the service returns, including null or
            // empty, is passed straight back.
            string externalString = _mappingService.GetReligionImportKey(internalString);

            return (T) (object) externalString;
        }

        public string GetResourceKey<T>(T internalValue)
        {
            // The whole religion mapping dictionary is fetched again on every call.
            Dictionary<string, string> values = _mappingService.GetAllReligionMappings();
            // This is a direct cast, not as: a non-string T throws InvalidCastException, and a
            // null value gets through the cast but then throws NullReferenceException at Trim
            // below.
            string internalString = (string)(object)internalValue;
            // Trimming lets an input such as " X " match the key "X"; a missing key returns an
            // empty string instead of throwing.
            if (values.ContainsKey(internalString.Trim()))
            {
                return values[internalString.Trim()];
            }
            else
                return string.Empty;
        }

        public string GetDisplayRepresentation<T>(T internalValue)
        {
            // Localization is fetched from the static ComponentLocator on each call, while the
            // mapping service comes in through the injected field.
            ILocalizationComponent localization = ComponentLocator.Get<ILocalizationComponent>();
            string key = GetResourceKey(internalValue);
            // An empty key returns empty text at once, so the provider is never asked to look up a
            // blank key.
            return string.IsNullOrEmpty(key) ? string.Empty : localization.Get().GetString(key);
        }
    }
}
