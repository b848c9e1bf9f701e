/*
 * Reads and writes patient records through stored procedures that SqlManager prepares.
 * UpdatePatient copies every field of an ExtendedAppointmentData onto the named parameters of the
 * update procedure and runs it. The two public GetPatient overloads each pass one identifier and
 * leave the other null, then route to the private overload, which runs the select procedure, maps
 * the rows through PatientAssembler and returns the first patient or null. Every call creates its
 * own SqlManager, so no connection or state is kept on the service between calls.
 */
using System.Linq;
using Spitfire.Services.Assemblers;
using Spitfire.Services.Data;
using Spitfire.Sql;
using Spitfire.Services.Contracts;

namespace Spitfire.Services.Implementations
{
    public class PatientService : IPatientService
    {
        /// <summary>
        /// Sends one patient's full demographic, next-of-kin, GP, dentist, insurance and contact
        /// details in a single stored procedure call.
        /// </summary>
        public void UpdatePatient(ExtendedAppointmentData extendedAppointmentData)
        {

            // Uses the default database from configuration; a fresh manager per call means nothing
            // is shared with GetPatient.
            var manager = new SqlManager();
            // GetProcedure has already reset every parameter to DBNull, so any parameter the
            // procedure declares but this method does not set goes to the database as NULL.
            var procedure = manager.GetProcedure("anywhere_Patient_UpdateCommand");


            // Each assignment goes through SqlProcedure's indexer to Database.SetParameterValue,
            // so every key must name a parameter the procedure declares; these keys carry no "@"
            // prefix, unlike those in the private GetPatient.
            procedure["NhsNumber"] = extendedAppointmentData.NHSNumber;
            procedure["PasPatientId"] = extendedAppointmentData.PatientId;
            procedure["Title"] = extendedAppointmentData.Title;
            procedure["fname1"] = extendedAppointmentData.FirstForename;
            procedure["fname2"] = extendedAppointmentData.SecondForename;
            procedure["sname"] = extendedAppointmentData.Surname;
            procedure["PatientNameSuffix"] = extendedAppointmentData.PatientNameSuffix;
            // DateOfBirth is passed as the object it holds, with no formatting or conversion here.
            procedure["dob"] = extendedAppointmentData.DateOfBirth;
            procedure["Sex"] = extendedAppointmentData.Sex;
            procedure["Telephone"] = extendedAppointmentData.TelephoneNumber;
            procedure["Mobile1"] = extendedAppointmentData.MobileNumber;
            procedure["Mobile2"] = extendedAppointmentData.Mobile2;
            // Parameter names do not always match the property names, as here and for FullGPCode,
            // GPPrefix and the practice address lines, so renaming either side needs checking
            // against this list.
            procedure["natpraccode"] = extendedAppointmentData.Natpraccode; 
            procedure["GPName"] = extendedAppointmentData.GpName;
            procedure["GPSurname"] = extendedAppointmentData.GpSurname;
            procedure["GPForename1"] = extendedAppointmentData.GpForename1;

            procedure["GPForename2"] = extendedAppointmentData.GpForename2;
            procedure["GPPrefix"] = extendedAppointmentData.GpPrefix;
            procedure["GPSuffix"] = extendedAppointmentData.GpSuffix;
            procedure["FullGPCode"] = extendedAppointmentData.GpCode;
            // Code and description are sent as a pair, as are religion and civil state below, so
            // both halves must be filled together to stay consistent.
            procedure["EthnicGroup"] = extendedAppointmentData.EthnicGroup;
            procedure["EthnicGroup_Desc"] = extendedAppointmentData.EthnicGroupDesc;
            procedure["Address1"] = extendedAppointmentData.AddressLine1;
            procedure["Address2"] = extendedAppointmentData.AddressLine2;
            procedure["Address3"] = extendedAppointmentData.AddressLine3;
            procedure["Address4"] = extendedAppointmentData.AddressLine4;
            procedure["pcode"] = extendedAppointmentData.Postcode;
            procedure["Barcode"] = extendedAppointmentData.Barcode;
            procedure["Mobile2Work"] = extendedAppointmentData.Mobile2Work;
            procedure["Religion"] = extendedAppointmentData.Religion;
            procedure["Religion_Desc"] = extendedAppointmentData.ReligionDesc;
            procedure["CivilState"] = extendedAppointmentData.CivilState;
            procedure["CivilState_Desc"] = extendedAppointmentData.CivilStateDesc;
            procedure["NextKinName"] = extendedAppointmentData.NextKinName;
            procedure["NextKinRelationship"] = extendedAppointmentData.NextKinRelationship;
            procedure["NextKinAddress1"] = extendedAppointmentData.NextKinAddress1;
            procedure["NextKinAddress2"] = extendedAppointmentData.NextKinAddress2;
            procedure["NextKinAddress3"] = extendedAppointmentData.NextKinAddress3;
            procedure["NextKinAddress4"] = extendedAppointmentData.NextKinAddress4;
            procedure["NextKinPostcode"] = extendedAppointmentData.NextKinPostcode;
            procedure["NextKinTelephone"] = extendedAppointmentData.NextKinTelephone;
            // Flags such as UKResidency, Disability and IsVulnerable are passed unchanged in
            // whatever type the data object holds.
            procedure["UKResidency"] = extendedAppointmentData.UKResidency;
            procedure["Disability"] = extendedAppointmentData.Disability;
            procedure["PracticeName"] = extendedAppointmentData.PracticeName;
            procedure["PracticeAddressLine1"] = extendedAppointmentData.PracticeAddress1;
            procedure["PracticeAddressLine2"] = extendedAppointmentData.PracticeAddress2;
            procedure["PracticeAddressLine3"] = extendedAppointmentData.PracticeAddress3;
            procedure["PracticeAddressLine4"] = extendedAppointmentData.PracticeAddress4;
            procedure["PracticeAddressLine5"] = extendedAppointmentData.PracticeAddress5;
            procedure["PracticePostcode"] = extendedAppointmentData.PracticeAddressPostcode;
            procedure["HospitalNumber"] = extendedAppointmentData.HospitalNumber;
            procedure["PatientAlias"] = extendedAppointmentData.PatientAlias;
            procedure["IsVulnerable"] = extendedAppointmentData.IsVulnerable;
            procedure["SchoolName"] = extendedAppointmentData.SchoolName;
            procedure["EmailAddress1"] = extendedAppointmentData.EmailAddress1;
            procedure["VisuallyImpaired"] = extendedAppointmentData.VisuallyImpaired;
            // Each audit value travels with its own flag, so the flag and its updated-by value
            // should change together.
            procedure["VisuallyImpairedUpdatedBy"] = extendedAppointmentData.VisuallyImpairedUpdatedBy;
            procedure["IsVulnerableUpdatedBy"] = extendedAppointmentData.IsVulnerableUpdatedBy;
            procedure["NextKinForename1"] = extendedAppointmentData.NextKinForename1;
            procedure["NextKinForename2"] = extendedAppointmentData.NextKinForename2;
            procedure["NextKinSurname"] = extendedAppointmentData.NextKinSurname;
            procedure["NextKinPrefix"] = extendedAppointmentData.NextKinPrefix;
            procedure["NextKinSuffix"] = extendedAppointmentData.NextKinSuffix;
            // The insurance parameters use underscore names, so InsuranceCompanyAddress1 maps to
            // InsuranceCompanyAddress_1 and so on through the postcode.
            procedure["InsurancePlanId"] = extendedAppointmentData.InsurancePlanId;
            procedure["InsuranceCompanyName"] = extendedAppointmentData.InsuranceCompanyName;
            procedure["InsuranceCompanyAddress_1"] = extendedAppointmentData.InsuranceCompanyAddress1;
            procedure["InsuranceCompanyAddress_2"] = extendedAppointmentData.InsuranceCompanyAddress2;
            procedure["InsuranceCompanyAddress_3"] = extendedAppointmentData.InsuranceCompanyAddress3;
            procedure["InsuranceCompanyAddress_4"] = extendedAppointmentData.InsuranceCompanyAddress4;
            procedure["InsuranceCompanyAddress_Postcode"] = extendedAppointmentData.InsuranceCompanyAddressPostcode;
            procedure["InsuranceCompanyPhoneNumber"] = extendedAppointmentData.InsuranceCompanyPhoneNumber;
            procedure["InsurancePlanEffectiveDate"] = extendedAppointmentData.InsurancePlanEffectiveDate;
            procedure["InsuranceAuthorizationNumber"] = extendedAppointmentData.InsuranceAuthorizationNumber;
            procedure["InsurancePolicyNumber"] = extendedAppointmentData.InsurancePolicyNumber;
            procedure["PatientClass"] = extendedAppointmentData.PatientClass;

            // Dentist fields follow the same pattern as the GP fields, with DentistPreffix passed
            // under that exact name on both sides.
            procedure["DentistName"] = extendedAppointmentData.DentistName;
            procedure["DentistFirstname"] = extendedAppointmentData.DentistFirstname;
            procedure["DentistSurname"] = extendedAppointmentData.DentistSurname;
            procedure["DentistCode"] = extendedAppointmentData.DentistCode;
            procedure["DentistPreffix"] = extendedAppointmentData.DentistPreffix;
            procedure["DentistSuffix"] = extendedAppointmentData.DentistSuffix;
            procedure["DentistPracticeName"] = extendedAppointmentData.DentistPracticeName;
            procedure["DentistAddress1"] = extendedAppointmentData.DentistAddress1;
            procedure["DentistAddress2"] = extendedAppointmentData.DentistAddress2;
            procedure["DentistAddress3"] = extendedAppointmentData.DentistAddress3;
            procedure["DentistAddress4"] = extendedAppointmentData.DentistAddress4;
            procedure["DentistAddress5"] = extendedAppointmentData.DentistAddress5;
            procedure["DentistPostcode"] = extendedAppointmentData.DentistPostcode;

            // Contact preferences for email and SMS are the last values set before the call runs.
            procedure["ContactViaEmail"] = extendedAppointmentData.ContactViaEmail;
            procedure["ContactViaSms"] = extendedAppointmentData.ContactViaSms;

            // SqlProcedure.ExecuteNonQuery returns nothing, so the caller cannot tell from here
            // how many rows the update touched.
            procedure.ExecuteNonQuery();
        }

