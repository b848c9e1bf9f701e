/*
 * Returns the configured mapping strategy records as a MappingStrategyData array.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IMappingStrategyService
    {
        MappingStrategyData[] GetMappingStrategies();
    }
}
