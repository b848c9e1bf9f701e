using Spitfire.Configuration.DemographicsExporter;
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.DemographicsExporter
{
    /// <summary>
    /// Represents a component that controls the demographic exporter configuration.
    /// </summary>
    public class DemographicExporterComponent
        : IDemographicExporterComponent, IComponentConfigurationConsumer
    {
        private DemographicExportSettings _settings;
        
        /// <summary>
        /// Gets the <see cref="DemographicExportSettings"/> object.
        /// </summary>
        /// <returns>The <see cref="DemographicExportSettings"/> object.</returns>
        public DemographicExportSettings Get()
        {
            // Returns null until SetConfiguration has run; afterwards the same settings object is
            // returned each time.
            return _settings;
        }

        /// <summary>
        /// Sets the configured instance of the configuration available.
        /// </summary>
        /// <param name="configuration">Represents the configured instance of the configuration available.</param>
        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // The section is read once here, so configuration changes take effect only when
            // SetConfiguration is called again.
            var config = configuration.GetSection<DemographicsExporterConfigurationSection>("spitfire/demographicExport", true);
            // The section's DestinationFolder is copied into DestinationPath; the two names
            // differ.
            _settings = new DemographicExportSettings
            {
                DestinationPath = config.DestinationFolder,
                FileNameFormat = config.FileNameFormat,
                Interval = config.Interval,
                LogFilePath = config.LogFilePath,
                Enabled = config.Enabled
            };
        }
    }
}
