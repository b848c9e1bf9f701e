/*
 * Holds a patient's residency answers: twelve-month and permanent UK residence flags, and the
 * arrival date split into parts.
 */
namespace Spitfire.Services.Data
{
    public class ResidencyUpdateData
    {
        public string PatientId { get; set; }
        public string PatientName { get; set; }
        public bool ResidentFor12Months { get; set; }
        public bool UKPermanently { get; set; }
        public int MonthArrived { get; set; }
        public int DayArrived { get; set; }
        public int YearArrived { get; set; }
    }
}
