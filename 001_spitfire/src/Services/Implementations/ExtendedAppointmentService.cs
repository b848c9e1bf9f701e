namespace Spitfire.Services.Implementations
{
    using System;
    using System.Collections.Generic;

    using Spitfire.Services.Assemblers;
    using Spitfire.Services.Contracts;
    using Spitfire.Services.Data;
    using Spitfire.Sql;

    /// <summary>
    /// Looks up outpatient appointments that start within a window of hours from the current time.
    /// </summary>
    public class ExtendedAppointmentService : IExtendedAppointmentService
    {
        /// <summary>
        /// Retrieves a collection of appointments within the given number of hours from now.
        /// </summary>
        /// <param name="hoursLimit">
        /// Specified number of hours ahead that you would like to return information for.
        /// </param>
        /// <returns>
        /// A collection of appointments all starting after DateTime.Now, empty if there are none.
        /// </returns>
        public IEnumerable<ExtendedAppointmentData> GetAllExtendedAppointmentData(int hoursLimit)
        {
            var mgr = new SqlManager();
            var proc = mgr.GetProcedure("anywhere_BpOutPat_SelectCommand");

            // DateTime.Now is read separately for each bound, so the window is hoursLimit hours
            // long, give or take the time between the two reads.
            proc["StartDate"] = DateTime.Now;
            proc["EndDate"] = DateTime.Now.AddHours(hoursLimit);

            var data = proc.ExecuteTable();

            if (data.Rows.Count > 0)
            {
                IEnumerable<ExtendedAppointmentData> allAppointments = ExtendedAppointmentDataAssembler.GetAppointmentsFromDataTable(data);
                return allAppointments;
            }

            // No matching rows gives an empty array, never null, so callers can enumerate the
            // result directly.
            return new ExtendedAppointmentData[0];
        }
    }
}
