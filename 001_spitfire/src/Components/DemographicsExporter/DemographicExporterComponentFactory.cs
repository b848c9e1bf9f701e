/*
 * Builds demographic exporter components, holding the configuration handed to SetConfiguration and
 * passing it into each new component, so SetConfiguration must run before Create for components to
 * receive it.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.DemographicsExporter
{
    public class DemographicExporterComponentFactory : IComponentFactory<IDemographicExporterComponent>, IComponentConfigurationConsumer
    {
        /// <summary>
        /// Stays null until SetConfiguration is called; Create hands on whatever is held at that
        /// moment.
        /// </summary>
        IComponentConfiguration _config;

        public IDemographicExporterComponent Create()
        {
            DemographicExporterComponent component = new DemographicExporterComponent();
            component.SetConfiguration(_config);
            return component;
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            _config = configuration;
        }
    }
}
