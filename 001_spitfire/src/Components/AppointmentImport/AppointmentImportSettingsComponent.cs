/*
 * Builds the appointment import settings from the "spitfire/appointmentImport" configuration
 * section and hands the stored object out on every Get call. SetConfiguration must run before Get
 * returns populated settings.
 */
using Spitfire.Configuration.AppointmentImporter;
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.AppointmentImport
{
    public class AppointmentImportSettingsComponent : IAppointmentImportSettingsComponent, IComponentConfigurationConsumer
    {
        private AppointmentImportSettings _appointmentSettings;

        public AppointmentImportSettings Get()
        {
            return this._appointmentSettings;
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // The whole section is read at once, and a later call replaces the stored settings
            // object instead of updating its values.
            var appointmentImportConfiguration = configuration.GetSection<AppointmentImporterSection>("spitfire/appointmentImport", true);
            this._appointmentSettings = new AppointmentImportSettings()
            {
                SourcePath = appointmentImportConfiguration.SourceFolder,
                SourceType = appointmentImportConfiguration.SourceType,
                DestinationPath = appointmentImportConfiguration.DestinationFolder,
                TimeOfDay = appointmentImportConfiguration.TimeOfDay,
                FileTypes = appointmentImportConfiguration.FileTypes,
                LogFilePath = appointmentImportConfiguration.LogFilePath,
                Enabled = appointmentImportConfiguration.Enabled
            };
        }
    }
}
