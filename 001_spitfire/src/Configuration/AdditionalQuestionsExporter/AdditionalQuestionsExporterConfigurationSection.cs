/*
 * Declares the additional questions export configuration section. Each property reads its
 * attribute through the base indexer using the same constant that names it in
 * ConfigurationProperty, so the two must stay identical. The four required attributes raise a
 * configuration error when missing.
 */
using System.Configuration;

namespace Spitfire.Configuration.AdditionalQuestionsExporter
{
	public class AdditionalQuestionsExporterConfigurationSection : ConfigurationSection
	{
		#region Constants (5)

		private const string _destinationFolderName = "destinationFolder";
		private const string _intervalName = "interval";
		private const string _fileNameFormatName = "fileNameFormat";
		private const string _logFilePathName = "logFilePath";
		private const string _enabledName = "enabled";

		#endregion Constants

		#region Public Properties (5)

		[ConfigurationProperty(_destinationFolderName, IsRequired = true)]
		public string DestinationFolder
		{
			get{ return (string)base[_destinationFolderName]; }
		}

		[ConfigurationProperty(_intervalName, IsRequired = true)]
		public int Interval
		{
			get{ return (int)base[_intervalName]; }
		}

		[ConfigurationProperty(_fileNameFormatName, IsRequired = true)]
		public string FileNameFormat
		{
			get{ return (string)base[_fileNameFormatName]; }
		}

		[ConfigurationProperty(_logFilePathName, IsRequired = true)]
		public string LogFilePath
		{
			get{ return (string)base[_logFilePathName]; }
		}

		/// <summary>
		/// When the enabled attribute is absent, Enabled reads as true.
		/// </summary>
		[ConfigurationProperty(_enabledName, DefaultValue = true)]
		public bool Enabled
		{
			get{ return (bool)base[_enabledName]; }
		}

		#endregion Public Properties
	}
}
