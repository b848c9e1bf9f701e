/*
 * Carries a check-in user's residency answers: two yes/no flags and an arrival month and day.
 */
namespace Spitfire.Services.Data
{
    public class CheckinUserResidency
    {
        public bool IsUKResidentFor12Months { get; set; }

        public bool IsPlanningUKPermanentResidency { get; set; }

        public int UKArrivalMonth { get;set; }

        public int UKArrivalDay { get;set; }
    }
}
