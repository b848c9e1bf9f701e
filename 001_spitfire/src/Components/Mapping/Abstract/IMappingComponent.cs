/*
 * Column-keyed mapping contract: it has the same four conversions as IMappingStrategy, but each
 * call also takes a column name that selects which mapping applies.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Mapping
{
    public interface IMappingComponent : IComponentLocatorConsumer
    {
        T GetInternalRepresentation<T>(string columnName, T value);
        T GetExternalRepresentation<T>(string columnName, T value);
        string GetResourceKey<T>(string column, T internalValue);
        string GetDisplayRepresentation<T>(string columnName, T value);
    }
}
