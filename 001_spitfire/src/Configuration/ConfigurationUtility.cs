/*
 * Resolves a provider type from the Type name stored in a ProviderSection. Type.GetType returns
 * null when that name cannot be resolved.
 */
namespace Spitfire.Configuration
{
    using System;
    using System.Configuration;

    public static class ConfigurationUtility
    {
        public static Type GetProviderType(string configElement)
        {
            var providerSection = (ProviderSection)ConfigurationManager.GetSection(configElement);
            var typeName = providerSection.Type;
            var providerType = Type.GetType(typeName);
            return providerType;
        }
    }
}
