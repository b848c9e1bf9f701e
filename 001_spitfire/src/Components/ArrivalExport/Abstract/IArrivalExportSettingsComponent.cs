/*
 * Contract for a component that returns the arrival export settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.ArrivalExport
{
    public interface IArrivalExportSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.ArrivalExportSettings Get();
    }
}
