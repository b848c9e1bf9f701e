using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Components.AppointmentImport
{
    public class AppointmentImportSettingsComponentLease : ComponentLocatorLease.Default<IAppointmentImportSettingsComponent>
    {
    }
}
