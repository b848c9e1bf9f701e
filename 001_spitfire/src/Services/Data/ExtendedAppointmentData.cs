/*
 * Carries extra patient, practice, next-of-kin, insurance, dentist and contact-preference values
 * on top of the appointment data it inherits, and has no behaviour of its own. Every property here
 * reads or writes exactly one private field with no validation, trimming or conversion, so
 * whatever a caller stores is returned unchanged. Most flags and audit identifiers are nullable,
 * so a freshly built instance reports null for them when no value was supplied. The two contact
 * preferences are plain bools that start as false. No property is derived from another, so whoever
 * fills the object must keep related values, such as a name and its parts, in step.
 */
using System;

using TrueClarity.Data.Common;

using Spitfire.Services.Assemblers;

namespace Spitfire.Services.Data
{
    /// <summary>
    /// Extends AddAppointmentData, so an instance can be passed wherever the base type is expected.
    /// The members below only add values and override nothing.
    /// </summary>
    public class ExtendedAppointmentData : AddAppointmentData
    {
        /// <summary>
        /// Backing store for BpoutpatId. As a non-nullable int it reads 0 until set, so 0 cannot be
        /// told apart from an unassigned value.
        /// </summary>
        private int _bpoutpatId;
        private string _mobile2;
        private string _natpraccode;
        /// <summary>
        /// Nullable so that three states can be kept: true, false, or null when attendance status
        /// was never supplied.
        /// </summary>
        private bool? _attendClinicStatus;
        private string _practiceAddress5;
        private string _patientAlias;
        /// <summary>
        /// Null means no porter value was supplied, while false is an explicit no; code reading it
        /// must handle all three cases.
        /// </summary>
        private bool? _porter;
        private string _interpreter;
        /// <summary>
        /// The updater identifiers are stored as Guid?, so null stands for no recorded updater. By
        /// contrast, _receptionAlertUpdatedBy and _isVulnerableUpdatedBy hold their updater as a
        /// string.
        /// </summary>
        private Guid? _transportUpdatedBy;
        private Guid? _porterUpdatedBy;
        private Guid? _interpreterUpdatedBy;
        private DateTime? _lastDemographicCheck;
        /// <summary>
        /// The alert flag, its reason and its updater are independent fields. Setting
        /// ReceptionAlert to false does not clear the reason or the updater, so callers must reset
        /// those themselves.
        /// </summary>
        private bool? _receptionAlert;
        private string _receptionAlertReason;
        private string _receptionAlertUpdatedBy;
        private string _schoolName;
        private string _emailAddress1; // This variable is the patients primary email address.
        private bool? _visuallyImpaired;
        private bool? _isWalkin;
        private string _patientNameSuffix;
        /// <summary>
        /// The GP name is kept only as separate parts here, and nothing in this class joins them
        /// into a single display name.
        /// </summary>
        private string _gpSurname;
        private string _gpForename1;
        private string _gpForename2;
        private string _gpPrefix;
        private string _gpSuffix;
        /// <summary>
        /// These descriptions are held as free text rather than codes, and any text assigned is
        /// returned as is.
        /// </summary>
        private string _ethnicGroupDesc;
        private string _religionDesc;
        private string _civilStateDesc;
        private Guid? _visuallyImpairedUpdatedBy;
        private string _isVulnerableUpdatedBy;
        /// <summary>
        /// Next-of-kin name parts are stored separately, and this class has no combined next-of-kin
        /// name field.
        /// </summary>
        private string _nextKinForename1;
        private string _nextKinForename2;
        private string _nextKinSurname;
        private string _nextKinPrefix;
        private string _nextKinSuffix;
        /// <summary>
        /// Insurance details form a flat set of strings, one per address line, and only the
        /// effective date is typed. No field is checked against another, so a plan ID can exist
        /// with no company name.
        /// </summary>
        private string _insurancePlanId;
        private string _insuranceCompanyName;
        private string _insuranceCompanyAddress1;
        private string _insuranceCompanyAddress2;
        private string _insuranceCompanyAddress3;
        private string _insuranceCompanyAddress4;
        private string _insuranceCompanyAddressPostcode;
        private string _insuranceCompanyPhoneNumber;
        /// <summary>
        /// Nullable, so an absent effective date reads as null rather than as a default DateTime.
        /// </summary>
        private DateTime? _insurancePlanEffectiveDate;
        private string _insuranceAuthorizationNumber;
        private string _insurancePolicyNumber;
        private string _patientClass;
        /// <summary>
        /// DentistName sits beside DentistFirstname and DentistSurname with nothing linking them.
        /// Setting the parts leaves DentistName unchanged, and the reverse also holds.
        /// </summary>
        private string _dentistName;
        private string _dentistFirstname;
        private string _dentistSurname;
        private string _dentistCode;
        private string _dentistPreffix;
        private string _dentistSuffix;
        private string _dentistPracticeName;
        /// <summary>
        /// Five dentist address lines plus a postcode, each stored exactly as given.
        /// </summary>
        private string _dentistAddress1;
        private string _dentistAddress2;
        private string _dentistAddress3;
        private string _dentistAddress4;
        private string _dentistAddress5;
        private string _dentistPostcode;
        /// <summary>
        /// Plain bools, so a new instance has both contact preferences set to false until a caller
        /// sets them. Unlike the nullable flags above, unset and false cannot be told apart here.
        /// </summary>
        private bool _contactViaEmail;
        private bool _contactViaSms;

