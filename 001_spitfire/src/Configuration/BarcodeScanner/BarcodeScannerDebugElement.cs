using System.Configuration;

namespace Spitfire.Configuration.BarcodeScanner
{
    /// <summary>
    /// Represents the configuration element for the barcode scanner debug settings.
    /// </summary>
    public class BarcodeScannerDebugElement
        : ConfigurationElement
    {
        /// <summary>
        /// These are the XML attribute names; renaming one breaks existing configuration files.
        /// </summary>
        private const string _enabledName = "enabled";
        private const string _simulateBarcodeIdName = "barcodeId";

        /// <summary>
        /// Gets the boolean value determining whether to enable debug mode (which allows the use of a simulated barcode instead of reading a real one).
        /// </summary>
        /// <value>The boolean value determining whether to enable debug mode (which allows the use of a simulated barcode instead of reading a real one).</value>
        [ConfigurationProperty(_enabledName, DefaultValue = false)]
        public bool Enabled
        {
            // Falls back to false if the indexer yields null, matching the declared default.
            get { return (bool)(base[_enabledName] ?? false); }
        }

        /// <summary>
        /// Gets the simulated barcode id to use when debug mode is activated.
        /// </summary>
        /// <value>The simulated barcode id to use when debug mode is activated.</value>
        [ConfigurationProperty(_simulateBarcodeIdName)]
        public string BarcodeId
        {
            // No default is declared; this value is only used when Enabled is true.
            get { return (string)base[_simulateBarcodeIdName]; }
        }
    }
}
