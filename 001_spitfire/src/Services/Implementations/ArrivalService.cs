/*
 * Reads arrival rows from a select stored procedure as CSV export rows and marks single arrivals
 * exported through an update procedure. Each call creates its own SqlManager and procedure, so no
 * state is kept between calls. The private helpers look up import keys for sex, marital status,
 * religion and ethnicity codes through the mapping service found via the component locator.
 */
using System.Linq;
using System.Transactions;
using Spitfire.Extensions;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.SqlClient;

namespace Spitfire.Services.Implementations
{
    public class ArrivalService : IArrivalService
    {
        public CsvExportRow[] GetArrivalUpdates()
        {
            SqlManager manager = new SqlManager();
            SqlProcedure procedure = manager.GetProcedure("checkin_NewOutPatArrivals_SelectCommand");
            DataTable table = procedure.ExecuteTable();
            // ToArray materialises the rows, so callers can enumerate the result more than once
            // after the table is built.
            return table.AsCsvExportRows().ToArray();
        }

        public void ArrivalUpdateExported(string patientId, string Id)
        {
            SqlManager manager = new SqlManager();
            SqlProcedure procedure = manager.GetProcedure("checkin_NewOutPatArrivals_UpdateCommand");

            procedure["@patientId"] = patientId ;
            procedure["@Id"] = Id;
            // Runs as a non-query, so nothing is returned about how many rows were marked.
            procedure.ExecuteNonQuery();
        }

        private string GetSexString(string sexCode)
        {
            // Resolves the service locator and then the mapping service on every call; nothing is
            // cached.
            var locator = ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetGenderImportKey(sexCode);
        }

        private string GetMaritalStatusString(string code)
        {
            var locator = ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetMaritalStatusImportKey(code);
        }

        private string GetReligionString(string code)
        {
            var locator = ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetReligionImportKey(code);
        }

        private string GetEthnicityMapping(string code)
        {
            var locator = ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetEthnicityImportKey(code);
        }

    }
}
