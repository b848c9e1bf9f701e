/*
 * Holds one demographic question: its resource key and localized text, the user's current field
 * value and a display form of it, the next step, a column name, and question, patient and user
 * identifiers. It also holds correction-slip and mandatory flags, a question type, and the value
 * the field was changed to. Each property is a plain get/set over a private field. Only Answer
 * starts from a chosen value rather than the type default.
 */
namespace Spitfire.Services.Data
{
    public class DemographicQuestion
    {
        private string _resourceKey;
        public string ResourceKey
        {
            get
            {
                return _resourceKey;
            }
            set
            {
                _resourceKey = value;
            }
        }

        private string _resourceValue;
        public string ResourceValue
        {
            get
            {
                return _resourceValue;
            }
            set
            {
                _resourceValue = value;
            }
        }

        /// <summary>
        /// UserFieldValue, DisplayValue and FieldChangedTo are separate strings; setting one leaves
        /// the others unchanged.
        /// </summary>
        private string _userFieldValue;
        public string UserFieldValue
        {
            get { return _userFieldValue; }
            set { _userFieldValue = value; }
        }

        private string _displayValue;
        public string DisplayValue
        {
            get { return _displayValue; }
            set { _displayValue = value; }
        }

        private string _nextStep;
        public string NextStep
        {
            get { return _nextStep; }
            set { _nextStep = value; }
        }

        /// <summary>
        /// The column name is stored exactly as given; nothing here checks it against any table.
        /// </summary>
        private string _bpoutpatcolumnName;
        public string BpoutpatcolumnName
        {
            get { return _bpoutpatcolumnName; }
            set { _bpoutpatcolumnName = value; }
        }

        /// <summary>
        /// Answer starts as Unanswered instead of the enum's default, so a newly created question
        /// reads as unanswered until a caller sets it.
        /// </summary>
        private DemographicQuestionAnswer _answer = DemographicQuestionAnswer.Unanswered;
        public DemographicQuestionAnswer Answer
        {
            get { return _answer; }
            set { _answer = value; }
        }

        private string _patientId;
        public string PatientId
        {
            get { return _patientId; }
            set { _patientId = value; }
        }

        private string _bpOutpatId;
        public string BpOutpatId
        {
            get { return _bpOutpatId; }
            set { _bpOutpatId = value; }
        }

        private string _questionId;
        public string QuestionId
        {
            get { return _questionId; }
            set { _questionId = value; }
        }

        /// <summary>
        /// ShowInCorrectionSlip and Mandatory both default to false until set.
        /// </summary>
        private bool _showInCorrectionSlip;
        public bool ShowInCorrectionSlip
        {
            get { return _showInCorrectionSlip; }
            set { _showInCorrectionSlip = value; }
        }

        private bool _mandatory;
        public bool Mandatory
        {
            get { return _mandatory; }
            set { _mandatory = value; }
        }

        /// <summary>
        /// The question type has no explicit initial value, so it holds the enum's default until
        /// assigned.
        /// </summary>
        private DemographicQuestionType _demographicQuestionType;
        public DemographicQuestionType DemographicQuestionType
        {
            get { return _demographicQuestionType; }
            set { _demographicQuestionType = value; }
        }

        private string _fieldChangedTo;
        public string FieldChangedTo
        {
            get { return _fieldChangedTo; }
            set { _fieldChangedTo = value; }
        }
    }
}
