using System.Data;

using Spitfire.Services.Data;

using ClarityToDomain = TrueClarity.Data.Common.DataGuard;

namespace Spitfire.Services.Assemblers
{
    public static class EthnicityUpdateDataAssembler
    {
        public static EthnicityUpdateData EthnicityUpdateDataFromDataRow(DataRow row)
        {
            EthnicityUpdateData data = new EthnicityUpdateData
            {
                PatientId = ClarityToDomain.GetSafeValue<string>(row["PatientId"], "Empty ID"),
                PatientName = ClarityToDomain.GetSafeValue<string>(row["PatientName"], "Empty Name"),
                Ethnicity = ClarityToDomain.GetSafeValue<string>(row["Ethnicity"], "Empty Ethnicity")
            };

            return data;
        }
    }
}
