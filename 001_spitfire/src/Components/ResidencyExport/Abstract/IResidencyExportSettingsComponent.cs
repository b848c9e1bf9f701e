/*
 * Contract for a component that returns the residency export settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.ResidencyExport
{
    public interface IResidencyExportSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.ResidencyExportSettings Get();
    }
}
