/*
 * Gives the column positions for the STGRIS import layout, which covers columns 0 to 12. It has a
 * single address column at 9, and Barcode reuses PatientId's column 0.
 */
namespace Spitfire.Services.Data
{
    public class AppointmentImportColumnsSTGRIS
    {
        public int PatientId = 0;

        public int Title = 1;

        public int Forename = 2;

        public int Surname = 3;

        public int DateOfBirth = 4;

        public int Sex = 5;

        public int HomeTelephone = 6;

        public int MobilePhone = 7;

        public int EthnicGroup = 8;

        public int PatientAddress1 = 9;

        public int PostCode = 10;

        public int AppointmentDateTime = 11;

        public int ClinicCode = 12;

        public int Barcode = 0;
    }
}
