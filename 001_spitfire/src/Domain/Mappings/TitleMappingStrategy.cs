/*
 * Translates titles between external and internal values through the IMappingService held in the
 * located field, and turns an internal title into localized display text. The generic type
 * parameter is treated as a string throughout: values are cast through object both ways.
 * GetDisplayRepresentation builds on GetResourceKey, which maps a trimmed title to a resource key
 * using the service's full mapping list.
 */
using Spitfire.Components.Localization;
using Spitfire.Domain.Mappings.Contracts;
using Spitfire.Services.Contracts;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Domain.Mappings
{
    public class TitleMappingStrategy : IMappingStrategy
    {
        /// <summary>
        /// Marked [Locator] and never assigned in this class; every method except
        /// GetDisplayRepresentation dereferences it directly, and that one reaches it through
        /// GetResourceKey.
        /// </summary>
        [Locator]
        protected IMappingService _mappingService;

        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            // With a non-string T the as-cast yields null, and that null is what the service
            // receives.
            var title = externalRepresentation as string;
            var titleValue = _mappingService.GetTitleValue(title);

            // An unmapped or empty title falls back to the service's default title, so an unmapped
            // input still gets a title value.
            if (string.IsNullOrEmpty(titleValue))
            {
                titleValue = _mappingService.GetDefaultTitleValue();
            }

                // The cast back to T succeeds only when T is string or the value is null; any
                // other T throws InvalidCastException.
                return (T)(object)titleValue;
        }

        public T GetExternalRepresentation<T>(T internalRepresentation)
        {
            var internalValue = internalRepresentation as string;
            var exportTitleEquivalent = _mappingService.GetTitleImportKey(internalValue);
             return (T)(object)exportTitleEquivalent;
        }

        public string GetResourceKey<T>(T internalValue)
        {
            var mappings = _mappingService.GetAllTitleMappings();
                // A direct cast, unlike the as-casts above: a non-string T throws here, and a null
                // title throws NullReferenceException at Trim.
                string key = (string)(object)internalValue;
                // The trimmed text is used both for the check and the lookup, so " Mr " and "Mr"
                // find the same entry.
                if (mappings.ContainsKey(key.Trim()))
                {
                    return mappings[key.Trim()];
                }
                else
                {
                    return string.Empty;
                }
        }

        public string GetDisplayRepresentation<T>(T internalValue)
        {
            var localizationComponent = ComponentLocator.Get<ILocalizationComponent>();
            string key = GetResourceKey(internalValue);
            // An unmapped title gives empty text without touching the localization component's
            // strings.
            return string.IsNullOrEmpty(key) ? string.Empty : localizationComponent.Get().GetString(key);
        }
    }
}
