/*
 * Imports appointments from delimited files. Run scans the source folder for files with the
 * configured extension and passes each to ProcessFile. It then copies the file into a success or
 * failed subfolder of the destination with a timestamp prefix and deletes the original.
 * ProcessFile reads the file as ISO-8859-1, turns its table into appointment records and adds each
 * one through the appointment service. Both methods log to the configured log file.
 */
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;
using TrueClarity.Parser.Csv;
using Spitfire.Services.Assemblers;
using Spitfire.Components.AppointmentImport;

namespace Spitfire.Domain
{
    public class AppointmentCsvImporter
    {
        [Locator]
        protected IAppointmentService _appointmentService;
        [Locator]
        protected IAppointmentImportSettingsComponent _settings;

        public void Run()
        {
            var settings = _settings.Get();
            using (LogWriter logWriter = new LogWriter(settings.LogFilePath))
            {
                var directoryInfo = new DirectoryInfo(settings.SourcePath);
                logWriter.WriteEntry("Starting appointments import");
                logWriter.WriteEntry("=========================");
                if (directoryInfo.Exists)
                {
                    // With FileTypes "csv", the search pattern is "*.csv".
                    foreach (FileInfo csvFile in directoryInfo.GetFiles(string.Format("*.{0}",settings.FileTypes)))
                    {
                        logWriter.WriteEntry(string.Format("Start processing file {0}", csvFile.Name));
                        bool success = ProcessFile(csvFile, settings.SourceType);
                        logWriter.WriteEntry(string.Format("End processing file  {0}", csvFile.Name));
                        // Trailing backslashes are stripped from the destination before "success"
                        // or "failed" is appended.
                        string outputPath = Path.Combine(settings.DestinationPath.TrimEnd("\\".ToCharArray()),(success ? "success" : "failed"));
                        var outputDirectory = new DirectoryInfo(outputPath);
                        outputDirectory.CreateDirectoriesIfRequired();
                        // The copy is named [yyyyMMddHHmmss] followed by the original name, and an
                        // existing copy is overwritten. The source is then deleted, so a file is
                        // never picked up twice.
                        csvFile.CopyTo(string.Format("{0}\\[{1}]{2}", outputPath, DateTime.Now.ToString("yyyyMMddHHmmss"), csvFile.Name), true);
                        csvFile.Delete();
                    }
                }
                else
                {
                    // When the source folder is missing, only this entry is logged and no file is
                    // touched.
                    logWriter.WriteEntry(string.Format("File not found in {0}", settings.SourcePath));
                }
            }
        }

        /// <summary>
        /// Returns false only when an exception escapes reading, parsing or assembling the file.
        /// Errors on single rows are logged, and the file still counts as a success, as does a null
        /// assembler result.
        /// </summary>
        public bool ProcessFile(FileInfo csvFile, string sourceType)
        {
             
            using (var logWriter = new LogWriter(_settings.Get().LogFilePath))
            {
                try
                {
                    CsvReader csvReader;
                    using (csvReader = new CsvReader(csvFile.FullName, System.Text.Encoding.GetEncoding("ISO-8859-1")))
                    {
                       
                        // A null sourceType throws here and is caught below, so the file is
                        // reported as failed.
                        var addAppointmentDataList = AddAppointmentDataAssembler.GetAppointmentsFromDataTable(csvReader.GetTable(), sourceType.ToLower());
                        if (addAppointmentDataList != null)
                        {
                            // Counts records from 1 and advances for every record, whether added,
                            // skipped or failed.
                            int lineNumber = 1;
                            foreach (AddAppointmentData appointmentData in addAppointmentDataList)
                            {
                                try
                                {
                                    // Records without a PatientId never reach the service.
                                    if (!string.IsNullOrEmpty(appointmentData.PatientId))
                                    {
                                        _appointmentService.AddAppointment(appointmentData);
                                    }
                                    else
                                    {
                                        logWriter.WriteError(string.Format("Skipped line {0}, no ID field: Please correct this line if appropriate, and create a new CSV containing the fixed appointment.", lineNumber));
                                    }
                                }
                                catch (Exception lineException)
                                {
                                    logWriter.WriteError(string.Format("Error in processing line {0}", lineNumber));
                                    logWriter.WriteError(string.Format("Error message: {0}", lineException.Message));
                                }
                                lineNumber++;
                            }
                        } 
                    }
                }
                catch (Exception ex)
                {
                    logWriter.WriteError(string.Format("Error in processing file {0}", csvFile.Name));
                    logWriter.WriteError(string.Format("Error message: {0}. {1}", ex.Message, ex.StackTrace));
                    return false;
                }
            }

            return true;
        }
    }
}