        /// <summary>
        /// Looks up by the PAS patient identifier string, leaving the numeric id null.
        /// </summary>
        public Patient GetPatient(string pasPatientId)
        {
            return GetPatient(null, pasPatientId);
        }

        /// <summary>
        /// Looks up by the numeric patient id, leaving the PAS identifier null.
        /// </summary>
        public Patient GetPatient(int patientId)
        {
            return GetPatient(patientId, null);
        }

        /// <summary>
        /// Exactly one of the two identifiers carries a value when called from the public
        /// overloads; both are always written to the procedure.
        /// </summary>
        private Patient GetPatient(int? patientId, string pasPatientId)
        {
            var manager = new SqlManager();
            var procedure = manager.GetProcedure("anywhere_Patient_SelectCommand");

            // These keys include the "@" prefix, unlike the keys in UpdatePatient.
            procedure["@PatientId"] = patientId;
            procedure["@PasPatientId"] = pasPatientId;

            // Only the first result table is read; any further result sets the procedure returns
            // are dropped.
            var results = procedure.ExecuteTable();

            // An empty table returns null at once without calling the assembler.
            if (results.Rows.Count > 0)
            {
                var patients = PatientAssembler.GetPatientsFromDataTable(results);
                // With several matching rows only the first mapped patient is returned;
                // FirstOrDefault also gives null if the assembler yields no patients.
                return patients.FirstOrDefault();
            }
            return null;
        }
    }
}
