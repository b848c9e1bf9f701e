/*
 * Maps one residency row to a ResidencyUpdateData object field by field, supplying a fallback for
 * each value through DataGuard.
 */
#region

using System.Data;
using Spitfire.Services.Data;
using TrueClarity.Data.Common;

#endregion

namespace Spitfire.Services.Assemblers
{
    public static class ResidencyUpdateDataAssembler
    {
        #region Public Methods

        public static ResidencyUpdateData FromDataRow(DataRow row)
        {
            // The fallbacks are marker text for the id and the name, false for both residency
            // flags, and -1 for each part of the arrival date, which is never a real day, month or
            // year.
            var resData = new ResidencyUpdateData
                              {
                                  PatientId = DataGuard.GetSafeValue(row["PatientId"], "Empty ID"),
                                  PatientName = DataGuard.GetSafeValue(row["PatientName"], "Empty Name"),
                                  ResidentFor12Months = DataGuard.GetSafeValue(row["IsUKResidentFor12Months"], false),
                                  UKPermanently = DataGuard.GetSafeValue(row["IsFutureUKPermanentResident"], false),
                                  MonthArrived = DataGuard.GetSafeValue(row["UKArrivalMonth"], -1),
                                  DayArrived = DataGuard.GetSafeValue(row["UKArrivalDay"], -1),
                                  YearArrived = DataGuard.GetSafeValue(row["UKArrivalYear"], -1)
                              };

            return resData;
        }

        #endregion
    }
}
