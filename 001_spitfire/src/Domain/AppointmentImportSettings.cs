/*
 * Holds appointment import options as plain read-write properties with no validation. Every string
 * starts as null and Enabled starts as false until a caller sets them.
 */
namespace Spitfire.Domain
{

	public class AppointmentImportSettings
	{
		#region Fields
		
		private string _sourcePath;
		private string _sourceType;
		private string _destinationPath;
		/// <summary>
		/// This is kept as free text, and nothing here checks its format.
		/// </summary>
		private string _timeOfDay;
		private string _fileTypes;
		private string _logFilePath;
		private bool _enabled;
		
		#endregion
		
		#region Properties
		
		public string SourcePath
		{
			get { return _sourcePath; }
			set { _sourcePath = value; }
		}

		public string SourceType
		{
			get { return _sourceType; }
			set { _sourceType = value; }
		}

		public string DestinationPath
		{
			get { return _destinationPath; }
			set { _destinationPath = value; }
		}
		
		public string TimeOfDay
		{
			get { return _timeOfDay; }
			set { _timeOfDay = value; }
		}

		public string FileTypes
		{
			get { return _fileTypes; }
			set { _fileTypes = value; }
		}

		public string LogFilePath
		{
			get { return _logFilePath; }
			set { _logFilePath = value; }
		}
		
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		
		#endregion
		
		#region Constructors & Destructors
		
		/// <summary>
		/// Leaves every field at its default value.
		/// </summary>
		public AppointmentImportSettings()
		{
			
		}
		
		#endregion
	}
}
