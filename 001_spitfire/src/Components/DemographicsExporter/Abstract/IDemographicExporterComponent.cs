/*
 * Contract for a component that returns the demographic export settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.DemographicsExporter
{
    public interface IDemographicExporterComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.DemographicExportSettings Get();
    }
}
