/*
 * Carries one appointment record and its patient, next-of-kin, GP practice and clinic details as a
 * flat set of settable properties, each stored in its own private field with no validation or
 * conversion. Most values are strings, including DateOfBirth, AppointmentTime and IsVulnerable.
 * The appointment, arrival, update, posting, notes and manual timestamps are DateTime,
 * AttendedStatusClinic is short, Services and Exception are int, and Exported, PDSUpdate and
 * ShowDemographicsQuestions are bool. Properties can be set in any order, and no property reads or
 * changes another, so related values such as AppointmentDate, AppointmentDateTime and
 * AppointmentTime can disagree unless the caller keeps them aligned.
 */
using System;
using Spitfire.Extensions;

namespace Spitfire.Services.Data
{
    /// <summary>
    /// Unset members keep C# defaults: strings are null, the seven DateTime properties are
    /// DateTime.MinValue rather than null, the int and short properties are 0, and the bool flags
    /// are false, so an unset DateTime cannot be told apart from one deliberately set to MinValue.
    /// </summary>
    public class AddAppointmentData
    {
        /// <summary>
        /// NHSNumber and PatientId are separate strings; nothing here checks their format or keeps
        /// them consistent, and HospitalNumber further down is a third independent identifier.
        /// </summary>
        private string _nhsNumber;
        public string NHSNumber
        {
            get { return _nhsNumber; }
            set { _nhsNumber = value; }
        }

        private string _patientId;
        public string PatientId
        {
            get { return _patientId; }
            set { _patientId = value; }
        }

        /// <summary>
        /// Title, the two forenames and Surname are kept separately and no full name is composed,
        /// so display code must join them itself and cope with a null SecondForename.
        /// </summary>
        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _firstForename;
        public string FirstForename
        {
            get { return _firstForename; }
            set { _firstForename = value; }
        }

        private string _secondForename;
        public string SecondForename
        {
            get { return _secondForename; }
            set { _secondForename = value; }
        }

        private string _surname;
        public string Surname
        {
            get { return _surname; }
            set { _surname = value; }
        }

        /// <summary>
        /// Stored as text, not DateTime, so whatever format the caller supplies is kept unparsed,
        /// and comparing or sorting two values compares characters, not calendar order.
        /// </summary>
        private string _dateOfBirth;
        public string DateOfBirth
        {
            get { return _dateOfBirth; }
            set { _dateOfBirth = value; }
        }

        private string _sex;
        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        /// <summary>
        /// TelephoneNumber, MobileNumber and Mobile2Work are three independent strings with no
        /// normalisation, so the same number entered with and without spaces is stored as two
        /// different values.
        /// </summary>
        private string _telephoneNumber;
        public string TelephoneNumber
        {
            get { return _telephoneNumber; }
            set { _telephoneNumber = value; }
        }

        private string _mobileNumber;
        public string MobileNumber
        {
            get { return _mobileNumber; }
            set { _mobileNumber = value; }
        }

        private string _gpName;
        public string GpName
        {
            get { return _gpName; }
            set { _gpName = value; }
        }

        private string _gpCode;
        public string GpCode
        {
            get { return _gpCode; }
            set { _gpCode = value; }
        }

        private string _ethnicGroup;
        public string EthnicGroup
        {
            get { return _ethnicGroup; }
            set { _ethnicGroup = value; }
        }

        /// <summary>
        /// Patient postcode; the patient address lines are AddressLine1 to AddressLine4 further
        /// down, while QasAddressData keeps five lines plus its own Postcode, so a fifth line has
        /// nowhere to go unless the caller merges it.
        /// </summary>
        private string _postcode;
        public string Postcode
        {
            get { return _postcode; }
            set { _postcode = value; }
        }

        /// <summary>
        /// AppointmentDate, AppointmentDateTime and the string AppointmentTime are set
        /// independently; for example, setting AppointmentDateTime on a new object leaves
        /// AppointmentDate at DateTime.MinValue.
        /// </summary>
        private DateTime _appointmentDate;
        public DateTime AppointmentDate
        {
            get { return _appointmentDate; }
            set { _appointmentDate = value; }
        }

