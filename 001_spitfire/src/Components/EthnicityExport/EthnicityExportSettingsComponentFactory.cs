/*
 * Supplies ethnicity export settings read from the "spitfire/ethnicityExport" section. The factory
 * only keeps the configuration it receives, and each Create call builds a new settings component
 * and passes that stored configuration on. The factory's SetConfiguration must therefore run
 * before Create, or the new component is configured with null.
 */
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.EthnicityExport
{
	public class EthnicityExportSettingsComponentFactory : IComponentFactory<IEthnicityExportSettingsComponent>,
		IComponentConfigurationConsumer
	{
		private IComponentConfiguration _configuration;

		public IEthnicityExportSettingsComponent Create()
		{
			var component = new EthnicityExportSettingsComponent();
			component.SetConfiguration(_configuration);
			return component;
		}

		public void SetConfiguration(IComponentConfiguration configuration)
		{
			_configuration = configuration;
		}
	}

	public class EthnicityExportSettingsComponent : IEthnicityExportSettingsComponent, IComponentConfigurationConsumer
	{
		private EthnicityExportSettings _ethnicitySettings;

		public EthnicityExportSettings Get()
		{
			return _ethnicitySettings;
		}

		public void SetConfiguration(IComponentConfiguration configuration)
		{
			var section =
				configuration.GetSection<Configuration.EthnicityExporter.EthnicityExporterSection>(
					"spitfire/ethnicityExport", true);

			// DestinationFolder in the section becomes DestinationPath here; the other values keep
			// their names.
			_ethnicitySettings = new EthnicityExportSettings
			{
				DestinationPath = section.DestinationFolder,
				FileNameFormat = section.FileNameFormat,
				TimeOfDay = section.TimeOfDay,
				LogFilePath = section.LogFilePath,
				Enabled = section.Enabled
			};
		}
	}
}
