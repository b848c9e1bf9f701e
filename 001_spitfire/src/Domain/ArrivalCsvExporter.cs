/*
 * Exports one pending arrival update per run as a CSV line in a time-named file, logging each
 * step, then reports that update to the arrival service as exported. The settings and the service
 * must be supplied through the locator-marked fields before Run is called.
 */
using System;
using System.Linq;
using Spitfire.Components.ArrivalExport;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Services.Contracts;
using Spitfire.Utilities;
using System.IO;
using System.Web.UI.WebControls.WebParts;

namespace Spitfire.Domain
{
    public class ArrivalCsvExporter
    {
        [Locator]
        protected IArrivalExportSettingsComponent _settings;
        [Locator]
        protected IArrivalService _arrivalService;

        public ArrivalCsvExporter() { }

        public void Run()
        {
            var settings = _settings.Get();

            using (var logger = new LogWriter(settings.LogFilePath))
            {
                logger.WriteEntry("Starting arrival export");
                logger.WriteEntry("=========================");

                // The file name is the current local time formatted with FileNameFormat, so two
                // runs in the same formatted unit share a path and StreamWriter overwrites the
                // earlier file.
                var newFileName = DateTime.Now.ToString(settings.FileNameFormat);

                // Trailing backslashes are removed so the join below gives exactly one separator,
                // e.g. C:\out\ and a.csv give C:\out\a.csv.
                var destinationFolder = settings.DestinationPath.TrimEnd('\\');
                var directoryToBuild = new DirectoryInfo(destinationFolder);
                directoryToBuild.CreateDirectoriesIfRequired();

                var filePath = string.Format("{0}\\{1}", destinationFolder, newFileName);

                var updates = _arrivalService.GetArrivalUpdates();

                if (updates.Count() > 0)
                {
                    using (var fileWriter = new StreamWriter(filePath))
                    {
                        // Only the first update is written and marked as exported; the other
                        // updates are not touched in this run.
                        var updateToProcess = updates.FirstOrDefault();

                        fileWriter.WriteLine(string.Join(",", updateToProcess.Values));
                        fileWriter.Flush();

                        logger.WriteEntry(string.Format("Writing patient id {0}", updateToProcess.PatientId));
                        logger.WriteEntry(string.Format("Successfully processed updates. Written file {0}", filePath));

                        _arrivalService.ArrivalUpdateExported(updateToProcess.PatientId, updateToProcess.Id);
                        logger.WriteEntry(string.Format("Set patient id {0} as exported", updateToProcess.PatientId));
                    }
                }
                else
                {
                    logger.WriteEntry(string.Format("No new arrivals to be exported."));
                }

                logger.WriteEntry("Finished arrival export");
                logger.WriteEntry("=========================");
            }
        }
    }
}
