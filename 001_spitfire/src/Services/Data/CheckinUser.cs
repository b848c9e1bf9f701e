using System.Collections.Generic;
using System.Linq;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire;
using Spitfire.Services.Contracts;

namespace Spitfire.Services.Data
{
    /// <summary>
    /// A CheckinUser is used to store patient information, including known TO data, patient details and patient answers to questions.
    /// </summary>
    public class CheckinUser
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Gender
        /// </summary>
        public string Gender { get; set; }

        /// <summary>
        /// Gets or sets the BirthMonth
        /// </summary>
        public int BirthMonth { get; set; }

        /// <summary>
        /// Gets or sets the BirthDay
        /// </summary>
        public int BirthDay { get; set; }

        /// <summary>
        /// Gets or sets the BirthYear
        /// </summary>
        public int BirthYear { get; set; }

        /// <summary>
        /// Gets or sets the Postcode
        /// </summary>
        public string Postcode { get; set; }

        /// <summary>
        /// Gets or sets the BarcodeId.
        /// </summary>
        public string BarcodeId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the BarcodeAccepted
        /// </summary>
        public bool BarcodeAccepted { get; set; }

        /// <summary>
        /// Gets or sets whether the LetterRoute was selected
        /// </summary>
        public bool LetterRoute { get; set; }

        /// <summary>
        /// Gets a value indicating if the patients demographic/contact details have changed
        /// </summary>
        public bool DetailsHaveChanged
        {
            get
            {
                // Queried on every read and never cached, so the value tracks the service's
                // current answers.
                IDemographicService service = ComponentLocator.Get<IDemographicService>();
                DemographicQuestion[] questions = service.GetAnsweredDemographicQuestions();
                // A null result counts as no answers, so the property is then false.
                if (questions == null) questions = new DemographicQuestion[] { };
                // True only if a question that appears on the correction slip was answered No;
                // other answers or hidden questions do not count.
                return questions.Any(q => q.ShowInCorrectionSlip && q.Answer == DemographicQuestionAnswer.No);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is the second check-in
        /// </summary>
        public bool SecondCheckIn { get; set; }

        /// <summary>
        /// Gets or sets the CalledToLocationId
        /// </summary>
        public int CalledToLocationId { get; set; }

        public CheckinUserResidency UserResidency { get; set; }

        #endregion

        public Queue<DemographicStep> DemographicSteps { get; set; }

        bool bCheckDemographicsRoute = true;

        /// <summary>
        /// Both are created here, so UserResidency and DemographicSteps are non-null unless a
        /// caller assigns null later.
        /// </summary>
        public CheckinUser()
        {
            UserResidency = new CheckinUserResidency();
            DemographicSteps = new Queue<DemographicStep>();
        }

        /// <summary>
        /// Gets or sets the HospitalNumber.
        /// </summary>
        public string HospitalNumber { get; set; }

        /// <summary>
        /// Gets a value indicating whether a hospital number is entered in the kiosk.
        /// </summary>
        public bool HospitalNumberRoute
        {
            get
            {
                // Uses IsNullOrEmpty, so a whitespace-only number such as " " still counts as
                // entered.
                return (string.IsNullOrEmpty(HospitalNumber) == false);
            }
        }

        public string NewPostcode { get; set; }

        public bool CheckDemographicsRoute
        {
            get
            {
                // Defaults to true through the field initialiser, so the demographics route is on
                // unless turned off.
                return bCheckDemographicsRoute;
            }
            set
            {
                bCheckDemographicsRoute = value;
            }
        }

        public string TemporaryMobile { get; set; }

        public string Surname { get; set; }

        public bool HiVisRoute { get; set; }
    }
}
