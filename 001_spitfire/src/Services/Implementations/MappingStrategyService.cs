/*
 * Loads every column-to-mapping-strategy pair from the mappingStrategies_get stored procedure.
 * Each row's ColumnName and MappingStrategy values pass through SqlGuard.GetSafeString, and
 * ToArray materializes the result so callers can enumerate it repeatedly without rerunning the
 * query.
 */
using System.Data;
using System.Linq;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;

namespace Spitfire.Services.Implementations
{
    public class MappingStrategyService : IMappingStrategyService
    {
        public MappingStrategyData[] GetMappingStrategies()
        {
            var manager = new SqlManager();

            var procedure = manager.GetProcedure("mappingStrategies_get");

            var sourceRows = procedure.ExecuteTable().AsEnumerable();

            return sourceRows.Select(r =>

                                 new MappingStrategyData
                                     {
                                         ColumnName = SqlGuard.GetSafeString(r["ColumnName"]),
                                         MappingStrategyName = SqlGuard.GetSafeString(r["MappingStrategy"])
                                     })

                                     .ToArray();
        }
    }
}
