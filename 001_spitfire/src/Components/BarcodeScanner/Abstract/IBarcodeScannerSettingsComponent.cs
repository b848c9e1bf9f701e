/*
 * Contract for a component that returns the barcode scanner settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.BarcodeScanner
{
    public interface IBarcodeScannerSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.BarcodeScannerSettings Get();
    }
}
