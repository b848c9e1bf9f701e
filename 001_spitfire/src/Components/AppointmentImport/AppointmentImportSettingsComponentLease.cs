/*
 * Declares an empty lease type over the framework's default locator lease for
 * IAppointmentImportSettingsComponent, so all behaviour comes from the generic base.
 */
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Components.AppointmentImport
{
    public class AppointmentImportSettingsComponentLease : TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease.Default<IAppointmentImportSettingsComponent>
    {
    }
}
