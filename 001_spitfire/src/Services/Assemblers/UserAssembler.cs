/*
 * Turns each row of a query result table into a UserData object by reading named columns through
 * the SqlGuard and DataGuard helpers. GetUsersFromDataTable walks the rows and hands each one to
 * GetUserFromDataRow, which does all of the field mapping. Trim tidies most of the text fields.
 * Every column is read by name, and the DataRow indexer throws for a name the table lacks, so each
 * of these columns must be present except AppointmentDate, which is checked for first.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Spitfire.Services.Data;
using Spitfire.Sql;
using TrueClarity.Data.Common;

namespace Spitfire.Services.Assemblers
{
    public class UserAssembler
    {
        /// <summary>
        /// Uses yield return, so no row is read until the caller enumerates, and each row is mapped
        /// only when it is reached.
        /// </summary>
        public static IEnumerable<UserData> GetUsersFromDataTable(DataTable results)
        {
            foreach (DataRow result in results.Rows)
                yield return GetUserFromDataRow(result);
        }

        /// <summary>
        /// Maps by column name, and several columns go to differently named properties, for example
        /// fname1 to Firstname, sex to Gender, pcode to Postcode and specialty to Speciality.
        /// </summary>
        private static UserData GetUserFromDataRow(DataRow userRow)
        {
            UserData user = new UserData();

            user.AppDate = Trim(SqlGuard.GetSafeString(userRow["AppDate"]));
            user.AppDateTime = Trim(SqlGuard.GetSafeString(userRow["AppDateTime"]));
            user.AppointmentID = Trim(SqlGuard.GetSafeString(userRow["AppointmentID"]));
            user.AppTime = Trim(SqlGuard.GetSafeString(userRow["AppTime"]));
            user.Clinic = Trim(SqlGuard.GetSafeString(userRow["Clinic"]));
            // A non-empty BeforeClinicPreActivity replaces the Clinic value read just above. For
            // example, Clinic "A" with BeforeClinicPreActivity "B" gives Clinic "B". The emptiness
            // test runs on the untrimmed value, so a value of only spaces passes it and is then
            // trimmed to "".
            if (!string.IsNullOrEmpty(SqlGuard.GetSafeString(userRow["BeforeClinicPreActivity"])))
            {
                user.Clinic = Trim(SqlGuard.GetSafeString(userRow["BeforeClinicPreActivity"]));
            }
            user.Consultant = Trim(SqlGuard.GetSafeString(userRow["consultant"]));
            user.DOBString = Trim(SqlGuard.GetSafeString(userRow["dob"]));
            user.EthnicGroup = Trim(SqlGuard.GetSafeString(userRow["EthnicGroup"]));
            user.Firstname = Trim(SqlGuard.GetSafeString(userRow["fname1"]));
            user.Firstname2 = Trim(SqlGuard.GetSafeString(userRow["fname2"]));
            user.GPName = Trim(SqlGuard.GetSafeString(userRow["GPName"]));
            user.FullGPCode = Trim(SqlGuard.GetSafeString(userRow["FullGPCode"]));
            user.Gender = Trim(SqlGuard.GetSafeString(userRow["sex"]));
            // The second argument is the value passed to the helper as the fallback: -1 for ID,
            // and 0 for Services below.
            user.ID = SqlGuard.GetSafeValue(userRow["ID"], -1);
            user.Mobile = Trim(SqlGuard.GetSafeString(userRow["mobile"]));
            user.NatPracCode = Trim(SqlGuard.GetSafeString(userRow["NatPracCode"]));
            user.PatientID = Trim(SqlGuard.GetSafeString(userRow["PatientID"]));
            user.Postcode = Trim(SqlGuard.GetSafeString(userRow["pcode"]));
            user.Services = SqlGuard.GetSafeValue(userRow["Services"], 0);
            user.Speciality = Trim(SqlGuard.GetSafeString(userRow["specialty"]));
            user.Surname = Trim(SqlGuard.GetSafeString(userRow["sname"]));
            user.Telephone = Trim(SqlGuard.GetSafeString(userRow["telephone"]));
            user.Title = Trim(SqlGuard.GetSafeString(userRow["title"]));
            // Only a trimmed value of exactly "N" marks a new patient, because string.Equals is
            // ordinal and case-sensitive, so "n" or "New" give false.
            user.NewPatient = Trim(SqlGuard.GetSafeString(userRow["Visit_Type"])).Equals("N");
            // DemographicUpdates and the three patient address lines are not trimmed, unlike most
            // other fields. AreaCode calls string.Trim directly instead of the null-tolerant Trim
            // helper.
            user.DemographicUpdates = SqlGuard.GetSafeString(userRow["DemographicUpdates"]);
            user.AreaCode = SqlGuard.GetSafeString(userRow["AreaCode"]).Trim();
            // LocationCode is always set to an empty string here and is never read from the row.
            user.LocationCode = "";
            // AttendStatusClinic is read as a number with 0 as the fallback. Any positive value
            // counts as having passed the first check-in, and 0 or a negative value gives false.
            user.PassedFirstCheckIn = DataGuard.GetSafeValue(userRow["AttendStatusClinic"],0)>0;
            user.Address1 = SqlGuard.GetSafeString(userRow["Address1"]);
            user.Address2 = SqlGuard.GetSafeString(userRow["Address2"]);
            user.Address3 = SqlGuard.GetSafeString(userRow["Address3"]);
            user.Disability = Trim(SqlGuard.GetSafeString(userRow["Disability"]));
            user.NextOfKinName = Trim(SqlGuard.GetSafeString(userRow["NextKinName"]));
            user.NextOfKinRelationship = Trim(SqlGuard.GetSafeString(userRow["NextKinRelationship"]));
            user.NextOfKinAddress1 = Trim(SqlGuard.GetSafeString(userRow["NextKinAddress1"]));
            user.NextOfKinAddress2 = Trim(SqlGuard.GetSafeString(userRow["NextKinAddress2"]));
            user.NextOfKinAddress3 = Trim(SqlGuard.GetSafeString(userRow["NextKinAddress3"]));
            user.PracticeName = Trim(SqlGuard.GetSafeString(userRow["PracticeName"]));
            user.PracticeAddressLine1 = Trim(SqlGuard.GetSafeString(userRow["PracticeAddressLine1"]));
            user.PracticeAddressLine2 = Trim(SqlGuard.GetSafeString(userRow["PracticeAddressLine2"]));
            user.PracticeAddressLine3 = Trim(SqlGuard.GetSafeString(userRow["PracticeAddressLine3"]));
            user.PracticeAddressLine4 = Trim(SqlGuard.GetSafeString(userRow["PracticeAddressLine4"]));
            user.PracticePostcode = Trim(SqlGuard.GetSafeString(userRow["PracticePostcode"]));
            user.ShowDemographicQuestions = SqlGuard.GetSafeValue(userRow["ShowDemographicQuestions"], true);
            // Uses the raw column value's ToString, so a DBNull value gives an empty string and
            // any other value gives its default text form.
            user.LastDemographicCheck = userRow["LastDemographicCheck"].ToString();
            // True for any trimmed value other than empty or "0". For example, "Y" or "2" give
            // true, while "", a value of only spaces, or "0" give false.
            if (Trim(SqlGuard.GetSafeString(userRow["Interpreter"])) != string.Empty && Trim(SqlGuard.GetSafeString(userRow["Interpreter"])) != "0")
            {
                user.Interpreter = true;
            }
            else
            {
                user.Interpreter = false;
            }
            user.Location = Trim(SqlGuard.GetSafeString(userRow["Location"]));
            user.HighVis = DataGuard.GetSafeValue(userRow["VisuallyImpaired"], false);
            user.ReceptionAlert = DataGuard.GetSafeValue(userRow["ReceptionAlert"], false);
            // AppointmentDate is optional. It is assigned only when the result set has that
            // column, with DateTime.MinValue passed as the fallback.
            if (userRow.Table.Columns.Contains("AppointmentDate"))
            {
                user.AppointmentDate = SqlGuard.GetUtcDateTime(userRow["AppointmentDate"], DateTime.MinValue);
            }
            return user;
        }

        /// <summary>
        /// Strips leading and trailing whitespace, but returns null or empty input unchanged, so a
        /// null result is still possible.
        /// </summary>
        private static String Trim(String s)
        {
            return (!String.IsNullOrEmpty(s) ? s.Trim() : s);
        }
    }
}
