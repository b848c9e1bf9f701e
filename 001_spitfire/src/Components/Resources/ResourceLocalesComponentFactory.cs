/*
 * Creates a fresh ResourceLocalesComponent per Create call and forwards the configuration last
 * stored by SetConfiguration, which is still null if Create runs first.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Resources
{
    public class ResourceLocalesComponentFactory : IComponentFactory<IResourceLocalesComponent>, IComponentConfigurationConsumer
    {
        IComponentConfiguration _configuration;

        public IResourceLocalesComponent Create()
        {
            IResourceLocalesComponent component = new ResourceLocalesComponent();
            component.SetConfiguration(_configuration);
            return component;
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // Replaces any earlier configuration; only components created afterwards receive the
            // new one.
            _configuration = configuration;
        }
    }
}
