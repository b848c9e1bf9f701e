/*
 * Builds barcode scanner settings components. SetConfiguration stores the configuration, and each
 * Create makes a fresh component and passes that stored configuration to it; it is null if Create
 * runs first.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.BarcodeScanner
{
	public class BarcodeScannerSettingsComponentFactory :
		IComponentFactory<IBarcodeScannerSettingsComponent>,
		IComponentConfigurationConsumer
	{
		#region Fields (1)

		private IComponentConfiguration _configuration;

		#endregion Fields

		#region Public Methods (1)

		public IBarcodeScannerSettingsComponent Create()
		{
			var component = new BarcodeScannerSettingsComponent();
			component.SetConfiguration(_configuration);
			return component;
		}
        #endregion

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            this._configuration = configuration;
        }
    }
}
