namespace Spitfire.Components.Kiosk
{
    using TrueClarity.Extensibility.ComponentModel;

    public class KioskSettingsComponentLease : ComponentLocatorLease.Default<IKioskSettingsComponent>
    {
    }
}
