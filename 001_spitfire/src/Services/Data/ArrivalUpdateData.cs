/*
 * Arrival details for one patient and appointment; the whole class is marked obsolete.
 */
using System;

namespace Spitfire.Services.Data
{
    [Obsolete]
    public class ArrivalUpdateData
    {
        public string PatientID { get; set; }

        public DateTime ArrivalDateTime { get; set; }

        public string DemographicFlags { get; set; }

        public string AppointmentId { get; set; }
    }
}
