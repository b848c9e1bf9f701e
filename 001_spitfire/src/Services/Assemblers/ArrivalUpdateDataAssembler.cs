using System;
using System.Data;

using TrueClarity.Data.Common;

using Spitfire.Services.Data;

namespace Spitfire.Services.Assemblers
{
    /// <summary>
    /// ObjectAssembler for all of the Spitfire Arrival Update Data Business Classes that have exposed attributes unique to the Spitfire SOA.
    /// </summary>
    [Obsolete]
    public static class ArrivalUpdateDataAssembler
    {
        /// <summary>
        /// Build an ArrivalUpdateData Object from a DataRow.
        /// </summary>
        /// <param name="row">A DataRow containing arrival update fields.</param>
        /// <returns>ArrivalUpdateData</returns>
        public static ArrivalUpdateData ArrivalUpdateDataFromDataRow(DataRow row)
        {
            // The row must contain all four named columns, because the DataRow indexer throws on
            // an unknown column name. The string fields fall back to the literal word "Empty", and
            // the arrival time falls back to DateTime.MinValue.
            ArrivalUpdateData arrivalUpdateData = new ArrivalUpdateData {
                PatientID = DataGuard.GetSafeValue<string>(row["PatientID"], "Empty"),
                ArrivalDateTime = DataGuard.GetSafeValue<DateTime>(row["TimeArrival"], DateTime.MinValue),
                DemographicFlags = DataGuard.GetSafeValue<string>(row["DemographicUpdates"], "Empty"),
                AppointmentId = DataGuard.GetSafeValue<string>(row["AppointmentID"], "Empty"),
            };

            return arrivalUpdateData;
        }
    }
}
