/*
 * Holds the demographic export settings. It is scheduled by an integer Interval, unlike the
 * TimeOfDay string of the ethnicity export.
 */
namespace Spitfire.Domain
{
    public class DemographicExportSettings
    {
        public string DestinationPath { get; set; }

        public string FileNameFormat { get; set; }

        public int Interval { get; set; }

        public bool Enabled { get; set; }

        public string LogFilePath { get; set; }
    }
}
