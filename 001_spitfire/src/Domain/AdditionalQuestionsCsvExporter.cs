/*
 * Writes pending additional-question updates to a CSV file named from the current time and marks
 * each patient as exported, logging each step. Settings come from the exporter component and the
 * updates from the questions service, both injected through Locator fields. Each row is written
 * and flushed before its patient is marked exported.
 */
using System.IO;
using System.Linq;
using Spitfire.Components.AdditionalQuestionsExporter;
using Spitfire.Domain;
using Spitfire.Services.Contracts;
using Spitfire.Utilities;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Domain
{
    public class AdditionalQuestionsCsvExporter
    {
        [Locator]
        protected IAdditionalQuestionsExporterComponent _settings = null;

        [Locator]
        protected ICustomQuestionsService _additionalQuestionsService = null;

        public void Run()
        {
            var settings = _settings.Get();

            using (var logWriter = new LogWriter(settings.LogFilePath))
            {
                logWriter.WriteEntry("Starting additional questions export");
                logWriter.WriteEntry("=========================");

                // Two runs that format to the same name target the same file, and
                // StreamWriter(path) overwrites it rather than appending.
                var fileName = System.DateTime.Now.ToString(settings.FileNameFormat);

                // Trailing backslashes are trimmed so the join below has one separator, e.g.
                // "out\\" becomes "out" and the file path becomes "out\\" plus the file name.
                string destinationFolder = settings.DestinationPath.TrimEnd('\\');

                var directoryInfo = new DirectoryInfo(destinationFolder);

                directoryInfo.CreateDirectoriesIfRequired();

                var filePath = string.Format("{0}\\{1}", destinationFolder, fileName);

                var additionalQuestionsUpdates = _additionalQuestionsService.GetAdditionalQuestionsUpdates();

                // No file is created when there are no updates, so an empty run leaves the
                // destination folder without a new file.
                if (additionalQuestionsUpdates.Any())
                {
                    using (var stream = new StreamWriter(filePath))
                    {
                        foreach (var additionalQuestion in additionalQuestionsUpdates)
                        {
                            // Values are joined as they stand with commas; no quoting or escaping
                            // is applied.
                            stream.WriteLine(string.Join(",", additionalQuestion.Values));
                            // Flushing here gets the row to the file before the service records
                            // the patient as exported.
                            stream.Flush();

                            logWriter.WriteEntry(string.Format("Writing patient id {0}", additionalQuestion.PatientId));

                            logWriter.WriteEntry(string.Format("Successfully processed updates. Written file {0}", filePath));

                            // Patients are marked one at a time, so an exception partway leaves
                            // earlier patients marked with their rows written, while later ones
                            // stay pending.
                            _additionalQuestionsService.AdditionalQuestionsExported(additionalQuestion.PatientId);

                            logWriter.WriteEntry(string.Format("Set patient id {0} as exported", additionalQuestion.PatientId));
                        }
                    }
                }
                else
                {
                    logWriter.WriteEntry(string.Format("No new additional questions to be exported."));
                }


                logWriter.WriteEntry("Finished additional questions export");
                logWriter.WriteEntry("=========================");
            }
        }
    }
}
