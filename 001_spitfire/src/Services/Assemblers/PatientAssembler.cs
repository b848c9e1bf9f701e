/*
 * Maps patient rows from a query result table into Patient objects. GetPatientsFromDataTable is an
 * iterator, so rows are only read as the caller enumerates, and a bad row throws only when it is
 * reached. Each row goes through GetPatientFromDataRow, which reads named columns as strings and
 * trims most of them through the local Trim helper.
 */
using System.Collections.Generic;
using System.Data;
using Spitfire.Services.Data;
using Spitfire.Sql;
using TrueClarity.Data.Common;

namespace Spitfire.Services.Assemblers
{
	public class PatientAssembler
	{
		public static IEnumerable<Patient> GetPatientsFromDataTable(DataTable results)
		{
			// Because of yield return nothing runs until enumeration, and enumerating the result
			// twice reads the table twice and builds new Patient objects each time.
			foreach(DataRow patientDataRow in results.Rows)
			{
				yield return GetPatientFromDataRow(patientDataRow);
			}
		}

		private static Patient GetPatientFromDataRow(DataRow patientDataRow)
		{
			// PatientId goes through int.Parse, so a DBNull value (which becomes "") or a
			// non-numeric value throws FormatException. Address1 to Address3 are the only text
			// fields left untrimmed, so their padding is kept. The three flag columns are read
			// through DataGuard with false as the default.
			return new Patient
			{
				PatientId = int.Parse(patientDataRow["PatientId"].ToString()),
				DOBString = Trim(patientDataRow["dob"].GetSafeString()),
				Firstname = Trim(patientDataRow["fname1"].GetSafeString()),
				Firstname2 = Trim(patientDataRow["fname2"].GetSafeString()),
				GPName = Trim(patientDataRow["GPName"].GetSafeString()),
				FullGPCode = Trim(patientDataRow["FullGPCode"].GetSafeString()),
				Gender = Trim(patientDataRow["sex"].GetSafeString()),
				Mobile = Trim(patientDataRow["mobile"].GetSafeString()),
				NatPracCode = Trim(patientDataRow["NatPracCode"].GetSafeString()),
				Postcode = Trim(patientDataRow["pcode"].GetSafeString()),
				Surname = Trim(patientDataRow["sname"].GetSafeString()),
				Telephone = Trim(patientDataRow["telephone"].GetSafeString()),
				Title = Trim(patientDataRow["title"].GetSafeString()),
				Address1 = patientDataRow["Address1"].GetSafeString(),
				Address2 = patientDataRow["Address2"].GetSafeString(),
				Address3 = patientDataRow["Address3"].GetSafeString(),
				Disability = Trim(patientDataRow["Disability"].GetSafeString()),
				NextOfKinName = Trim(patientDataRow["NextKinName"].GetSafeString()),
				NextOfKinRelationship = Trim(patientDataRow["NextKinRelationship"].GetSafeString()),
				NextOfKinAddress1 = Trim(patientDataRow["NextKinAddress1"].GetSafeString()),
				NextOfKinAddress2 = Trim(patientDataRow["NextKinAddress2"].GetSafeString()),
				NextOfKinAddress3 = Trim(patientDataRow["NextKinAddress3"].GetSafeString()),
				PracticeName = Trim(patientDataRow["PracticeName"].GetSafeString()),
				PracticeAddressLine1 = Trim(patientDataRow["PracticeAddressLine1"].GetSafeString()),
				PracticeAddressLine2 = Trim(patientDataRow["PracticeAddressLine2"].GetSafeString()),
				PracticeAddressLine3 = Trim(patientDataRow["PracticeAddressLine3"].GetSafeString()),
				PracticeAddressLine4 = Trim(patientDataRow["PracticeAddressLine4"].GetSafeString()),
				PracticePostcode = Trim(patientDataRow["PracticePostcode"].GetSafeString()),
				HighVis = DataGuard.GetSafeValue<bool>(patientDataRow["VisuallyImpaired"], false),
				EmailAddress1 = Trim(patientDataRow["EmailAddress1"].GetSafeString()),
				ContactViaEmail = DataGuard.GetSafeValue<bool>(patientDataRow["ContactViaEmail"], false),
				ContactViaSms = DataGuard.GetSafeValue<bool>(patientDataRow["ContactViaSms"], false)
			};
		}

		/// <summary>
		/// Returns null and empty strings unchanged and otherwise strips leading and trailing
		/// whitespace, so " SW1 " becomes "SW1" and a string of only spaces becomes empty.
		/// </summary>
		private static string Trim(string s)
		{
			return !string.IsNullOrEmpty(s) ? s.Trim() : s;
		}
	}
}
