/*
 * Reads pending residency updates from the sp_Select_ResidencyUpdates procedure as an array of CSV
 * export rows, and marks one patient's update as exported through sp_Update_ResidencySetExported;
 * each call creates its own SqlManager and keeps no state between calls.
 */
using System.Linq;
 
using Spitfire.Sql;


namespace Spitfire.Services.Implementations
{
    public class ResidencyService : Spitfire.Services.Contracts.IResidencyService 
    {
        public Spitfire.Services.Data.CsvExportRow[] GetUpdates()
        {
            SqlManager iManager = new SqlManager();
            var procedure = iManager.GetProcedure("sp_Select_ResidencyUpdates");
            var data = procedure.ExecuteTable();
            return Spitfire.Extensions.DataTableExtensions.AsCsvExportRows(data).ToArray();
        }

        public void MarkUpdateAsExported(string patientId)
        {
            SqlManager iManager = new SqlManager();
            var procedure = iManager.GetProcedure("sp_Update_ResidencySetExported");
            procedure["@patientId"] = patientId;
            procedure.ExecuteNonQuery();
        }
    }
}
