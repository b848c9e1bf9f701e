namespace Spitfire.Activators
{
    using System;

    using Spitfire.Components.Kiosk;
    using Spitfire.Domain;
    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.Data.Contracts;

    /// <summary>
    /// Provides an implementation of IStorageActivator that configures the KioskSettings object.
    /// </summary>
    public class KioskSettingsActivator : IStorageActivator
    {
        #region Component Locators

        [Locator]
        protected IKioskSettingsComponent _settingsComponent;

        #endregion

        #region Private Fields

        private KioskSettings _settings;

        #endregion

        #region IStorageActivator Members

        /// <summary>
        /// Gets an instance of the requested type.
        /// </summary>
        /// <typeparam name="TType">The type of object to return.</typeparam>
        /// <returns>The requested type.</returns>
        public TType Get<TType>()
        {
            // Only KioskSettings can be served; any other requested type throws rather than
            // returning a default.
            if (typeof(TType) == typeof(KioskSettings))
            {
                // Re-read from the component on every call; the field only keeps the last result.
                _settings = _settingsComponent.Get();
                return (TType)(object)_settings;
            }

            throw new Exception(string.Format("Can't create type '{0}'.", typeof(TType)));
        }

        #endregion
    }
}
