namespace Spitfire.Configuration.AppointmentImporter
{
    using System.Configuration;

    /// <summary>
    /// Provides access to the appointment importer configuration.
    /// </summary>
    public class AppointmentImporterSection : ConfigurationSection
    {
        #region Constant Fields

        /// <summary>
        /// These names must match the attribute names in the configuration file exactly.
        /// </summary>
        private const string _sourceFolderName = "sourceFolder";
        private const string _sourceType = "sourceType";
        private const string _destinationFolderName = "destinationFolder";
        private const string _timeOfDayName = "timeOfDay";
        private const string _fileTypes = "fileTypes";
        private const string _logFilePath = "logFilePath";
        private const string _enabledName = "enabled";

        #endregion
        
        /// <summary>
        /// Gets where to look for files.
        /// </summary>
        [ConfigurationProperty(_sourceFolderName, IsRequired = true)]
        public string SourceFolder
        {
            get
            {
                return (string)base[_sourceFolderName];
            }
        }

        /// <summary>
        /// Optional, unlike the folder settings, so callers must cope with it being absent.
        /// </summary>
        [ConfigurationProperty(_sourceType, IsRequired = false)]
        public string SourceType
        {
            get
            {
                return (string)base[_sourceType];
            }
        }

        /// <summary>
        /// Gets where to store files once imported.
        /// </summary>
        [ConfigurationProperty(_destinationFolderName, IsRequired = true)]
        public string DestinationFolder
        {
            get
            {
                return (string)base[_destinationFolderName];
            }
        }

        /// <summary>
        /// Gets the time of day to to run (24 hour format).
        /// </summary>
        [ConfigurationProperty(_timeOfDayName, IsRequired = true)]
        public string TimeOfDay
        {
            get
            {
                // Checked on each read rather than at load, so a bad value throws only when
                // TimeOfDay is accessed. The pattern takes one or two hour digits and two minute
                // digits, e.g. "7:30" or "23:05", but checks no ranges, so "99:99" also passes.
                RegexStringValidator timeValidator = new RegexStringValidator("^[0-9]{1,2}:[0-9]{2}$");
                timeValidator.Validate((string)base[_timeOfDayName]);

                return (string)base[_timeOfDayName];
            }
        }

        /// <summary>
        /// Gets the types of files to look for, for example: '.txt' = Text Files, '.txt|.csv' = Text or CSV files.
        /// </summary>
        [ConfigurationProperty(_fileTypes, IsRequired = true)]
        public string FileTypes
        {
            get
            {
                return (string)base[_fileTypes];
            }
        }

        /// <summary>
        /// Gets where to save log files.
        /// </summary>
        [ConfigurationProperty(_logFilePath, IsRequired = true)]
        public string LogFilePath
        {
            get
            {
                return (string)base[_logFilePath];
            }
        }

        /// <summary>
        /// Gets whether the process is enabled.
        /// </summary>
        [ConfigurationProperty(_enabledName, DefaultValue = true)]
        public bool Enabled
        {
            // Defaults to true, so leaving out the enabled attribute leaves the importer running.
            get
            {
                return (bool)base[_enabledName];
            }
        }
    }
}
