/*
 * Builds exporter components on demand, passing each new one the configuration that was handed to
 * the factory through SetConfiguration; a Create call made before that passes a null
 * configuration.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.AdditionalQuestionsExporter
{
    public class AdditionalQuestionsExporterComponentFactory :
        IComponentFactory<IAdditionalQuestionsExporterComponent>,
        IComponentConfigurationConsumer
    {
        private IComponentConfiguration _config;

        public IAdditionalQuestionsExporterComponent Create()
        {
            var component = new AdditionalQuestionsExporterComponent();
            component.SetConfiguration(_config);
            return component;
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            _config = configuration;
        }
    }
}
