using System;
using Spitfire.Components.BarcodeScanner;
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.Data.Contracts;

namespace Spitfire.Activators
{
    /// <summary>
    /// Provides storage for an object that describes the barcode scanner settings.
    /// </summary>
    public class BarcodeScannerSettingsActivator : IStorageActivator
    {
        [Locator]
        protected IBarcodeScannerSettingsComponent _settingsComponent;

        /// <summary>
        /// Overwritten on every Get call and never read back, so each request returns the
        /// component's current settings.
        /// </summary>
        private BarcodeScannerSettings _settings;

        /// <summary>
        /// Gets an object from storage.
        /// </summary>
        /// <typeparam name="TType">The type of object to retrieve from storage.</typeparam>
        /// <returns>An object of the specified storage type.</returns>
        public TType Get<TType>()
        {
            // Only BarcodeScannerSettings can be served; any other type argument falls through to
            // the exception below.
            if (typeof(TType) == typeof(BarcodeScannerSettings))
            {
                // return the configured settings instance
                _settings = _settingsComponent.Get();

                // return the instance of the configured settings object
                return (TType)(object)_settings;
            }

            throw new Exception(String.Format("Can't create type '{0}'.", typeof(TType)));
        }
    }
}
