/*
 * Closes the generic Default lease over IBarcodeScannerSettingsComponent and adds no members.
 */
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

namespace Spitfire.Components.BarcodeScanner
{
    public class BarcodeScannerSettingsComponentLease : Default<IBarcodeScannerSettingsComponent>
    {
    }
}
