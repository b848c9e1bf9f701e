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
			foreach(DataRow patientDatRow in results.Rows)
			{
				yield return GetPatientFromDataRow(patientDatRow);
			}
		}

		private static Patient GetPatientFromDataRow(DataRow patientDatRow)
		{
			return new Patient
			{
				PatientId = int.Parse(patientDatRow["PatientId"].ToString()),
				DOBString = Trim(patientDatRow["dob"].GetSafeString()),
				Firstname = Trim(patientDatRow["fname1"].GetSafeString()),
				Firstname2 = Trim(patientDatRow["fname2"].GetSafeString()),
				GPName = Trim(patientDatRow["GPName"].GetSafeString()),
				FullGPCode = Trim(patientDatRow["FullGPCode"].GetSafeString()),
				Gender = Trim(patientDatRow["sex"].GetSafeString()),
				Mobile = Trim(patientDatRow["mobile"].GetSafeString()),
				NatPracCode = Trim(patientDatRow["NatPracCode"].GetSafeString()),
				Postcode = Trim(patientDatRow["pcode"].GetSafeString()),
				Surname = Trim(patientDatRow["sname"].GetSafeString()),
				Telephone = Trim(patientDatRow["telephone"].GetSafeString()),
				Title = Trim(patientDatRow["title"].GetSafeString()),
				Address1 = patientDatRow["Address1"].GetSafeString(),
				Address2 = patientDatRow["Address2"].GetSafeString(),
				Address3 = patientDatRow["Address3"].GetSafeString(),
				Disability = Trim(patientDatRow["Disability"].GetSafeString()),
				NextOfKinName = Trim(patientDatRow["NextKinName"].GetSafeString()),
				NextOfKinRelationship = Trim(patientDatRow["NextKinRelationship"].GetSafeString()),
				NextOfKinAddress1 = Trim(patientDatRow["NextKinAddress1"].GetSafeString()),
				NextOfKinAddress2 = Trim(patientDatRow["NextKinAddress2"].GetSafeString()),
				NextOfKinAddress3 = Trim(patientDatRow["NextKinAddress3"].GetSafeString()),
				PracticeName = Trim(patientDatRow["PracticeName"].GetSafeString()),
				PracticeAddressLine1 = Trim(patientDatRow["PracticeAddressLine1"].GetSafeString()),
				PracticeAddressLine2 = Trim(patientDatRow["PracticeAddressLine2"].GetSafeString()),
				PracticeAddressLine3 = Trim(patientDatRow["PracticeAddressLine3"].GetSafeString()),
				PracticeAddressLine4 = Trim(patientDatRow["PracticeAddressLine4"].GetSafeString()),
				PracticePostcode = Trim(patientDatRow["PracticePostcode"].GetSafeString()),
				HighVis = DataGuard.GetSafeValue<bool>(patientDatRow["VisuallyImpaired"], false),
				EmailAddress1 = Trim(patientDatRow["EmailAddress1"].GetSafeString()),
				ContactViaEmail = DataGuard.GetSafeValue<bool>(patientDatRow["ContactViaEmail"], false),
				ContactViaSms = DataGuard.GetSafeValue<bool>(patientDatRow["ContactViaSms"], false)
			};
		}

		private static string Trim(string s)
		{
			return !string.IsNullOrEmpty(s) ? s.Trim() : s;
		}
	}
}
