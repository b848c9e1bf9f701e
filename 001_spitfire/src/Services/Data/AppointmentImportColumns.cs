/*
 * Maps each field of an appointment import record to its zero-based column position. It covers
 * columns 0 through 58 with one distinct field per column, 59 in all. The values are public
 * instance fields with initialisers rather than constants, so code holding an instance can change
 * that instance's mapping without affecting others.
 */
namespace Spitfire.Services.Data
{
    public class AppointmentImportColumns
    {
        /// <summary>
        /// Positions are zero-based: NHSNumber reads the first column, and AppointmentDateTime at
        /// 15 reads the sixteenth.
        /// </summary>
        public int NHSNumber = 0;

        public int PatientId = 1;

        public int Title = 2;

        public int Forename = 3;

        public int MiddleName = 4;

        public int Surname = 5;

        public int DateOfBirth = 6;

        public int Sex = 7;

        public int HomeTelephone = 8;

        public int MobilePhone = 9;

        public int GPName = 10;

        public int GPCode = 11;

        public int EthnicGroup = 12;

        public int PostCode = 13;

        public int AppointmentId = 14;

        /// <summary>
        /// Date and time arrive together in one column here, whereas the STGNBSS layout splits them
        /// into AppointmentDate and AppointmentTime.
        /// </summary>
        public int AppointmentDateTime = 15;

        public int ClinicCode = 16;

        public int Consultant = 17;

        public int Specialty = 18;

        public int Barcode = 19;

        public int LocationCode = 20;

        public int Location = 21;

        public int AreaCode = 22;

        public int PatientAddress1 = 23;

        public int PatientAddress2 = 24;

        public int PatientAddress3 = 25;

        public int PatientAddress4 = 26;

        public int Mobile2 = 27;

        public int VisitType = 28;

        public int LastRttStatus = 29;

        public int ReferralRefNo = 30;

        public int PatientPathwayId = 31;

        public int Religion = 32;

        public int MaritalStatus = 33;

        public int NOKName = 34;

        public int NOKAddress1 = 35;

        public int NOKAddress2 = 36;

        public int NOKAddress3 = 37;

        public int NOKAddress4 = 38;

        public int NOKPostcode = 39;

        public int NOKTelNo = 40;

        public int BeforeClinicPreActivity = 41;

        public int PatientAlias = 42;

        public int TransportReq = 43;

        public int IsVulnerable = 44;

        public int Disability = 45;

        public int HospitalNumber = 46;

        public int Interpreter = 47;

        public int ShowDemographicQuestions = 48;

        public int NOKRelation = 49;

        public int PracticeName = 50;

        public int PorterRequired = 51;

        public int LastDemographicCheck = 52;

        public int SourcePAS = 53;

        public int ReceptionAlert = 54;

        public int ReceptionAlertText = 55;

        public int SchoolName = 56;

        public int EmailAddress1 = 57;

        /// <summary>
        /// This is the highest index, so a row needs at least 59 columns for every field to be
        /// readable.
        /// </summary>
        public int VisuallyImpaired = 58;
    }
}
