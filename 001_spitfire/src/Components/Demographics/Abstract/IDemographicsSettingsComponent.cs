/*
 * Contract for a component that returns the demographics settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.Demographics
{
    public interface IDemographicsSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.DemographicsSettings Get();
    }
}
