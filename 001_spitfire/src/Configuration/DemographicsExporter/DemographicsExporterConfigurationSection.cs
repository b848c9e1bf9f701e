using System.Configuration;

namespace Spitfire.Configuration.DemographicsExporter
{
    /// <summary>
    /// Represents the configuration section for the demographic exporter.
    /// </summary>
    public class DemographicsExporterConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// These constants are the XML attribute names. Every attribute except enabled is required,
        /// so a missing one fails when the section loads.
        /// </summary>
        private const string _destinationFolderName = "destinationFolder";
        private const string _intervalName = "interval";
        private const string _fileNameFormatName = "fileNameFormat";
        private const string _logFilePathName = "logFilePath";
        private const string _enabledName = "enabled";

        /// <summary>
        /// Gets the full path of the destination folder.
        /// </summary>
        /// <value>The full path.</value>
        [ConfigurationProperty(_destinationFolderName, IsRequired = true)]
        public string DestinationFolder
        {
            // DemographicExporterComponent copies this into
            // DemographicExportSettings.DestinationPath.
            get { return (string)base[_destinationFolderName]; }
        }

        /// <summary>
        /// Gets the interval on how often to check for changes.
        /// </summary>
        [ConfigurationProperty(_intervalName, IsRequired = true)]
        public int Interval
        {
            // The attribute text must parse as an int; other values fail when the section loads.
            get { return (int)base[_intervalName]; }
        }

        /// <summary>
        /// Gets the format of the exported file name.
        /// </summary>
        /// <value>The format of the exported file name.</value>
        [ConfigurationProperty(_fileNameFormatName, IsRequired = true)]
        public string FileNameFormat
        {
            get { return (string)base[_fileNameFormatName]; }
        }

        /// <summary>
        /// Gets the full file path for the exporter log file.
        /// </summary>
        /// <value>The log file path.</value>
        [ConfigurationProperty(_logFilePathName, IsRequired = true)]
        public string LogFilePath
        {
            get { return (string)base[_logFilePathName]; }
        }

        /// <summary>
        /// Gets the boolean value indicating whether the exporter will export or not.
        /// </summary>
        /// <value>boolean value.</value>
        [ConfigurationProperty(_enabledName, DefaultValue = true)]
        public bool Enabled
        {
            // Defaults to true, so the exporter runs unless enabled="false" is set explicitly.
            get { return (bool)base[_enabledName]; }
        }

    }
}