        private string _appointmentId;
        public string AppointmentId
        {
            get { return _appointmentId; }
            set { _appointmentId = value; }
        }

        private DateTime _appointmentDateTime;
        public DateTime AppointmentDateTime
        {
            get { return _appointmentDateTime; }
            set { _appointmentDateTime = value; }
        }

        private string _appointmentTime;
        public string AppointmentTime
        {
            get { return _appointmentTime; }
            set { _appointmentTime = value; }
        }

        /// <summary>
        /// Clinic details (ClinicCode, ClinicDay, ClinicPeriod, ClinicType, Location, LocationCode)
        /// are spread across separate strings and none is derived from another.
        /// </summary>
        private string _clinicCode;
        public string ClinicCode
        {
            get { return _clinicCode; }
            set { _clinicCode = value; }
        }

        /// <summary>
        /// Consultant, ConsultantLogin, ConsultantId and Conabbr are four separate strings; setting
        /// one does not fill the others.
        /// </summary>
        private string _consultant;
        public string Consultant
        {
            get { return _consultant; }
            set { _consultant = value; }
        }

        private string _specialty;
        public string Specialty
        {
            get { return _specialty; }
            set { _specialty = value; }
        }

        /// <summary>
        /// A 16-bit value, so it holds -32768 to 32767; assigning an int needs an explicit cast,
        /// and in an unchecked context (short)40000 wraps to -25536.
        /// </summary>
        private short _attendedStatusClinic;
        public short AttendedStatusClinic
        {
            get { return _attendedStatusClinic; }
            set { _attendedStatusClinic = value; }
        }

        /// <summary>
        /// TimeOfArrival is a full DateTime while AppointmentTime is text, so comparing arrival
        /// with the appointment needs the caller to parse AppointmentTime or use
        /// AppointmentDateTime.
        /// </summary>
        private DateTime _timeOfArrival;
        public DateTime TimeOfArrival
        {
            get { return _timeOfArrival; }
            set { _timeOfArrival = value; }
        }

        /// <summary>
        /// DateUpdated, DatePosted, NotesTime and ManualTime are non-nullable, so a blank value
        /// from a source must be mapped to some DateTime before it can be stored.
        /// </summary>
        private DateTime _dateUpdated;
        public DateTime DateUpdated
        {
            get { return _dateUpdated; }
            set { _dateUpdated = value; }
        }

        /// <summary>
        /// Demographic and DemographicUpdate are two independent strings; ShowDemographicsQuestions
        /// is a separate bool and is not set from either.
        /// </summary>
        private string _demographic;
        public string Demographic
        {
            get { return _demographic; }
            set { _demographic = value; }
        }

        private string _barcode;
        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        /// <summary>
        /// Plain int with no range check; negative values are accepted as given.
        /// </summary>
        private int _services;
        public int Services
        {
            get { return _services; }
            set { _services = value; }
        }

        private string _demographicUpdate;
        public string DemographicUpdate
        {
            get { return _demographicUpdate; }
            set { _demographicUpdate = value; }
        }

        private string _locationCode;
        public string LocationCode
        {
            get { return _locationCode; }
            set { _locationCode = value; }
        }

        private string _areaCode;
        public string AreaCode
        {
            get { return _areaCode; }
            set { _areaCode = value; }
        }

        /// <summary>
        /// The backing field is _address1 but the property is AddressLine1, unlike QasAddressData
        /// where Address1 is the property name, so code copying between the two must map each name
        /// by hand.
        /// </summary>
        private string _address1;
        public string AddressLine1
        {
            get { return _address1; }
            set { _address1 = value; }
        }

        private string _address2;
        public string AddressLine2
        {
            get { return _address2; }
            set { _address2 = value; }
        }

        private string _address3;
        public string AddressLine3
        {
            get { return _address3; }
            set { _address3 = value; }
        }

        private string _address4;
        public string AddressLine4
        {
            get { return _address4; }
            set { _address4 = value; }
        }

