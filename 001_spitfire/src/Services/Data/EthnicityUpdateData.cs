/*
 * Carries a patient's id, name and ethnicity for an update; PatientName reads and writes the _name
 * field.
 */
namespace Spitfire.Services.Data
{
	public class EthnicityUpdateData
	{
		private string _patientId;
		private string _name;
		private string _ethnicity;

		public string PatientId { get { return _patientId; } set { _patientId = value; } }
		public string PatientName { get { return _name; } set { _name = value; } }
		public string Ethnicity { get { return _ethnicity; } set { _ethnicity = value; } }
	}
}
