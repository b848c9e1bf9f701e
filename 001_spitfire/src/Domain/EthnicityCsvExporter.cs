/*
 * Exports pending ethnicity updates to a timestamped CSV file, then marks each update as exported.
 * Run reads the export settings from the located settings component and opens a log at the
 * configured path. It builds the destination file path, fetches the updates from the ethnicity
 * service and writes one comma-joined line per update. Finally it reports each patient id back to
 * the service as exported. Both fields are filled through the Locator attributes and must be set
 * before Run is called.
 */
namespace Spitfire.Domain
{
    using System;
    using System.IO;
    using System.Linq;

    using Spitfire.Components.EthnicityExport;
    using Spitfire.Services.Contracts;
    using Spitfire.Utilities;

    using TrueClarity.Extensibility.ComponentModel;

    public class EthnicityCsvExporter
    {
        /// <summary>
        /// Ethnicity export component.
        /// </summary>
        [Locator]
        protected IEthnicityExportSettingsComponent _settings;

        /// <summary>
        /// Ethnicity Service.
        /// </summary>
        [Locator]
        protected IEthnicityService _ethnicityService;

        public void Run()
        {
            var exportSettings = this._settings.Get();

            using (var log = new LogWriter(exportSettings.LogFilePath))
            {
                log.WriteEntry("Starting ethnicity export");
                log.WriteEntry("=========================");

                // The current local time is formatted with the configured format string, so that
                // format alone decides the file name, including any extension.
                var fileName = DateTime.Now.ToString(exportSettings.FileNameFormat);
                // Trailing backslashes are removed so the join below gives exactly one separator,
                // e.g. "C:\out\" becomes "C:\out\name.csv".
                var destinationPath = exportSettings.DestinationPath.TrimEnd('\\');
                var destinationDirectory = new DirectoryInfo(destinationPath);
                destinationDirectory.CreateDirectoriesIfRequired();
                var filePath = string.Format("{0}\\{1}", destinationPath, fileName);

                var ethnicityUpdates = this._ethnicityService.GetEthnicityUpdates();

                // When there are no updates, no file is created at all, and the marking loop below
                // has nothing to mark.
                if (ethnicityUpdates.Count() > 0)
                {
                    using (var stream = new StreamWriter(filePath))
                    {
                        foreach (var ethnicityUpdate in ethnicityUpdates)
                        {
                            // Each update becomes one line of its Values joined by commas, e.g.
                            // {"12","A"} is written as "12,A".
                            stream.WriteLine(string.Join(",", ethnicityUpdate.Values));
                            log.WriteEntry(string.Format("Writing patient id {0}", ethnicityUpdate.PatientId));
                        }
                    }

                    log.WriteEntry(string.Format("Successfully processed updates. Written file {0}", filePath));
                }
                else
                {
                    log.WriteEntry("No updates to process");
                }

                // Set processed as exported, regardless of whether they'd been exported in the past. This removes the possibility
                // of errorneous 'still waiting to export' reports on an ethnicity not processed.
                foreach (var ethnicityUpdate in ethnicityUpdates)
                {
                    // Marking happens only after the file has been written and closed.
                    this._ethnicityService.EthnicityUpdateExported(ethnicityUpdate.PatientId);
                    log.WriteEntry(string.Format("Set patient id {0} as exported", ethnicityUpdate.PatientId));
                }

                log.WriteEntry("Finished ethnicity export");
                log.WriteEntry("=========================");
            }
        }
    }
}
