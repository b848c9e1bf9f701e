/*
 * Builds an EthnicityUpdateData from one result row, reading the patient id, the patient name and
 * the ethnicity.
 */
using System.Data;

using Spitfire.Services.Data;

using TrueClarity.Data.Common;

namespace Spitfire.Services.Assemblers
{
    public static class EthnicityUpdateDataAssembler
    {
        public static EthnicityUpdateData EthnicityUpdateDataFromDataRow(DataRow row)
        {
            // DataGuard supplies a placeholder text when a field gives no usable value. A missing
            // column throws ArgumentException from the DataRow indexer.
            EthnicityUpdateData data = new EthnicityUpdateData
            {
                PatientId = DataGuard.GetSafeValue<string>(row["PatientId"], "Empty ID"),
                PatientName = DataGuard.GetSafeValue<string>(row["PatientName"], "Empty Name"),
                Ethnicity = DataGuard.GetSafeValue<string>(row["Ethnicity"], "Empty Ethnicity")
            };

            return data;
        }
    }
}
