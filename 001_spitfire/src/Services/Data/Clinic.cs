/*
 * Plain data holder for a clinic; the nullable minute fields allow a clinic to carry no arrival
 * window of its own.
 */
namespace Spitfire.Services.Data
{
    public class Clinic
    {
        public int Id { get; set; }

        public string ClinicCode { get; set; }

        public int LocationId { get; set; }

        public bool IsBlocked { get; set; }

        public string BlockedMessage { get; set; }

        public int? PreactivityClinicId { get; set; }

        public string Comments { get; set; }

        public int? MinutesBeforeAppointmentTime { get; set; }
        public int? MinutesAfterAppointmentTime { get; set; }

        public int KioskAreaId { get; set; }
        public int KioskLocationId { get; set; }
        public string KioskAreaCode { get; set; }
    }
}
