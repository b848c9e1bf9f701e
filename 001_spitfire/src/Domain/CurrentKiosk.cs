/*
 * Holds the current kiosk's state. AppointmentUtility passes Area to clinic lookups only when
 * HasArea is true and passes an empty string otherwise.
 */
namespace Spitfire.Domain
{
    public class CurrentKiosk
    {
        public bool IsSiteKiosk { get; set; }

        public string Area { get; set; }

        public bool HasArea { get; set; }

        public bool ForceHiVis { get; set; }

        public bool FindKioskAreaInAppointment { get; set; }

        public string KioskId { get; set; }

        public bool ShowDisclaimerIfNoArea { get; set; }
    }
}
