/*
 * Holds one patient's details for check-in: names, gender, date of birth, GP and practice details,
 * appointment details, contact numbers, addresses, next of kin, and several flags. Every member is
 * a private field behind a plain get/set accessor, with no validation and no derived values.
 * Strings default to null, ints to 0, bools to false, and AppointmentDate to DateTime.MinValue.
 * Dates and times are kept both as strings (DOBString, AppDate, AppTime, AppDateTime,
 * LastDemographicCheck) and as the DateTime AppointmentDate, and nothing here keeps them
 * consistent.
 */
using System;

namespace Spitfire.Services.Data
{
    public class UserData
    {
        private string _firstname;
        public string Firstname
        {
            get
            {
                return _firstname;
            }
            set
            {
                _firstname = value;
            }
        }

        /// <summary>
        /// Firstname2 is stored apart from Firstname; no property joins the two into a full name.
        /// </summary>
        private string _firstname2;
        public string Firstname2
        {
            get
            {
                return _firstname2;
            }
            set
            {
                _firstname2 = value;
            }
        }

        private string _surname;
        public string Surname
        {
            get
            {
                return _surname;
            }
            set
            {
                _surname = value;
            }
        }

        private string _gender;
        public string Gender
        {
            get
            {
                return _gender;
            }
            set
            {
                _gender = value;
            }
        }

        /// <summary>
        /// The date of birth is kept as text exactly as supplied, with no parsing or format check.
        /// </summary>
        private string _dobString;
        public string DOBString
        {
            get
            {
                return _dobString;
            }
            set
            {
                _dobString = value;
            }
        }

        /// <summary>
        /// NatPracCode, GPName and FullGPCode are independent strings; setting one does not fill or
        /// check the others.
        /// </summary>
        private string _natPracCode;        
        public string NatPracCode
        {
            get
            {
                return _natPracCode;
            }
            set
            {
                _natPracCode = value;
            }
        }

        private string _gpName;        
        public string GPName
        {
            get
            {
                return _gpName;
            }
            set
            {
                _gpName = value;
            }
        }

        private string _fullGpCode;
        public string FullGPCode
        {
            get
            {
                return _fullGpCode;
            }
            set
            {
                _fullGpCode = value;
            }
        }

        private string _ethnicGroup;
        public string EthnicGroup
        {
            get
            {
                return _ethnicGroup;
            }
            set
            {
                _ethnicGroup = value;
            }
        }

        private string _postcode;
        public string Postcode
        {
            get
            {
                return _postcode;
            }
            set
            {
                _postcode = value;
            }
        }

        /// <summary>
        /// AppointmentID and PatientID are strings, unlike the integer ID further down, so any text
        /// is accepted.
        /// </summary>
        private string _appointmentID;
        public string AppointmentID
        {
            get
            {
                return _appointmentID;
            }
            set
            {
                _appointmentID = value;
            }
        }

        private string _patientID;
        public string PatientID
        {
            get
            {
                return _patientID;
            }
            set
            {
                _patientID = value;
            }
        }

        private string _consultant;
        public string Consultant
        {
            get
            {
                return _consultant;
            }
            set
            {
                _consultant = value;
            }
        }       

        private string _speciality;
        public string Speciality
        {
            get
            {
                return _speciality;
            }
            set
            {
                _speciality = value;
            }
        }
       
        private string _clinic;
        public string Clinic
        {
            get
            {
                return _clinic;
            }
            set
            {
                _clinic = value;
            }
        }

        /// <summary>
        /// AppDate, AppTime and AppDateTime are three separate strings; setting AppDate and AppTime
        /// does not update AppDateTime or AppointmentDate.
        /// </summary>
        private string _appDate;
        public string AppDate
        {
            get
            {
                return _appDate;
            }
            set
            {
                _appDate = value;
            }
        }


        private string _appTime;
        public string AppTime
        {
            get
            {
                return _appTime;
            }
            set
            {
                _appTime = value;
            }
        }

        private string _appDateTime;
        public string AppDateTime
        {
            get
            {
                return _appDateTime;
            }
            set
            {
                _appDateTime = value;
            }
        }

        /// <summary>
        /// Services is a plain integer defaulting to 0; nothing here limits its range.
        /// </summary>
        private int _services;
        public int Services
        {
            get
            {
                return _services;
            }
            set
            {
                _services = value;
            }
        }

        private string _telephone;
        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }

        private string _mobile;
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        private string _title;
        public string Title        
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// ID defaults to 0, so an unset ID reads the same as an ID of 0.
        /// </summary>
        private int _id;
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// NewPatient defaults to false until a caller sets it.
        /// </summary>
        private bool _newPatient;
        public bool NewPatient
        {
            get { return _newPatient; }
            set { _newPatient = value; }
        }

        /// <summary>
        /// Demographic updates are held as one string rather than a collection.
        /// </summary>
        private string _demographicUpdates;
        public string DemographicUpdates
        {
            get { return _demographicUpdates; }
            set { _demographicUpdates = value; }
        }

        /// <summary>
        /// AreaCode and LocationCode are independent strings, and LocationCode is separate from the
        /// Location text below.
        /// </summary>
        private string _areaCode;
        public string AreaCode
        {
            get { return _areaCode; }
            set { _areaCode = value; }
        }

