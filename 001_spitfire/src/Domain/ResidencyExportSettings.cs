namespace Spitfire.Domain
{
    /// <summary>
    /// Plain settings holder. TimeOfDay and FileNameFormat are kept as strings and are not parsed
    /// here.
    /// </summary>
    public class ResidencyExportSettings
    {
        public string DestinationPath { get; set; }
        public string FileNameFormat { get; set; }
        public string TimeOfDay { get; set; }
        public bool Enabled { get; set; }
        public string LogFilePath { get; set; }
    }
}
