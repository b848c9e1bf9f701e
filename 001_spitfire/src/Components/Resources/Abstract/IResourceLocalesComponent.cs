/*
 * Contract for a component that returns the configured resource locales from Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.Resources
{
    public interface IResourceLocalesComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.ResourceLocales Get();
    }
}
