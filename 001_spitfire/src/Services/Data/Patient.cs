/*
 * Holds one patient's identity, address, GP practice, next-of-kin and contact-preference details
 * as a plain data object. Each property reads or writes a single private field with no validation
 * or conversion, so values are returned exactly as stored. Every field is non-nullable or a
 * reference type, so an unset int reads as 0, an unset string as null and an unset bool as false.
 */
using TrueClarity.Data.Common;

using Spitfire.Services.Assemblers;

namespace Spitfire.Services.Data
{
    /// <summary>
    /// Keeps the GP and next-of-kin names as one string each, whereas ExtendedAppointmentData
    /// splits them into parts. Nothing here converts between the two forms, so anyone copying
    /// values across must combine or split them.
    /// </summary>
    public class Patient
    {

        /// <summary>
        /// _patientId is an int that reads 0 until set. _pasPatientId is a separate string
        /// identifier, and neither is derived from the other.
        /// </summary>
        private int _patientId;
        private string _pasPatientId;
        private string _title;
        private string _firstname;
        private string _firstname2;
        private string _surname;
        /// <summary>
        /// The date of birth is held as text, and no parsing happens here, so any format, or an
        /// invalid date, is kept and returned unchanged.
        /// </summary>
        private string _dobString;
        private string _gender;
        private string _telephone;
        private string _mobile;
        /// <summary>
        /// The practice code, GP name and full GP code are independent fields. Setting one does not
        /// fill in or check the others.
        /// </summary>
        private string _natPracCode;
        private string _gpName;
        private string _fullGpCode;
        private string _address1;
        private string _address2;
        private string _address3;
        private string _postcode;
        private string _nextOfKinName;
        private string _nextOfKinRelationship;
        /// <summary>
        /// These backing fields use a nok prefix, while their properties are named
        /// NextOfKinAddress1 to NextOfKinAddress3.
        /// </summary>
        private string _nokAddress1;
        private string _nokAddress2;
        private string _nokAddress3;
        private string _disability;
        /// <summary>
        /// The practice has four address lines plus a postcode, one line more than the patient
        /// address fields above.
        /// </summary>
        private string _practiceName;
        private string _practiceAddressLine1;
        private string _practiceAddressLine2;
        private string _practiceAddressLine3;
        private string _practiceAddressLine4;
        private string _practicePostcode;
        /// <summary>
        /// Plain bools, so a new instance reports false for NewPatient, HighVis and both contact
        /// preferences until they are set. Unset and false cannot be told apart.
        /// </summary>
        private bool _newPatient;
        private bool _highVis;
        private string _emailAddress1; // This variable is the patients primary email address.
        private bool _contactViaEmail;
        private bool _contactViaSms;

        /// <summary>
        /// Returns 0 for a new instance, and the class does not tell that apart from an assigned id
        /// of 0.
        /// </summary>
        public int PatientId
        {
            get { return _patientId; }
            set { _patientId = value; }
        }

        public string PasPatientId
        {
            get { return _pasPatientId; }
            set { _pasPatientId = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Firstname
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        public string Firstname2
        {
            get { return _firstname2; }
            set { _firstname2 = value; }
        }

        public string Surname
        {
            get { return _surname; }
            set { _surname = value; }
        }

        /// <summary>
        /// Returns the stored text only. Callers that need a DateTime must parse it themselves and
        /// handle a parse failure.
        /// </summary>
        public string DOBString
        {
            get { return _dobString; }
            set { _dobString = value; }
        }

        public string Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }

        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string NatPracCode
        {
            get { return _natPracCode; }
            set { _natPracCode = value; }
        }

        public string GPName
        {
            get { return _gpName; }
            set { _gpName = value; }
        }

        public string FullGPCode
        {
            get { return _fullGpCode; }
            set { _fullGpCode = value; }
        }

        public string Address1
        {
            get { return _address1; }
            set { _address1 = value; }
        }

        public string Address2
        {
            get { return _address2; }
            set { _address2 = value; }
        }

        public string Address3
        {
            get { return _address3; }
            set { _address3 = value; }
        }

        public string Postcode
        {
            get { return _postcode; }
            set { _postcode = value; }
        }

        public string NextOfKinName
        {
            get { return _nextOfKinName; }
            set { _nextOfKinName = value; }
        }

        public string NextOfKinRelationship
        {
            get { return _nextOfKinRelationship; }
            set { _nextOfKinRelationship = value; }
        }

        /// <summary>
        /// Reads and writes _nokAddress1; the property and field names differ, but both refer to
        /// the same value.
        /// </summary>
        public string NextOfKinAddress1
        {
            get { return _nokAddress1; }
            set { _nokAddress1 = value; }
        }

        public string NextOfKinAddress2
        {
            get { return _nokAddress2; }
            set { _nokAddress2 = value; }
        }

        public string NextOfKinAddress3
        {
            get { return _nokAddress3; }
            set { _nokAddress3 = value; }
        }

        public string Disability
        {
            get { return _disability; }
            set { _disability = value; }
        }

        public string PracticeName
        {
            get { return _practiceName; }
            set { _practiceName = value; }
        }

        public string PracticeAddressLine1
        {
            get { return _practiceAddressLine1; }
            set { _practiceAddressLine1 = value; }
        }

        public string PracticeAddressLine2
        {
            get { return _practiceAddressLine2; }
            set { _practiceAddressLine2 = value; }
        }

        public string PracticeAddressLine3
        {
            get { return _practiceAddressLine3; }
            set { _practiceAddressLine3 = value; }
        }

        public string PracticeAddressLine4
        {
            get { return _practiceAddressLine4; }
            set { _practiceAddressLine4 = value; }
        }

        public string PracticePostcode
        {
            get { return _practicePostcode; }
            set { _practicePostcode = value; }
        }

        /// <summary>
        /// No logic sets this from other fields, so it stays false unless a caller assigns it.
        /// </summary>
        public bool NewPatient
        {
            get { return _newPatient; }
            set { _newPatient = value; }
        }

        public bool HighVis
        {
            get { return _highVis; }
            set { _highVis = value; }
        }

        public string EmailAddress1
        {
            get { return _emailAddress1; }
            set { _emailAddress1 = value; }
        }

        /// <summary>
        /// Independent of EmailAddress1: no check ties this flag to an address being present, so it
        /// may be true while the address is null.
        /// </summary>
        public bool ContactViaEmail
        {
            get { return _contactViaEmail; }
            set { _contactViaEmail = value; }
        }

        public bool ContactViaSms
        {
            get { return _contactViaSms; }
            set { _contactViaSms = value; }
        }
    }
}
