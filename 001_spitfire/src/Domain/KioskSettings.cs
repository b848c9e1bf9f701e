/*
 * Holds one kiosk's configuration as plain settable properties, together with an image size type
 * and an abstract base for demographic information states. DemographicInfoState receives a
 * LocationBasedText when it is constructed and exposes it read-only, while each subclass supplies
 * its own image URL and message. None of the types here check or limit the values assigned to
 * them, so ranges and combinations are left to the code that fills and reads them.
 */
using Spitfire.Services.Data;

namespace Spitfire.Domain
{
    public class KioskSettings
    {
        public bool ImpersonateKiosk { get; set; }
        public bool ImpersonateArea { get; set; }
        public string Area { get; set; }
        public int TimeframeBeforeAppointment { get; set; }
        public int TimeframeAfterAppointment { get; set; }
        public bool HiVisabilityEnabled { get; set; }
        public bool ForceHiVisability { get; set; }
        public bool LanguageSelectionEnabled { get; set; }
        public bool FindKioskAreaInAppointment { get; set; }
        public ImageSettings ReceptionImage { get; set; }
        public ImageSettings DemographicImage { get; set; }
        public string KioskId { get; set; }
        public bool ShowDisclaimerIfNoArea { get; set; }
        public bool EnableResidency { get; set; }
        public bool EnableCustomQuestions { get; set; }
        public bool EnableDemographics { get; set; }
        public int DemographicQuestionsPerPage { get; set; }
        public int QuestionGroups { get; set; }
        public bool EnableHospitalNumberEntry { get; set; }
        public string UsePostCodeOrYear { get; set; }
        public bool EnableCheckDemogsQ { get; set; }
        public bool EnableCheckTodaysMobile { get; set; }
        public bool EnableAppointmentsList { get; set; }
        public bool EnableInterrupt { get; set; }
        public bool EnableQAS { get; set; }
        public string PDFFilePath { get; set; }
        public bool EnableSignaturePage { get; set; }
        public bool ReverseBirthDay { get; set; }
        public bool NumericHospitalNumberEntry { get; set; }
    }

    /// <summary>
    /// Width and height pair, used by KioskSettings for both the reception and the demographic
    /// image.
    /// </summary>
    public class ImageSettings
    {
        public int Height { get; set; }
        public int Width { get; set; }
    }

    /// <summary>
    /// Subclasses must supply both the image URL and the message; the text passed in at
    /// construction is shared with them through Text.
    /// </summary>
    public abstract class DemographicInfoState
    {
        public abstract string GetDemographicImageUrl();
        public abstract string GetDemographicMessage();

        public DemographicInfoState(LocationBasedText text)
        {
            _text = text;
        }

        /// <summary>
        /// Set only by the constructor and never replaced, so Text returns whatever was passed in,
        /// including null.
        /// </summary>
        private LocationBasedText _text;
        public LocationBasedText Text
        {
            get
            {
                return _text;
            }
        }
    }
}
