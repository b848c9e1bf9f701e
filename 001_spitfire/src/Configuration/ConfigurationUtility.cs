namespace Spitfire.Configuration
{
    using System;
    using System.Configuration;

    public static class ConfigurationUtility
    {
        public static Type GetProviderType(string configElement)
        {
            var configurationType = (ProviderSection)ConfigurationManager.GetSection(configElement);
            var type = configurationType.Type;
            var providerType = Type.GetType(type);
            return providerType;
        }
    }
}
