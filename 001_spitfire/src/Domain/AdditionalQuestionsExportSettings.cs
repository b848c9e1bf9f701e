/*
 * Holds five export settings in plain properties, with no logic or validation. Until they are set,
 * the strings are null, Interval is 0 and Enabled is false.
 */
namespace Spitfire.Domain
{
    public class AdditionalQuestionsExportSettings
    {
        #region Public Properties
        private string _destinationPath;
        public string DestinationPath
        {
            get
            {
                return this._destinationPath;
            }
            set
            {
                this._destinationPath = value;
            }
        }

        /// <summary>
        /// The format text is kept as given; nothing here checks that it is valid.
        /// </summary>
        private string _fileNameFormat;
        public string FileNameFormat
        {
            get
            {
                return this._fileNameFormat;
            }
            set
            {
                this._fileNameFormat = value;
            }
        }

        /// <summary>
        /// No range check is applied, and the unit is not defined here; the value stays 0 until it
        /// is set.
        /// </summary>
        private int _interval;
        public int Interval
        {
            get
            {
                return this._interval;
            }
            set
            {
                this._interval = value;
            }
        }

        private bool _enabled;
        public bool Enabled
        {
            get
            {
                return this._enabled;
            }
            set
            {
                this._enabled = value;
            }
        }

        /// <summary>
        /// Kept separate from DestinationPath, so the log and the exported files can go to
        /// different places.
        /// </summary>
        private string _logFilePath;
        public string LogFilePath
        {
            get
            {
                return this._logFilePath;
            }
            set
            {
                this._logFilePath = value;
            }
        }
        #endregion
    }
}
