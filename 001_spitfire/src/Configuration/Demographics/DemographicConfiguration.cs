/*
 * Exposes the "settings" child element as a DemographicConfigurationElementCollection. The shared
 * constant keeps the attribute name and the indexer key identical.
 */
namespace Spitfire.Configuration.Demographics
{
    using System.Configuration;

    public class DemographicConfigurationSection : ConfigurationSection
    {
        private const string _settingsName = "settings";

        [ConfigurationProperty(_settingsName)]
        public DemographicConfigurationElementCollection Settings
        {
            get
            {
                return (DemographicConfigurationElementCollection)this[_settingsName];
            }
        }
    }
}
