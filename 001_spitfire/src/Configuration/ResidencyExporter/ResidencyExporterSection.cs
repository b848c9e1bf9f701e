namespace Spitfire.Configuration.ResidencyExporter
{
    using System.Configuration;

    /// <summary>
    /// All properties are required except enabled, which defaults to true.
    /// </summary>
    public class ResidencyExporterSection : ConfigurationSection
    {
        #region Constants and Fields

        // Name of the destination folder.
        private const string _destinationFolderName = "destinationFolder";
        
        //The name the time for which the service should run
        private const string _timeOfDayName = "timeOfDay";

        // Name of the file name format.
        private const string _fileNameFormatName = "fileNameFormat";

        // Name of the log file path.
        private const string _logFilePathName = "logFilePath";

        //The name of the config property that tells us whether the residency export service is enabled
        private const string _enabledName = "enabled";

        #endregion

        #region Public Properties

        [ConfigurationProperty(_destinationFolderName, IsRequired = true)]
        public string DestinationFolder
        {
            get
            {
                return (string)this[_destinationFolderName];
            }
        }

        [ConfigurationProperty(_timeOfDayName, IsRequired = true)]
        public string TimeOfDay
        {
            get
            {
                // Check if the value is matching the desired regex.
                var validator = new RegexStringValidator("^[0-9]{1,2}:[0-9]{2}$");
                // The check runs on every read, not at load, so a bad value such as "7.30" throws
                // ArgumentException only when TimeOfDay is read. It checks shape, not range:
                // "7:30" and "07:30" pass, and so does "99:99".
                validator.Validate((string)this[_timeOfDayName]);

                return (string)this[_timeOfDayName];
            }
        }

        [ConfigurationProperty(_fileNameFormatName, IsRequired = true)]
        public string FileNameFormat
        {
            get
            {
                return (string)this[_fileNameFormatName];
            }
        }

        [ConfigurationProperty(_logFilePathName, IsRequired = true)]
        public string LogFilePath
        {
            get
            {
                return (string)this[_logFilePathName];
            }
        }

        [ConfigurationProperty(_enabledName, DefaultValue = true)]
        public bool Enabled
        {
            get
            {
                return (bool)this[_enabledName];
            }
        }

        #endregion
    }
}
