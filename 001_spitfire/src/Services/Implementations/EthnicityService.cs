/*
 * Reads pending ethnicity updates from the database as CSV export rows and marks a patient's
 * update as exported. Each call opens its own SqlManager.
 */
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;
using Spitfire.Utilities;
using Spitfire.Extensions;
using Spitfire.Configuration;


namespace Spitfire.Services.Implementations
{
    public class EthnicityService : IEthnicityService
    {

        #region IEthnicityService Members

        public CsvExportRow[] GetEthnicityUpdates()
        {
            
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Select_EthnicityUpdates");
            DataTable dataTable = proc.ExecuteTable();
         
            // Every row of the procedure's table becomes one CSV export row. The column layout is
            // whatever the procedure returns.
            return dataTable.AsCsvExportRows().ToArray();
        }

        public void EthnicityUpdateExported(string patientId)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("sp_Update_EthnicitySetExported");

            // Only this patient's update is flagged, so callers mark each exported row one at a
            // time.
            proc["@patientId"] = patientId;
            proc.ExecuteNonQuery();
        }

        #endregion

    }
}
