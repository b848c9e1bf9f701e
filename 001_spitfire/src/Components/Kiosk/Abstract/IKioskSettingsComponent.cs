/*
 * Contract for a component that returns the kiosk settings from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.Kiosk
{
    public interface IKioskSettingsComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.KioskSettings Get();
    }
}
