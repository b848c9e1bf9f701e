/*
 * Reads the residency export configuration section once, when SetConfiguration is called, and
 * keeps it as a ResidencyExportSettings object that Get returns on every later call. Get returns
 * null until SetConfiguration has run.
 */
namespace Spitfire.Components.ResidencyExport
{
    using Spitfire.Configuration.ResidencyExporter;
    using Spitfire.Domain;
    using TrueClarity.Extensibility.ComponentModel.Contracts;

    /// <summary>
    /// The residency export settings component.
    /// </summary>
    public class ResidencyExportSettingsComponent : IResidencyExportSettingsComponent, IComponentConfigurationConsumer
    {
        #region Constants and Fields

        private ResidencyExportSettings _residencySettings;

        #endregion

        #region Interface Methods

        /// <summary>
        /// The get.
        /// </summary>
        /// <returns>
        /// </returns>
        public ResidencyExportSettings Get()
        {
            return _residencySettings;
        }

        #endregion

        /// <summary>
        /// The set configuration.
        /// </summary>
        /// <param name="configuration">
        /// The configuration.
        /// </param>
        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // ResidencyExporterSection checks TimeOfDay against a pattern of one or two digits, a
            // colon and two digits when it is read, so a malformed time makes this method throw
            // rather than Get.
            var section = configuration.GetSection<ResidencyExporterSection>("spitfire/residencyExport", true);

            // The values are copied into a plain settings object so that later callers don't touch
            // the configuration section. The section's DestinationFolder becomes DestinationPath
            // here.
            _residencySettings = new ResidencyExportSettings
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
