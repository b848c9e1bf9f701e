/*
 * Builds barcode scanner settings from the "spitfire/barcodeConfiguration" section and returns
 * them from Get. SetConfiguration must run before Get, since the field is only assigned there and
 * Get returns null until then.
 */
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.BarcodeScanner
{
	public class BarcodeScannerSettingsComponent : IBarcodeScannerSettingsComponent, IComponentConfigurationConsumer
	{
		private BarcodeScannerSettings _barcodeScannerSettings;

		public BarcodeScannerSettings Get()
		{
			return _barcodeScannerSettings;
		}

		public void SetConfiguration(IComponentConfiguration configuration)
		{
			var section = configuration.GetSection<Configuration.BarcodeScanner.BarcodeScannerConfiguration>("spitfire/barcodeConfiguration", true);

			// The section's values are copied into new settings objects, so Get hands back these
			// objects rather than the configuration section.
			_barcodeScannerSettings = new BarcodeScannerSettings
			{
				Enabled = section.Enabled,
				RedirectDelay = section.RedirectDelay,
				SoundDelay = section.SoundDelay,
				Debug = new BarcodeScannerDebugSettings
				{
					Enabled = section.Debug.Enabled,
					BarcodeId = section.Debug.BarcodeId
				}
			};
		}
	}
}