        /// <summary>
        /// A new object starts with Exported false, so it reads as not exported until a caller sets
        /// it.
        /// </summary>
        private bool _exported;
        public bool Exported
        {
            get { return _exported; }
            set { _exported = value; }
        }

        private string _mobile2Work;
        public string Mobile2Work
        {
            get { return _mobile2Work; }
            set { _mobile2Work = value; }
        }

        private string _clinicDay;
        public string ClinicDay
        {
            get { return _clinicDay; }
            set { _clinicDay = value; }
        }

        private string _clinicPeriod;
        public string ClinicPeriod
        {
            get { return _clinicPeriod; }
            set { _clinicPeriod = value; }
        }

        private string _clinicType;
        public string ClinicType
        {
            get { return _clinicType; }
            set { _clinicType = value; }
        }

        private string _location;
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        private string _visitType;
        public string VisitType
        {
            get { return _visitType; }
            set { _visitType = value; }
        }

        private string _consultantLogin;
        public string ConsultantLogin
        {
            get { return _consultantLogin; }
            set { _consultantLogin = value; }
        }

        private string _consultantId;
        public string ConsultantId
        {
            get { return _consultantId; }
            set { _consultantId = value; }
        }

        private string _conabbr;
        public string Conabbr
        {
            get { return _conabbr; }
            set { _conabbr = value; }
        }

        private DateTime _datePosted;
        public DateTime DatePosted
        {
            get { return _datePosted; }
            set { _datePosted = value; }
        }

        private DateTime _notesTime;
        public DateTime NotesTime
        {
            get { return _notesTime; }
            set { _notesTime = value; }
        }

        private DateTime _manualTime;
        public DateTime ManualTime
        {
            get { return _manualTime; }
            set { _manualTime = value; }
        }

        private string _updatedBy;
        public string UpdatedBy
        {
            get { return _updatedBy; }
            set { _updatedBy = value; }
        }

        /// <summary>
        /// Defaults to false like the other bool flags.
        /// </summary>
        private bool _pdsUpdate;
        public bool PDSUpdate
        {
            get { return _pdsUpdate; }
            set { _pdsUpdate = value; }
        }

        private string _arrivalTicket;
        public string ArrivalTicket
        {
            get { return _arrivalTicket; }
            set { _arrivalTicket = value; }
        }

        /// <summary>
        /// An int named Exception alongside the string ErrorText; they start at 0 and null, and
        /// neither is set from the other.
        /// </summary>
        private int _exception;
        public int Exception
        {
            get { return _exception; }
            set { _exception = value; }
        }

        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }

        private string _lastRttStatus;
        public string LastRTTStatus
        {
            get { return _lastRttStatus; }
            set { _lastRttStatus = value; }
        }

        /// <summary>
        /// ReferralRefNo, PatientPathwayID and LastRTTStatus are stored as given with no format
        /// check.
        /// </summary>
        private string _referralRefNo;
        public string ReferralRefNo
        {
            get { return _referralRefNo; }
            set { _referralRefNo = value; }
        }

        private string _patientPathwayId;
        public string PatientPathwayID
        {
            get { return _patientPathwayId; }
            set { _patientPathwayId = value; }
        }

        /// <summary>
        /// OutcomeForm and OutcomeFormSub are independent strings.
        /// </summary>
        private string _outcomeForm;
        public string OutcomeForm
        {
            get { return _outcomeForm; }
            set { _outcomeForm = value; }
        }

        private string _outcomeFormSub;
        public string OutcomeFormSub
        {
            get { return _outcomeFormSub; }
            set { _outcomeFormSub = value; }
        }

        private string _religion;
        public string Religion
        {
            get { return _religion; }
            set { _religion = value; }
        }

        private string _civilState;
        public string CivilState
        {
            get { return _civilState; }
            set { _civilState = value; }
        }

        /// <summary>
        /// Next-of-kin details follow the same layout as the patient address: four lines, a
        /// postcode and a telephone, each a separate string.
        /// </summary>
        private string _nextKinName;
        public string NextKinName
        {
            get { return _nextKinName; }
            set { _nextKinName = value; }
        }

