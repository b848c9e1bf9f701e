/*
 * Holds a clinic location's codes, its name and two FinishPageContent values, with no behaviour of
 * its own.
 */
namespace Spitfire.Domain
{
    public class ClinicLocation
    {
        public string LocationCode { get; set; }

        public string Name { get; set; }

        public string AreaCode { get; set; }

        public FinishPageContent WaitingArea { get; set; }

        public FinishPageContent DemographicsChanged { get; set; }
    }
}
