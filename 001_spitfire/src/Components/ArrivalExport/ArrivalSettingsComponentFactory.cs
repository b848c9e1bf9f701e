/*
 * Builds arrival-export settings components from the host configuration. The factory keeps the
 * configuration it is handed and passes it to each new component. That component then reads the
 * "spitfire/arrivalExport" section and keeps the resulting settings object.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Spitfire.Components.ArrivalExport;
using Spitfire.Configuration.ArrivalExporter;
using Spitfire.Domain;

namespace Spitfire.Components.ArrivalExport
{
    public class ArrivalExportSettingsComponentFactory : IComponentFactory<IArrivalExportSettingsComponent>, IComponentConfigurationConsumer
    {
        private IComponentConfiguration _configuration;

        /// <summary>
        /// SetConfiguration must be called first; otherwise the component receives a null
        /// configuration and its GetSection call throws.
        /// </summary>
        public IArrivalExportSettingsComponent Create()
        {
            IArrivalExportSettingsComponent component = new ArrivalExportSettingsComponent();
            component.SetConfiguration(_configuration); 
            
            return component;
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }
    }

    internal class ArrivalExportSettingsComponent : IArrivalExportSettingsComponent, IComponentConfigurationConsumer
    {
        private ArrivalExportSettings _arrivalSettings;

        public ArrivalExportSettings Get()
        {
            return _arrivalSettings;
        }

        public void SetConfiguration(TrueClarity.Extensibility.ComponentModel.Contracts.IComponentConfiguration configuration)
        {
            // The section values are copied field by field at configuration time, so Get returns
            // this snapshot until SetConfiguration runs again.
            var arrivalConfig= configuration.GetSection<ArrivalExporterSection>("spitfire/arrivalExport", true);

            _arrivalSettings = new ArrivalExportSettings()
            {
                DestinationPath = arrivalConfig.DestinationFolder,
                FileNameFormat = arrivalConfig.FileNameFormat,
                Interval = arrivalConfig.Interval,
                LogFilePath = arrivalConfig.LogFilePath,
                Enabled = arrivalConfig.Enabled
            };
        }
    }
}
