/*
 * Maps a clinic data row onto a Clinic, reading each column through SqlGuard with a fallback value
 * per column. The check-in window columns use -1 as their fallback, which GetTime turns into null.
 * Kiosk columns are read only when includeKioskInfo is true, so rows that lack those columns can
 * still be mapped when it is false.
 */
using Spitfire.Services.Data;
using Spitfire.Sql;
using System.Data;

namespace Spitfire.Services.Assemblers
{
    /// <summary>
    /// Used to create clinics from their database representation(s).
    /// </summary>
    public static class ClinicAssembler
    {
        /// <summary>
        /// Creates a clinic from a DataRow
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static Clinic FromDataRow(DataRow row, bool includeKioskInfo)
        {
            Clinic clinic = new Clinic();

            clinic.BlockedMessage = SqlGuard.GetSafeString(row["BlockClinicMessage"]);
            clinic.ClinicCode = SqlGuard.GetSafeString(row["ClinicCode"]);
            clinic.Comments = SqlGuard.GetSafeString(row["Comments"]);
            clinic.Id = SqlGuard.GetSafeValue(row["OutcomeClinic_ID"], 0);
            clinic.IsBlocked = SqlGuard.GetSafeValue(row["BlockClinic"], false);
            // The location falls back to -1, not 0 like the other ids.
            clinic.LocationId = SqlGuard.GetSafeValue(row["Wait_ID"], -1);
            // A stored -1 and the -1 fallback both end up null after GetTime, while e.g. 15 stays
            // 15.
            clinic.MinutesAfterAppointmentTime = GetTime(SqlGuard.GetSafeValue(row["CheckinAfterDuration"], -1));
            clinic.MinutesBeforeAppointmentTime = GetTime(SqlGuard.GetSafeValue(row["CheckinBeforeDuration"], -1));
            clinic.PreactivityClinicId = SqlGuard.GetSafeValue(row["PreActivityClinic"], 0);

            // The kiosk columns are accessed only on this branch.
            if (includeKioskInfo)
            {
                clinic.KioskAreaCode = SqlGuard.GetSafeString(row["KioskAreaCode"]);
                clinic.KioskAreaId = SqlGuard.GetSafeValue(row["KioskAreaId"], 0);
                clinic.KioskLocationId = SqlGuard.GetSafeValue(row["KioskAreaLocationId"], 0);
            }

            return clinic;
        }
        
        /// <summary>
        /// Returns null for -1 and the number itself otherwise, e.g. 10 gives 10 and -1 gives null.
        /// </summary>
        private static int? GetTime(int minutes)
        {
            int? value = null;
            if(minutes != -1)
            {
                value = minutes;
            }
            return value;
        }

        /// <summary>
        /// Prefers mainWaitId and falls back to subWaitId only when mainWaitId is -1, e.g. (-1, 7)
        /// gives 7 and (3, 7) gives 3.
        /// </summary>
        private static int GetLocation(int mainWaitId, int subWaitId)
        {
            if(mainWaitId == -1)
            {
                return subWaitId;
            }
            else
            {
                return mainWaitId;
            }
        }
    }
}
