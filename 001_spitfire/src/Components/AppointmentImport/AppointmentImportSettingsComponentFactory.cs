using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.AppointmentImport
{
    /// <summary>
    ///     A factory class for wiring up <see cref="IAppointmentImportSettingsComponent" />.
    /// </summary>
    public class AppointmentImportSettingsComponentFactory
        : IComponentFactory<IAppointmentImportSettingsComponent>, IComponentConfigurationConsumer
    {
        /// <summary>
        ///     The configuration for this component.
        /// </summary>
        private IComponentConfiguration _configuration;

        /// <see cref="IComponentFactory{TComponent}.Create" />
        public IAppointmentImportSettingsComponent Create()
        {
            // Create and wire up.
            var component = new AppointmentImportSettingsComponent();
            // Passes whatever SetConfiguration last stored. If Create runs before any
            // configuration is set, the component receives null.
            component.SetConfiguration(_configuration);
            return component;
        }

        /// <see cref="IComponentConfigurationConsumer.SetConfiguration" />
        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // Stored only for later Create calls. Components already created are not given the new
            // configuration.
            _configuration = configuration;
        }
    }
}
