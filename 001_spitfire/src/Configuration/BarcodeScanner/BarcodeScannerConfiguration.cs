using System.Configuration;

namespace Spitfire.Configuration.BarcodeScanner
{
    /// <summary>
    /// Holds all relevant information of how to operate the Barcode Scanner service.
    /// </summary>
    public class BarcodeScannerConfiguration : ConfigurationSection
    {
        #region Constants and Fields

        // The name of the config property that tells us whether the barcode scanner is enabled.
        private const string _barcodeEnabledName = "enabled";

        // The name of the config property that tells us how long we wait before redirecting from barcode page to the main menu.
        private const string _redirectDelayName = "redirectDelay";

        // The name of the config property that tells us how long we wait for the sound to kick in the barcode page.
        private const string _soundDelayName = "soundDelay";

        // The configuration node the debug attributes filter.
        private const string _debugName = "debug";

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the barcode scanner is enabled.
        /// </summary>
        [ConfigurationProperty(_barcodeEnabledName, IsRequired = true)]
        public bool Enabled
        {
            get
            {
                // The attribute is required, so a section without it fails when it loads rather
                // than defaulting to false.
                return (bool)this[_barcodeEnabledName];
            }

            set
            {
                this[_barcodeEnabledName] = value;
            }
        }

        /// <summary>
        /// Gets the redirect delay of the pages in barcode scanner and main menu.
        /// </summary>
        [ConfigurationProperty(_redirectDelayName, DefaultValue = 30000)]
        public int RedirectDelay
        {
            get
            {
                // Falls back to 30000 when the attribute is absent; the code gives no unit, so
                // keep values in the unit the consumer expects.
                return (int)this[_redirectDelayName];
            }
        }

        /// <summary>
        /// Reads "soundDelay" and falls back to 1000 when absent; like RedirectDelay, it has no
        /// setter.
        /// </summary>
        [ConfigurationProperty(_soundDelayName, DefaultValue = 1000)]
        public int SoundDelay
        {
            get
            {
                return (int)this[_soundDelayName];
            }
        }

        /// <summary>
        /// Gets the debug filter element.
        /// </summary>
        [ConfigurationProperty(_debugName)]
        public BarcodeScannerDebugElement Debug
        {
            get
            {
                // With no "debug" node, the config system supplies an element with default values
                // rather than null.
                return (BarcodeScannerDebugElement)this[_debugName];
            }
        }

        #endregion
    }
}
