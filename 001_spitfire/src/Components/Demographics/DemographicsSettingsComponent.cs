/*
 * Builds the demographics settings from configuration when the component framework supplies it,
 * and keeps an array of name and enabled pairs for later reads. Get returns whatever
 * SetConfiguration last built, so it returns null until SetConfiguration has run.
 */
using System.Linq;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Spitfire.Configuration.Demographics;
using Spitfire.Domain;

namespace Spitfire.Components.Demographics
{
    public class DemographicsSettingsComponent : IDemographicsSettingsComponent, IComponentConfigurationConsumer
    {
        private DemographicsSettings _demographicsSettings;

        public DemographicsSettings Get()
        {
            return _demographicsSettings;
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            DemographicConfigurationSection section = configuration.GetSection<DemographicConfigurationSection>("spitfire/demographicsConfiguration", true);

            // Each call replaces the whole settings object. Elements keep their configured order,
            // and an empty Settings collection gives an empty array rather than null.
            _demographicsSettings = new DemographicsSettings()
            {
                Demographics = section.Settings
                                      .Cast<DemographicConfigurationElement>()
                                      .Select(s => new DemographicSetting()
                                       {
                                           Name = s.Name,
                                           Enabled = s.Enabled
                                       }).ToArray()
            };
        }
    }
}
