/*
 * Contract for a component that returns the appointment import settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.AppointmentImport
{
    public interface IAppointmentImportSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.AppointmentImportSettings Get();
    }
}
