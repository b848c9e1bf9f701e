/*
 * Carries one export row, holding its own id, a patient id and an array of column values, each
 * settable without validation.
 */
namespace Spitfire.Services.Data
{
    public class CsvExportRow
    {
        private string _id;

        private string _patientId;

        /// <summary>
        /// Values stays null until it is assigned.
        /// </summary>
        private string[] _values;

        public string Id 
        {
            get => this._id;
            set => this._id = value;
        }

        public string PatientId 
        {
            get => this._patientId;
            set => this._patientId = value;
        }

        public string[] Values 
        {
            get => this._values;
            set => this._values = value;
        }
    }
}
