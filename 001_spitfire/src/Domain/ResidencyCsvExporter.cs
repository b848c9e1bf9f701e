/*
 * Exports pending residency updates to a CSV file and logs each step. Run reads the settings,
 * opens the log, builds the output path from the destination folder and a file name formatted from
 * the current local time, and creates the folder when needed. It then fetches updates from the
 * residency service. If there are any, each row is written as one comma-joined line, and each
 * patient id is marked as exported only after the file has been written and closed. When there are
 * none, no file is written and only a log entry records it.
 */
using Spitfire.Components.ResidencyExport;
using Spitfire.Sql;
using Spitfire.Utilities;
using System;
using System.Data;
using System.IO;
using TrueClarity.Extensibility.ComponentModel;
using System.Linq;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;

namespace Spitfire.Domain
{
    public class ResidencyCsvExporter
    {
        /// <summary>
        /// Supplies the log path, file name format and destination folder, all read once at the
        /// start of Run.
        /// </summary>
        [Locator] protected IResidencyExportSettingsComponent _settings;
        [Locator] protected IResidencyService _residencyService;

        public void Run()
        {
            ResidencyExportSettings settings = _settings.Get();
            // The log stays open for the whole run, so the closing entries are written inside this
            // block.
            using (LogWriter log = new LogWriter(settings.LogFilePath))
            {
                log.WriteEntry("Starting residency export");
                log.WriteEntry("=========================");

                // Build a file name
                string fileName = DateTime.Now.ToString(settings.FileNameFormat);

                // Ensure there is no need for blackslash at the end of the provided destination path
                string destinationPath = settings.DestinationPath.TrimEnd('\\');

                // Ensure the directory exists
                DirectoryInfo dir = new DirectoryInfo(destinationPath);
                dir.CreateDirectoriesIfRequired();

                // Write the file
                string outputFilePath = string.Format("{0}\\{1}", destinationPath, fileName);

                var exportResults = _residencyService.GetUpdates();
                // The file is created only when at least one row exists, so an empty export leaves
                // no file behind.
                if(exportResults.Count() > 0)
                {
                    // This constructor overwrites any existing file at the same path.
                    using (StreamWriter sw = new StreamWriter(outputFilePath))
                    {
                        foreach (CsvExportRow resultRow in exportResults)
                        {
                            // represent NULLs with explicit string
                            var rowValuesRepresentingNulls = resultRow.Values.Select(v => string.IsNullOrEmpty(v) ? "NULL" : v);
                            var resultString = string.Join(",", rowValuesRepresentingNulls.ToArray());

                            sw.WriteLine(resultString);
                            log.WriteEntry(string.Format("Writing patient id {0}", resultRow.PatientId));
                        }
                        log.WriteEntry(string.Format("Successfully processed updates. Written file {0}", outputFilePath));
                    }

                    // Mark each exported update as exported
                    foreach (CsvExportRow resultRow in exportResults)
                    {
                        _residencyService.MarkUpdateAsExported(resultRow.PatientId);
                        log.WriteEntry(string.Format("Set patient id {0} as exported", resultRow.PatientId));
                    }
                }
                else
                {
                    log.WriteEntry(string.Format("No new arrivals to be exported."));
                }

            log.WriteEntry("Finished arrival export");
            log.WriteEntry("=========================");
            }
        }
    }
}
