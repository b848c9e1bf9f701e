namespace Spitfire.Domain.Mappings
{
    using System.Collections.Generic;

    using Spitfire.Components.Localization;
    using Spitfire.Domain.Mappings.Contracts;
    using Spitfire.Services.Contracts;

    using TrueClarity.Extensibility.ComponentModel;

    /// <summary>
    /// This mapping strategy maps next of kin relationship names to their internal values.
    /// </summary>
    public class RelationshipMappingStrategy : IMappingStrategy
    {
        /// <summary>
        /// Mapping service.
        /// </summary>
        [Locator]
        protected IMappingService _mappingService;

        /// <summary>
        /// Gets the next of kin relationship internal value (Integer) from the external value (english string).
        /// </summary>
        /// <typeparam name="T">
        /// Input type.
        /// </typeparam>
        /// <param name="externalRepresentation">
        /// External representation (in the form of a english string).
        /// </param>
        /// <returns>
        /// Internal representation (in the form of an integer).
        /// </returns>
        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            // If the external representation (the key) appears in the table, then return this; otherwise use the default value.
            string relationshipName = externalRepresentation as string;
            // A non-string argument gives a null name here.
            string result = _mappingService.GetRelationshipValue(relationshipName);

            // Null and empty results both fall back to the default relationship value.
            if (string.IsNullOrEmpty(result))
            {
                result = _mappingService.GetDefaultRelationshipValue();
            }

            // The cast back to T only succeeds when T is string, so callers must pass strings
            // despite the generic signature.
            return (T)(object)result;
        }

        /// <summary>
        /// Gets the next of kin relationship external value (english string) from the internal value (int).
        /// </summary>
        /// <typeparam name="T">
        /// Input type.
        /// </typeparam>
        /// <param name="internalRepresentation">
        /// Internal representation (in the form of an integer)
        /// </param>
        /// <returns>
        /// External representation (in the form of english string).
        /// </returns>
        public T GetExternalRepresentation<T>(T internalRepresentation)
        {
            string internalValue = internalRepresentation as string;
            // Unlike the inbound direction, no default is applied; an unmapped value comes back as
            // the service returns it.
            string result = _mappingService.GetRelationshipImportKey(internalValue);

            return (T)(object)result;
        }

        /// <summary>
        /// Retrieves the resource key for the given relationship value.
        /// </summary>
        /// <typeparam name="T">
        /// Type of relationship value
        /// </typeparam>
        /// <param name="internalValue">
        /// Relationship value.
        /// </param>
        /// <returns>
        /// Resource key, or an empty string if the value is not mapped.
        /// </returns>
        public string GetResourceKey<T>(T internalValue)
        {
            Dictionary<string, string> relationships = _mappingService.GetAllRelationshipMappings();

            string key = (string)(object)internalValue;
            // The lookup uses the trimmed value, so surrounding spaces do not prevent a match. A
            // null value throws on Trim.
            if (relationships.ContainsKey(key.Trim()))
            {
                return relationships[key.Trim()];
            }

            return string.Empty;
        }

        /// <summary>
        /// Retrieves a text representation for the relationship, based on the localization retrieved from the
        /// localization component.
        /// </summary>
        /// <typeparam name="T">
        /// Type of relationship value
        /// </typeparam>
        /// <param name="internalValue">
        /// Relationship value.
        /// </param>
        /// <returns>
        /// Localized relationship text.
        /// </returns>
        public string GetDisplayRepresentation<T>(T internalValue)
        {
            ILocalizationComponent localizationComponent = ComponentLocator.Get<ILocalizationComponent>();

            string resourceKey = this.GetResourceKey(internalValue);

            // An unmapped value yields empty text and skips the localizer.
            return string.IsNullOrEmpty(resourceKey) ? string.Empty : localizationComponent.Get().GetString(resourceKey);
        }
    }
}
