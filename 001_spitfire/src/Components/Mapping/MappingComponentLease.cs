using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

namespace Spitfire.Components.Mapping
{
    /// <summary>
    /// This empty subclass gives the Default lease a concrete type for IMappingComponent.
    /// </summary>
    public class MappingComponentLease : Default<IMappingComponent>
    {
    }
}