        private string _nextKinRelationship;
        public string NextKinRelationship
        {
            get { return _nextKinRelationship; }
            set { _nextKinRelationship = value; }
        }

        private string _nextKinAddress1;
        public string NextKinAddress1
        {
            get { return _nextKinAddress1; }
            set { _nextKinAddress1 = value; }
        }

        private string _nextKinAddress2;
        public string NextKinAddress2
        {
            get { return _nextKinAddress2; }
            set { _nextKinAddress2 = value; }
        }

        private string _nextKinAddress3;
        public string NextKinAddress3
        {
            get { return _nextKinAddress3; }
            set { _nextKinAddress3 = value; }
        }

        private string _nextKinAddress4;
        public string NextKinAddress4
        {
            get { return _nextKinAddress4; }
            set { _nextKinAddress4 = value; }
        }

        private string _nextKinPostcode;
        public string NextKinPostcode
        {
            get { return _nextKinPostcode; }
            set { _nextKinPostcode = value; }
        }

        private string _nextKinTelephone;
        public string NextKinTelephone
        {
            get { return _nextKinTelephone; }
            set { _nextKinTelephone = value; }
        }

        private string _ukResidency;
        public string UKResidency
        {
            get { return _ukResidency; }
            set { _ukResidency = value; }
        }

        private string _beforeClinicPreActivity;
        public string BeforeClinicPreActivity
        {
            get { return _beforeClinicPreActivity; }
            set { _beforeClinicPreActivity = value; }
        }

        /// <summary>
        /// InTouchAppointID is a string separate from AppointmentId; nothing links the two.
        /// </summary>
        private string _inTouchAppointId;
        public string InTouchAppointID
        {
            get { return _inTouchAppointId; }
            set { _inTouchAppointId = value; }
        }

        private string _transportReq;
        public string TransportReq
        {
            get { return _transportReq; }
            set { _transportReq = value; }
        }

        /// <summary>
        /// Held as a string rather than bool, so any text, including null or empty, is accepted and
        /// callers must interpret it.
        /// </summary>
        private string _isVulnerable;
        public string IsVulnerable
        {
            get { return _isVulnerable; }
            set { _isVulnerable = value; }
        }

        private string _disability;
        public string Disability
        {
            get { return _disability; }
            set { _disability = value; }
        }

        /// <summary>
        /// Practice name and address (four lines plus PracticeAddressPostcode) are kept apart from
        /// GpName and GpCode; none is derived from the others.
        /// </summary>
        private string _practiceName;
        public string PracticeName
        {
            get { return _practiceName; }
            set { _practiceName = value; }
        }

        private string _practiceAddress1;
        public string PracticeAddress1
        {
            get { return _practiceAddress1; }
            set { _practiceAddress1 = value; }
        }

        private string _practiceAddress2;
        public string PracticeAddress2
        {
            get { return _practiceAddress2; }
            set { _practiceAddress2 = value; }
        }

        private string _practiceAddress3;
        public string PracticeAddress3
        {
            get { return _practiceAddress3; }
            set { _practiceAddress3 = value; }
        }

        private string _practiceAddress4;
        public string PracticeAddress4
        {
            get { return _practiceAddress4; }
            set { _practiceAddress4 = value; }
        }

        private string _practiceAddressPostcode;
        public string PracticeAddressPostcode
        {
            get { return _practiceAddressPostcode; }
            set { _practiceAddressPostcode = value; }
        }

        /// <summary>
        /// Starts false on a new object.
        /// </summary>
        private bool _showDemographicsQuestions;
        public bool ShowDemographicsQuestions
        {
            get { return _showDemographicsQuestions; }
            set { _showDemographicsQuestions = value; }
        }

        /// <summary>
        /// HospitalNumber and SourcePas are plain strings stored without checks.
        /// </summary>
        private string _hospitalNumber;
        public string HospitalNumber
        {
            get { return _hospitalNumber; }
            set { _hospitalNumber = value; }
        }

        private string _sourcePas;
        public string SourcePas
        {
            get { return _sourcePas; }
            set { _sourcePas = value; }
        }

    }
}
