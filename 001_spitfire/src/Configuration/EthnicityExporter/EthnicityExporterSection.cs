/*
 * Binds the ethnicity exporter's configuration element to typed properties. It has the same shape
 * as the arrival exporter section, but uses a time of day in place of an interval. Missing
 * required attributes raise a configuration error, and Enabled defaults to true.
 */
using System.Configuration;

namespace Spitfire.Configuration.EthnicityExporter
{
    public class EthnicityExporterSection : ConfigurationSection
    {
        private const string _destinationFolderName = "destinationFolder";
        private const string _timeOfDayName = "timeOfDay";
        private const string _fileNameFormatName = "fileNameFormat";
        private const string _logFilePathName = "logFilePath";
        private const string _enabledName = "enabled";

        [ConfigurationProperty(_destinationFolderName, IsRequired = true)]
        public string DestinationFolder
        {
            get { return (string)base[_destinationFolderName]; }
        }

        [ConfigurationProperty(_timeOfDayName, IsRequired = true)]
        public string TimeOfDay
        {
            get
            {
                // The time is checked on every read, not at load. The pattern allows one or two
                // digits, a colon and two digits, so 7:30 and 23:45 pass, while 0730 or 7:3 make
                // Validate throw an ArgumentException to the caller.
                var validator = new RegexStringValidator("^[0-9]{1,2}:[0-9]{2}$");
                validator.Validate((string)base[_timeOfDayName]);
                return (string)base[_timeOfDayName];
            }
        }

        [ConfigurationProperty(_fileNameFormatName, IsRequired = true)]
        public string FileNameFormat
        {
            get { return (string)base[_fileNameFormatName]; }
        }

        [ConfigurationProperty(_logFilePathName, IsRequired = true)]
        public string LogFilePath
        {
            get { return (string)base[_logFilePathName]; }
        }

        [ConfigurationProperty(_enabledName, DefaultValue = true, IsRequired = false)]
        public bool Enabled
        {
            get { return (bool)base[_enabledName]; }
        }
    }
}
