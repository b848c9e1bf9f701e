/*
 * Carries a check-in state together with a URL, a step number and a shortcut stop number, all as
 * mutable properties with no validation or derived values.
 */
namespace Spitfire.Services.Data
{
    public class CheckinStateData
    {
        private CheckinState _state;
        public CheckinState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        private string _url;
        public string URL
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        /// <summary>
        /// StepNo and ShortCutStopNo both default to 0, and nothing here ties them to each other,
        /// to State or to URL.
        /// </summary>
        private int _stepNo;
        public int StepNo
        {
            get
            {
                return _stepNo;
            }
            set
            {
                _stepNo = value;
            }
        }

        private int _shortCutStopNo;
        public int ShortCutStopNo
        {
            get
            {
                return _shortCutStopNo;
            }
            set
            {
                _shortCutStopNo = value;
            }
        }
    }
}
