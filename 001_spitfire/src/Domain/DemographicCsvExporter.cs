/*
 * Exports pending demographic updates to a CSV file named from the current time and logs each step
 * to the configured log file. Settings come from the located exporter component and rows from the
 * demographic service; each row is written, flushed and then marked exported through the service
 * before the next one. A failure part way through leaves the earlier rows both in the file and
 * marked exported. When there are no rows, no file is created and only the log entries are
 * written.
 */
using System.IO;
using System.Linq;
using Spitfire.Components.DemographicsExporter;
using Spitfire.Services.Contracts;
using Spitfire.Utilities;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Domain
{
    public class DemographicCsvExporter
    {
        /// <summary>
        /// Both fields are filled by the component locator, not by a constructor, and Run uses them
        /// without null checks.
        /// </summary>
        [Locator]
        protected IDemographicExporterComponent _settings;

        [Locator]
        protected IDemographicService _demogService;

        public void Run()
        {
            DemographicExportSettings settings = _settings.Get();
            using (LogWriter writer = new LogWriter(settings.LogFilePath))
            {
                writer.WriteEntry("Starting demographics export");
                writer.WriteEntry("=========================");

                // The file name is the local time formatted with the configured pattern, so two
                // runs that format to the same text produce the same name, and the StreamWriter
                // below overwrites that file.
                string fileName = System.DateTime.Now.ToString(settings.FileNameFormat);
                // Trailing backslashes are trimmed so the join below adds exactly one separator,
                // e.g. "Export\\" becomes "Export" and then "Export\\name".
                string destination = settings.DestinationPath.TrimEnd('\\');

                DirectoryInfo destinationDirectory = new DirectoryInfo(destination);
                destinationDirectory.CreateDirectoriesIfRequired();

                string filePath = string.Format("{0}\\{1}", destination, fileName);

                var exportRows = _demogService.GetDemographicUpdates();
                // Checked first so that an empty export creates no empty file.
                if (exportRows.Any())
                {
                    using (StreamWriter stream = new StreamWriter(filePath))
                    {
                        foreach (var row in exportRows)
                        {
                            // Values are joined with bare commas and no quoting.
                            stream.WriteLine(string.Join(",", row.Values));
                            // Flushing after each row gets the line onto disk before that row is
                            // marked exported below.
                            stream.Flush();
                            writer.WriteEntry(string.Format("Writing patient id {0}, row id {1}", row.PatientId, row.Id));
                            writer.WriteEntry(string.Format("Successfully processed updates. Written file {0}", filePath));
                            _demogService.DemographicUpdateExported(row.Id);
                            writer.WriteEntry(string.Format("Set patient id {0} as exported, row id {1}", row.PatientId, row.Id));
                        }
                    }

                }
                else
                {
                    writer.WriteEntry(string.Format("No new demographics to be exported."));
                }

                writer.WriteEntry("Finished demographics export");
                writer.WriteEntry("=========================");
            }
        }
    }
}