        /// <summary>
        /// Returns 0 for a new instance, which is indistinguishable from an assigned 0.
        /// </summary>
        public int BpoutpatId
        {
            get { return _bpoutpatId; }
            set { _bpoutpatId = value; }
        }

        public string Mobile2
        {
            get { return _mobile2; }
            set { _mobile2 = value; }
        }

        public string Natpraccode
        {
            get { return _natpraccode; }
            set { _natpraccode = value; }
        }

        /// <summary>
        /// Returns null when no status was set, so callers must check HasValue before reading Value
        /// or they risk an InvalidOperationException.
        /// </summary>
        public bool? AttendClinicStatus
        {
            get { return _attendClinicStatus; }
            set { _attendClinicStatus = value; }
        }

        public string PracticeAddress5
        {
            get { return _practiceAddress5; }
            set { _practiceAddress5 = value; }
        }

        public string PatientAlias
        {
            get { return _patientAlias; }
            set { _patientAlias = value; }
        }

        public bool? Porter
        {
            get { return _porter; }
            set { _porter = value; }
        }

        public string Interpreter
        {
            get { return _interpreter; }
            set { _interpreter = value; }
        }

        /// <summary>
        /// The setter accepts null, which clears any recorded updater.
        /// </summary>
        public Guid? TransportUpdatedBy
        {
            get { return _transportUpdatedBy; }
            set { _transportUpdatedBy = value; }
        }
        public Guid? PorterUpdatedBy
        {
            get { return _porterUpdatedBy; }
            set { _porterUpdatedBy = value; }
        }
        public Guid? InterpreterUpdatedBy
        {
            get { return _interpreterUpdatedBy; }
            set { _interpreterUpdatedBy = value; }
        }
        public DateTime? LastDemographicCheck
        {
            get { return _lastDemographicCheck; }
            set { _lastDemographicCheck = value; }
        }
        public bool? ReceptionAlert
        {
            get { return _receptionAlert; }
            set { _receptionAlert = value; }
        }
        public string ReceptionAlertReason
        {
            get { return _receptionAlertReason; }
            set { _receptionAlertReason = value; }
        }
        /// <summary>
        /// Takes a string, unlike the Guid? updater properties, so a value stored here is neither
        /// converted to nor compared with those.
        /// </summary>
        public string ReceptionAlertUpdatedBy
        {
            get { return _receptionAlertUpdatedBy; }
            set { _receptionAlertUpdatedBy = value; }
        }
        public string SchoolName
        {
            get { return _schoolName; }
            set { _schoolName = value; }
        }
        /// <summary>
        /// No format check is made on the value stored here, so an empty or malformed address is
        /// kept as given.
        /// </summary>
        public string EmailAddress1
        {
            get { return _emailAddress1; }
            set { _emailAddress1 = value; }
        }
        /// <summary>
        /// Reads null when no value was supplied, so a true or false here reflects an explicit
        /// assignment.
        /// </summary>
        public bool? VisuallyImpaired
        {
            get { return _visuallyImpaired; }
            set { _visuallyImpaired = value; }
        }
        public bool? IsWalkin
        {
            get { return _isWalkin; }
            set { _isWalkin = value; }
        }
        public string PatientNameSuffix
        {
            get { return _patientNameSuffix; }
            set { _patientNameSuffix = value; }
        }
        public string GpSurname
        {
            get { return _gpSurname; }
            set { _gpSurname = value; }
        }
        public string GpForename1
        {
            get { return _gpForename1; }
            set { _gpForename1 = value; }
        }
        public string GpForename2
        {
            get { return _gpForename2; }
            set { _gpForename2 = value; }
        }
        public string GpPrefix
        {
            get { return _gpPrefix; }
            set { _gpPrefix = value; }
        }
        public string GpSuffix
        {
            get { return _gpSuffix; }
            set { _gpSuffix = value; }
        }
        public string EthnicGroupDesc
        {
            get { return _ethnicGroupDesc; }
            set { _ethnicGroupDesc = value; }
        }
        public string ReligionDesc
        {
            get { return _religionDesc; }
            set { _religionDesc = value; }
        }
        public string CivilStateDesc
        {
            get { return _civilStateDesc; }
            set { _civilStateDesc = value; }
        }
        public Guid? VisuallyImpairedUpdatedBy
        {
            get { return _visuallyImpairedUpdatedBy; }
            set { _visuallyImpairedUpdatedBy = value; }
        }
        /// <summary>
        /// String-typed like ReceptionAlertUpdatedBy, while VisuallyImpairedUpdatedBy just above is
        /// a Guid?, so the same updater may need a different form for each.
        /// </summary>
        public string IsVulnerableUpdatedBy
        {
            get { return _isVulnerableUpdatedBy; }
            set { _isVulnerableUpdatedBy = value; }
        }
        public string NextKinForename1
        {
            get { return _nextKinForename1; }
            set { _nextKinForename1 = value; }
        }
        public string NextKinForename2
        {
            get { return _nextKinForename2; }
            set { _nextKinForename2 = value; }
        }
        public string NextKinSurname
        {
            get { return _nextKinSurname; }
            set { _nextKinSurname = value; }
        }
        public string NextKinPrefix
        {
            get { return _nextKinPrefix; }
            set { _nextKinPrefix = value; }
        }
        public string NextKinSuffix
        {
            get { return _nextKinSuffix; }
            set { _nextKinSuffix = value; }
        }
        public string InsurancePlanId
        {
            get { return _insurancePlanId; }
            set { _insurancePlanId = value; }
        }
        public string InsuranceCompanyName
        {
            get { return _insuranceCompanyName; }
            set { _insuranceCompanyName = value; }
        }
        public string InsuranceCompanyAddress1
        {
            get { return _insuranceCompanyAddress1; }
            set { _insuranceCompanyAddress1 = value; }
        }
        public string InsuranceCompanyAddress2
        {
            get { return _insuranceCompanyAddress2; }
            set { _insuranceCompanyAddress2 = value; }
        }
        public string InsuranceCompanyAddress3
        {
            get { return _insuranceCompanyAddress3; }
            set { _insuranceCompanyAddress3 = value; }
        }
        public string InsuranceCompanyAddress4
        {
            get { return _insuranceCompanyAddress4; }
            set { _insuranceCompanyAddress4 = value; }
        }
        public string InsuranceCompanyAddressPostcode
        {
            get { return _insuranceCompanyAddressPostcode; }
            set { _insuranceCompanyAddressPostcode = value; }
        }
        public string InsuranceCompanyPhoneNumber
        {
            get { return _insuranceCompanyPhoneNumber; }
            set { _insuranceCompanyPhoneNumber = value; }
        }
        /// <summary>
        /// Returns null when no date was set, so date arithmetic must first check for a value.
        /// </summary>
        public DateTime? InsurancePlanEffectiveDate
        {
            get { return _insurancePlanEffectiveDate; }
            set { _insurancePlanEffectiveDate = value; }
        }
        public string InsuranceAuthorizationNumber
        {
            get { return _insuranceAuthorizationNumber; }
            set { _insuranceAuthorizationNumber = value; }
        }
        public string InsurancePolicyNumber
        {
            get { return _insurancePolicyNumber; }
            set { _insurancePolicyNumber = value; }
        }
        public string PatientClass
        {
            get { return _patientClass; }
            set { _patientClass = value; }
        }
        /// <summary>
        /// Setting DentistFirstname or DentistSurname does not change what this returns.
        /// </summary>
        public string DentistName
        {
            get { return _dentistName; }
            set { _dentistName = value; }
        }
        public string DentistFirstname
        {
            get { return _dentistFirstname; }
            set { _dentistFirstname = value; }
        }
        public string DentistSurname
        {
            get { return _dentistSurname; }
            set { _dentistSurname = value; }
        }
        public string DentistCode
        {
            get { return _dentistCode; }
            set { _dentistCode = value; }
        }
        public string DentistPreffix
        {
            get { return _dentistPreffix; }
            set { _dentistPreffix = value; }
        }
        public string DentistSuffix
        {
            get { return _dentistSuffix; }
            set { _dentistSuffix = value; }
        }
        public string DentistPracticeName
        {
            get { return _dentistPracticeName; }
            set { _dentistPracticeName = value; }
        }
        public string DentistAddress1
        {
            get { return _dentistAddress1; }
            set { _dentistAddress1 = value; }
        }
        public string DentistAddress2
        {
            get { return _dentistAddress2; }
            set { _dentistAddress2 = value; }
        }
        public string DentistAddress3
        {
            get { return _dentistAddress3; }
            set { _dentistAddress3 = value; }
        }
        public string DentistAddress4
        {
            get { return _dentistAddress4; }
            set { _dentistAddress4 = value; }
        }
        public string DentistAddress5
        {
            get { return _dentistAddress5; }
            set { _dentistAddress5 = value; }
        }
        public string DentistPostcode
        {
            get { return _dentistPostcode; }
            set { _dentistPostcode = value; }
        }
        /// <summary>
        /// Changing this flag has no effect on EmailAddress1, and an address may be present while
        /// the flag stays false.
        /// </summary>
        public bool ContactViaEmail
        {
            get { return _contactViaEmail; }
            set { _contactViaEmail = value; }
        }
        /// <summary>
        /// Independent of Mobile and Mobile2; no check ties this flag to a number being present.
        /// </summary>
        public bool ContactViaSms
        {
            get { return _contactViaSms; }
            set { _contactViaSms = value; }
        }

    }
}
