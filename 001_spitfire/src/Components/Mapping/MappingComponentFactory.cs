/*
 * Create returns a new MappingComponent on every call, and the configuration passed in is ignored,
 * so settings cannot change the component.
 */
namespace Spitfire.Components.Mapping
{
    using TrueClarity.Extensibility.ComponentModel.Contracts;

    public class MappingComponentFactory
        : IComponentFactory<IMappingComponent>, IComponentConfigurationConsumer
    {
        public IMappingComponent Create()
        {
            return new MappingComponent();
        }

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            // Do nothing
        }
    }
}