        private string _locationCode;
        public string LocationCode
        {
            get { return _locationCode; }
            set { _locationCode = value; }
        }

        /// <summary>
        /// PassedFirstCheckIn defaults to false.
        /// </summary>
        private bool _passedFirstCheckIn;
        public bool PassedFirstCheckIn
        {
            get { return _passedFirstCheckIn; }
            set { _passedFirstCheckIn = value; }
        }

        /// <summary>
        /// CalledToLocationId defaults to 0, so an unset value and a location numbered 0 cannot be
        /// told apart.
        /// </summary>
        private int _calledToLocationId;
        public int CalledToLocationId
        {
            get { return _calledToLocationId; }
            set { _calledToLocationId = value; }
        }

        /// <summary>
        /// The patient's address has three free-text lines here, with the postcode held separately
        /// in Postcode.
        /// </summary>
        private string _address1;
        public string Address1
        {
            get { return _address1; }
            set { _address1 = value; }
        }

        private string _address2;
        public string Address2
        {
            get { return _address2; }
            set { _address2 = value; }
        }

        private string _address3;
        public string Address3
        {
            get { return _address3; }
            set { _address3 = value; }
        }

        private string _disability;
        public string Disability
        {
            get { return _disability; }
            set { _disability = value; }
        }

        /// <summary>
        /// The next-of-kin name, relationship and three address lines are separate strings, with no
        /// postcode field for next of kin.
        /// </summary>
        private string _nextOfKinName;
        public string NextOfKinName
        {
            get { return _nextOfKinName; }
            set { _nextOfKinName = value; }
        }


        private string _nextOfKinRelationship;
        public string NextOfKinRelationship
        {
            get { return _nextOfKinRelationship; }
            set { _nextOfKinRelationship = value; }
        }

        private string _nextOfKinAddress1;
        public string NextOfKinAddress1
        {
            get { return _nextOfKinAddress1; }
            set { _nextOfKinAddress1 = value; }
        }

        private string _nextOfKinAddress2;
        public string NextOfKinAddress2
        {
            get { return _nextOfKinAddress2; }
            set { _nextOfKinAddress2 = value; }
        }

        private string _nextOfKinAddress3;
        public string NextOfKinAddress3
        {
            get { return _nextOfKinAddress3; }
            set { _nextOfKinAddress3 = value; }
        }

        /// <summary>
        /// The practice has a name, four address lines and a separate PracticePostcode, all
        /// independent of the GP fields above.
        /// </summary>
        private string _practiceName;
        public string PracticeName
        {
            get { return _practiceName; }
            set { _practiceName = value; }
        }

        private string _practiceAddressLine1;
        public string PracticeAddressLine1
        {
            get { return _practiceAddressLine1; }
            set { _practiceAddressLine1 = value; }
        }

        private string _practiceAddressLine2;
        public string PracticeAddressLine2
        {
            get { return _practiceAddressLine2; }
            set { _practiceAddressLine2 = value; }
        }

        private string _practiceAddressLine3;
        public string PracticeAddressLine3
        {
            get { return _practiceAddressLine3; }
            set { _practiceAddressLine3 = value; }
        }

        private string _practiceAddressLine4;
        public string PracticeAddressLine4
        {
            get { return _practiceAddressLine4; }
            set { _practiceAddressLine4 = value; }
        }
        private string _practicePostcode;
        public string PracticePostcode
        {
            get { return _practicePostcode; }
            set { _practicePostcode = value; }
        }

        /// <summary>
        /// ShowDemographicQuestions defaults to false until set.
        /// </summary>
        private bool _showDemographicQuestions;
        public bool ShowDemographicQuestions
        {
            get { return _showDemographicQuestions; }
            set { _showDemographicQuestions = value; }
        }

        /// <summary>
        /// The last demographic check is kept as a string, not a DateTime, so no date format is
        /// enforced.
        /// </summary>
        private string _lastDemographicCheck;
        public string LastDemographicCheck
        {
            get { return _lastDemographicCheck; }
            set { _lastDemographicCheck = value; }
        }

        /// <summary>
        /// Interpreter, HighVis and ReceptionAlert are independent flags that each default to
        /// false.
        /// </summary>
        private bool _interpreter;

        public bool Interpreter
        {
            get { return _interpreter; }
            set { _interpreter = value; }
        }

        /// <summary>
        /// Location is free text, stored apart from LocationCode and CalledToLocationId.
        /// </summary>
        private string _location;

        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        private bool _highVis;

        public bool HighVis
        {
            get { return _highVis; }
            set { _highVis = value; }
        }

        private bool _receptionAlert;

        public bool ReceptionAlert
        {
            get { return _receptionAlert; }
            set { _receptionAlert = value; }
        }

        /// <summary>
        /// AppointmentDate is the only DateTime here and defaults to DateTime.MinValue until set;
        /// it is not derived from AppDate, AppTime or AppDateTime.
        /// </summary>
        private DateTime _appointmentDate;
        public DateTime AppointmentDate
        {
            get { return _appointmentDate; }
            set { _appointmentDate = value; }
        }
    }
}
