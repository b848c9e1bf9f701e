/*
 * Holds the additional questions export settings, copied from the
 * "spitfire/additionalQuestionsExport" section when SetConfiguration runs. Get returns that
 * object, or null before configuration.
 */
using Spitfire.Configuration.AdditionalQuestionsExporter;
using Spitfire.Domain;
using TrueClarity.Data.Common;
using TrueClarity.Extensibility.ComponentModel.Contracts;


namespace Spitfire.Components.AdditionalQuestionsExporter
{
	public class AdditionalQuestionsExporterComponent :
		IAdditionalQuestionsExporterComponent,
		IComponentConfigurationConsumer
	{
		#region Fields (1)

		private AdditionalQuestionsExportSettings _settings;

		#endregion Fields

		#region Public Methods (1)

		public AdditionalQuestionsExportSettings Get()
		{
			return _settings;
		}
        #endregion

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            var section = configuration.GetSection<AdditionalQuestionsExporterConfigurationSection>("spitfire/additionalQuestionsExport", true);
            // DestinationFolder becomes DestinationPath; the other values keep their names. Each
            // call replaces the previous settings object.
            _settings = new AdditionalQuestionsExportSettings
            {
                DestinationPath = section.DestinationFolder,
                FileNameFormat = section.FileNameFormat,
                Interval = section.Interval,
                LogFilePath = section.LogFilePath,
                Enabled = section.Enabled
            };
        }
	}
}
