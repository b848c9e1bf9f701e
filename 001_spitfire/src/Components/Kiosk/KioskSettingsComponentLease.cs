/*
 * Adds nothing and inherits all behaviour from the default component locator lease for
 * IKioskSettingsComponent.
 */
namespace Spitfire.Components.Kiosk
{
    using TrueClarity.Extensibility.ComponentModel;

    public class KioskSettingsComponentLease : TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease.Default<IKioskSettingsComponent>
    {
    }
}
