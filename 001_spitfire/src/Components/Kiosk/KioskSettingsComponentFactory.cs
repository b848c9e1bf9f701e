using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Kiosk
{
    /// <summary>
    /// Represents a factory class for creating kiosk settings components.
    /// </summary>
    public class KioskSettingsComponentFactory
        : IComponentFactory<IKioskSettingsComponent>, IComponentConfigurationConsumer
    {
        private IComponentConfiguration _configuration;

        /// <summary>
        /// Creates a new KioskSettingsComponent based on the internal configuration values.
        /// </summary>
        /// <returns>A new KioskSettingsComponent based on the internal configuration values.</returns>
        public IKioskSettingsComponent Create()
        {
            // Each call builds a fresh component, so created instances share only the
            // configuration reference.
            IKioskSettingsComponent settings = new KioskSettingsComponent();

            // If SetConfiguration has not been called yet, null is handed on.
            settings.SetConfiguration(_configuration);

            return settings;
        }

        /// <summary>
        /// Sets the configured instance of the configuration available.
        /// </summary>
        /// <param name="configuration">Represents the configured instance of the configuration available.</param>
        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // Only the reference is kept; sections are read by each created component.
            _configuration = configuration;
        }
    }
}
