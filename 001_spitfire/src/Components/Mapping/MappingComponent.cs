/*
 * Translates a value for a named column between internal, external, resource-key and display forms
 * by handing it to a mapping strategy chosen for that column. SetComponentLocator must run before
 * any other call: it caches the dependency injector and loads every column-to-strategy pair once
 * from the mapping strategy service. Each public method takes the first pair whose column name
 * matches, finds the strategy type by its stored name, has the injector build a new instance and
 * calls the matching strategy method. Columns with no pair fall back to the value itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spitfire.Domain.Mappings.Contracts;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;


namespace Spitfire.Components.Mapping
{
    public class MappingComponent : IMappingComponent, IComponentLocatorConsumer
    {
        /// <summary>
        /// Column-to-strategy pairs loaded once in SetComponentLocator; no method here reloads
        /// them.
        /// </summary>
        private IEnumerable<MappingStrategyData> _mappings;
        private IDependencyInjector _injector;

        public void SetComponentLocator(IComponentLocator locator)
        {
            _injector = locator.Get<IDependencyInjector>();
            _mappings = locator.Get<IServiceLocator>().Get<IMappingStrategyService>().GetMappingStrategies();
        }

        public T GetInternalRepresentation<T>(string columnName, T value)
        {
            // Matching ignores case under the invariant culture, so "Surname" and "SURNAME" select
            // the same pair; if several pairs share a column name, only the first in the service's
            // order is used.
            var strategyData = _mappings.Where(m => m.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

            if (strategyData != null)
            {
                var strategyType = TypeActivator.FindType(strategyData.MappingStrategyName, true);

                // A fresh strategy is created on every call, so no state carries over between
                // calls, and the injector can fill the strategy's own dependencies.
                var strategy = (IMappingStrategy)_injector.Create(strategyType);

                return strategy.GetInternalRepresentation<T>(value);
            }

            // No strategy for this column: the value is returned unchanged.
            return value;
        }

        public T GetExternalRepresentation<T>(string columnName, T value)
        {
            var strategyData = _mappings.Where(m => m.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

            if (strategyData != null)
            {
                var strategyType = TypeActivator.FindType(strategyData.MappingStrategyName, true);

                var strategy = (IMappingStrategy)_injector.Create(strategyType);

                return strategy.GetExternalRepresentation<T>(value);
            }

            return value;
        }

        public string GetResourceKey<T>(string column, T internalValue)
        {
            var strategyData = _mappings.Where(m => m.ColumnName.Equals(column, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

            if (strategyData != null)
            {
                var strategyType = TypeActivator.FindType(strategyData.MappingStrategyName, true);

                var strategy = (IMappingStrategy)_injector.Create(strategyType);

                return strategy.GetResourceKey<T>(internalValue);
            }

            // Without a strategy the value itself serves as the key; this cast works only when T
            // is string or the value is null, and any other type throws InvalidCastException.
            return (string)(object)internalValue;
        }

        public string GetDisplayRepresentation<T>(string columnName, T value)
        {
            var strategyData = _mappings.Where(m => m.ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

            if (strategyData != null)
            {
                var strategyType = TypeActivator.FindType(strategyData.MappingStrategyName, true);

                var strategy = (IMappingStrategy)_injector.Create(strategyType);

                return strategy.GetDisplayRepresentation<T>(value);
            }

            // Same fallback as GetResourceKey: only string or null values survive the cast.
            return (string)(object)value;
        }
    }
}
