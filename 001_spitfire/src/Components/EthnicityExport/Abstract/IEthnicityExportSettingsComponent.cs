/*
 * Contract for a component that returns the ethnicity export settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.EthnicityExport
{
    public interface IEthnicityExportSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.EthnicityExportSettings Get();
    }
}
