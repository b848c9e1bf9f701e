/*
 * Integration tests that build the batch components through the located IDependencyInjector, run
 * them against the configured database and folders, and check the results with Data.Scalar queries
 * and by reading the files written. Each test keys its rows by a fresh NewId value, so rows left
 * from earlier runs never match its queries. The import tests write Latin-1 CSV lines and look for
 * them in BpOutPat. The export tests insert a pending row, run the exporter twice through
 * AssertExportedOnce, then read back the row's Exported flag. The resource tests build .xls sheets
 * with DataSetHelper for upload, and open the generated zip for download.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Hosting;
using ExcelLibrary;
using ICSharpCode.SharpZipLib.Zip;
using Spitfire.Components.AdditionalQuestionsExporter;
using Spitfire.Components.AppointmentImport;
using Spitfire.Components.ArrivalExport;
using Spitfire.Components.DemographicsExporter;
using Spitfire.Components.EthnicityExport;
using Spitfire.Components.ResidencyExport;
using Spitfire.Domain;
using Spitfire.Services.Implementations;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Xunit;

namespace Spitfire.Tests
{
    /// <summary>The batch jobs as Spitfire.Batch starts them: created through the injector, then run. Needs MONO_IOMAP=all.</summary>
    public class BatchJobTests
    {
        /// <summary>
        /// Every CSV the tests write uses this single-byte encoding.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>
        /// Uses the injector's Create rather than a constructor, so T is set up by whatever the
        /// located injector does to what it creates.
        /// </summary>
        private static T Create<T>()
        {
            return (T)ComponentLocator.Get<IDependencyInjector>().Create(typeof(T));
        }

        /// <summary>
        /// "B" plus the first ten hex digits of a new Guid, upper-cased, e.g. B3F2A9C01D7 (eleven
        /// characters), so each run's ids differ from earlier runs' in practice.
        /// </summary>
        private static string NewId()
        {
            return "B" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
        }

        /// <summary>
        /// Deletes the folder with its contents and recreates it empty; CreateDirectory alone would
        /// keep files from an earlier run and upset the file counts and line searches.
        /// </summary>
        private static void Reset(string folder)
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Directory.CreateDirectory(folder);
        }

        /// <summary>A line of the default PAS layout (59 columns).</summary>
        private static string DefaultLayoutLine(string patientId, string appointmentId)
        {
            // Unset cells stay null and string.Join writes them as empty, so the line is 59 cells
            // and 58 commas. Index 0 is empty; 1 patient id, 6 date of birth as yyyyMMdd, 13
            // postcode with its space, 14 appointment id, 15 appointment time, 16 clinic, 34 next
            // of kin.
            var cells = new string[59];
            cells[1] = patientId;
            cells[2] = "MR";
            cells[3] = "John";
            cells[5] = "Smith";
            cells[6] = "19700201";
            cells[7] = "1";
            cells[13] = "AB1 2CD";
            cells[14] = appointmentId;
            cells[15] = "2026-12-11 09:30:00";
            cells[16] = "CLINIC1";
            cells[34] = "Jane Smith";
            return string.Join(",", cells);
        }

        [Fact]
        public void ImportedFileLandsInBpOutPatAndMovesToSuccess()
        {
            // Source and destination folders are emptied and the log deleted (File.Delete does not
            // throw for a missing file), so every assertion sees only this run.
            var settings = ComponentLocator.Get<IAppointmentImportSettingsComponent>().Get();
            Reset(settings.SourcePath);
            Reset(settings.DestinationPath);
            File.Delete(settings.LogFilePath);
            var id = NewId();
            File.WriteAllLines(Path.Combine(settings.SourcePath, "appointments.csv"),
                new[] { DefaultLayoutLine(id, "A" + id), DefaultLayoutLine(string.Empty, "N" + id) }, Latin1);

            Create<AppointmentCsvImporter>().Run();

            // The postcode is stored with its space removed: "AB1 2CD" becomes "AB12CD".
            Assert.Equal("AB12CD", Data.Scalar("SELECT pcode FROM BpOutPat WHERE PatientID = @p0", id));
            // The text "2026-12-11 09:30:00" must come back as a DateTime, not a string.
            Assert.Equal(new DateTime(2026, 12, 11, 9, 30, 0), Data.Scalar("SELECT AppDateTime FROM BpOutPat WHERE PatientID = @p0", id));
            Assert.Equal("CLINIC1", Data.Scalar("SELECT Clinic FROM BpOutPat WHERE PatientID = @p0", id));
            Assert.Equal("Jane Smith", Data.Scalar("SELECT NextKinName FROM BpOutPat WHERE PatientID = @p0", id));
            // COUNT(*) comes back as a long, hence 0L; the skipped line must leave no row under
            // its appointment id.
            Assert.Equal(0L, Data.Scalar("SELECT COUNT(*) FROM BpOutPat WHERE AppointmentID = @p0", "N" + id));
            Assert.Empty(Directory.GetFiles(settings.SourcePath));
            // The pattern fixes only the end of the name, as the moved file is expected to gain a
            // prefix ending in "]".
            Assert.Single(Directory.GetFiles(Path.Combine(settings.DestinationPath, "success"), "*]appointments.csv"));
            Assert.Contains("Skipped line 2, no ID field", File.ReadAllText(settings.LogFilePath));
        }

        [Fact]
        public void LineWithAMalformedDateOfBirthFailsItsFile()
        {
            var id = NewId();
            var file = Path.Combine(Path.GetTempPath(), id + ".csv");
            // Only the date of birth is changed, from 19700201 to 1970-02; the commas in the
            // search keep it from matching elsewhere in the line.
            File.WriteAllText(file, DefaultLayoutLine(id, "A" + id).Replace(",19700201,", ",1970-02,") + "\n", Latin1);

            try
            {
                // The file sits in the temp folder, so only this ProcessFile call sees it;
                // "default" names the 59-column layout. The finally block deletes the file even
                // when the assertion fails.
                Assert.False(Create<AppointmentCsvImporter>().ProcessFile(new FileInfo(file), "default"));
            }
            finally
            {
                File.Delete(file);
            }

            // A file that fails must leave no row for its patient.
            Assert.Equal(0L, Data.Scalar("SELECT COUNT(*) FROM BpOutPat WHERE PatientID = @p0", id));
        }

        [Fact]
        public void StgRisLineKeepsItsPostcodeDateAndClinic()
        {
            var id = NewId();
            var file = Path.Combine(Path.GetTempPath(), id + ".csv");
            // The stgris layout has 13 cells: the patient id first, the postcode eleventh, the
            // appointment time and clinic last.
            File.WriteAllText(file, id + ",MRS,Ann,Jones,02/03/1980,F,,,B,2 Low Road,XY9 8ZW,2026-12-11 10:15:00,CLINIC1\n", Latin1);

            try
            {
                Assert.True(Create<AppointmentCsvImporter>().ProcessFile(new FileInfo(file), "stgris"));
            }
            finally
            {
                File.Delete(file);
            }

            // The postcode "XY9 8ZW" loses its space here as in the default layout.
            Assert.Equal("XY98ZW", Data.Scalar("SELECT pcode FROM BpOutPat WHERE PatientID = @p0", id));
            Assert.Equal(new DateTime(2026, 12, 11, 10, 15, 0), Data.Scalar("SELECT AppDateTime FROM BpOutPat WHERE PatientID = @p0", id));
            Assert.Equal("CLINIC1", Data.Scalar("SELECT Clinic FROM BpOutPat WHERE PatientID = @p0", id));
        }

        /// <summary>Runs the export: its file has the row; a second run writes it no more.</summary>
        private static void AssertExportedOnce(Action run, string folder, string patientId, string expected)
        {
            // The first run must write a line with both the patient id and the expected text. The
            // folder is then emptied, so that file cannot count for the second run, which must not
            // write the patient again; this holds only if the first run marked the row exported.
            Reset(folder);
            run();
            Assert.Contains(ExportedLines(folder), l => l.Contains(patientId) && l.Contains(expected));

            Reset(folder);
            run();
            Assert.DoesNotContain(ExportedLines(folder), l => l.Contains(patientId));
        }

        private static List<string> ExportedLines(string folder)
        {
            // Lines of all files are pooled, so the number of files and their order don't matter.
            return Directory.GetFiles(folder).SelectMany(f => File.ReadAllLines(f)).ToList();
        }

        [Fact]
        public void ArrivalIsExportedOnce()
        {
            var id = NewId();
            // Data.Scalar also runs statements with no result; @p0, @p1 take the following
            // arguments in order.
            Data.Scalar("INSERT INTO OutPatRec (PatientID, AppointmentID, TimeArrival) VALUES (@p0, @p1, NOW())", id, "A" + id);
            // The arrival export writes one arrival a run, the oldest: leave this test's the only one waiting.
            Data.Scalar("UPDATE OutPatRec SET Exported = 1 WHERE Exported = 0 AND PatientID <> @p0", id);

            AssertExportedOnce(() => Create<ArrivalCsvExporter>().Run(),
                ComponentLocator.Get<IArrivalExportSettingsComponent>().Get().DestinationPath, id, id + ",A" + id + ",");
            // Exported is read back as a bool and must be set after the export.
            Assert.True((bool)Data.Scalar("SELECT Exported FROM OutPatRec WHERE PatientID = @p0", id));
        }

        [Fact]
        public void DemographicChangeIsExportedOnce()
        {
            var id = NewId();
            Data.Scalar("INSERT INTO DemographicQuestionAnswer (PatientId, QuestionId, Title, FName1, SName, FieldChanged, FieldChangedFrom, FieldChangedTo, DateTime) " +
                        "VALUES (@p0, 1, 'Mr', 'John', 'Smith', 'Telephone', '01234 567890', '01234 999999', NOW())", id);

            AssertExportedOnce(() => Create<DemographicCsvExporter>().Run(),
                ComponentLocator.Get<IDemographicExporterComponent>().Get().DestinationPath, id, id + ",MR,John,,Smith,");
            Assert.True((bool)Data.Scalar("SELECT Exported FROM DemographicQuestionAnswer WHERE PatientId = @p0", id));
        }

        [Fact]
        public void DemographicChangeThatCouldNotBeWrittenIsNotMarkedExported()
        {
            var id = NewId();
            Data.Scalar("INSERT INTO DemographicQuestionAnswer (PatientId, QuestionId, Title, FName1, SName, FieldChanged, FieldChangedFrom, FieldChangedTo, DateTime) " +
                        "VALUES (@p0, 1, 'Mr', 'John', 'Smith', 'Telephone', '01234 567890', '01234 999999', NOW())", id);
            // The original path and format are kept so the finally block can restore them; the
            // test relies on changes to this settings object reaching the exporter created below.
            var settings = ComponentLocator.Get<IDemographicExporterComponent>().Get();
            var destination = settings.DestinationPath;
            var format = settings.FileNameFormat;
            // A full disk: every write to /dev/full fails.
            settings.DestinationPath = "/dev";
            // Quoted, the name is expected to come out as plain full, making the target /dev/full
            // as the comment above needs.
            settings.FileNameFormat = "'full'";
            try
            {
                // ThrowsAny also accepts subclasses of IOException; the failed write must
                // propagate out of Run rather than be swallowed.
                Assert.ThrowsAny<IOException>(() => Create<DemographicCsvExporter>().Run());
            }
            finally
            {
                settings.DestinationPath = destination;
                settings.FileNameFormat = format;
            }

            // The row must still be pending, since it was never written out.
            Assert.False((bool)Data.Scalar("SELECT Exported FROM DemographicQuestionAnswer WHERE PatientId = @p0", id));
        }

        [Fact]
        public void EthnicityUpdateIsExportedOnce()
        {
            var id = NewId();
            Data.Scalar("INSERT INTO EthnicityUpdate (PatientId, PatientName, Ethnicity, Date) VALUES (@p0, 'Ann Jones', 'B', NOW())", id);

            AssertExportedOnce(() => Create<EthnicityCsvExporter>().Run(),
                ComponentLocator.Get<IEthnicityExportSettingsComponent>().Get().DestinationPath, id, id + ",Ann Jones,B,");
            Assert.True((bool)Data.Scalar("SELECT Exported FROM EthnicityUpdate WHERE PatientId = @p0", id));
        }

        [Fact]
        public void ResidencyUpdateIsExportedOnce()
        {
            var id = NewId();
            Data.Scalar("INSERT INTO ResidencyUpdate (PatientId, PatientName, Date, IsUKResidentFor12Months) VALUES (@p0, 'Ann Jones', NOW(), 1)", id);

            AssertExportedOnce(() => Create<ResidencyCsvExporter>().Run(),
                ComponentLocator.Get<IResidencyExportSettingsComponent>().Get().DestinationPath, id, id + ",Ann Jones,True,NULL,");
            Assert.True((bool)Data.Scalar("SELECT Exported FROM ResidencyUpdate WHERE PatientId = @p0", id));
        }

        [Fact]
        public void AdditionalQuestionAnswerIsExportedOnce()
        {
            var id = NewId();
            Data.Scalar("INSERT INTO AdditionalQuestionResponse (PatientId, QuestionId, QuestionAnswerId, SName, QuestionAsked, ResponseGiven, DateTime) " +
                        "VALUES (@p0, 1, 1, 'Jones', 'Do you need an interpreter?', 'Yes', NOW())", id);

            AssertExportedOnce(() => Create<AdditionalQuestionsCsvExporter>().Run(),
                ComponentLocator.Get<IAdditionalQuestionsExporterComponent>().Get().DestinationPath, id, ",Do you need an interpreter?,Yes,Y,");
            Assert.True((bool)Data.Scalar("SELECT Exported FROM AdditionalQuestionResponse WHERE PatientId = @p0", id));
        }

        /// <summary>A translations spreadsheet: a header line, then key, value, country id, language id.</summary>
        private static string Spreadsheet(params string[][] rows)
        {
            // All four cells are strings, country and language ids included. The workbook gets a
            // random name in the temp folder, and the caller deletes it.
            var table = new DataTable();
            foreach (var column in new[] { "Resource Key", "Resource Value", "Country", "Language" })
            {
                table.Columns.Add(column);
            }
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xls");
            DataSetHelper.CreateWorkbook(file, dataSet);
            return file;
        }

        /// <summary>
        /// Gives whatever Data.Scalar returns for the one ResourceValue matching key, country and
        /// language.
        /// </summary>
        private static object Translation(string key, int country, int language)
        {
            return Data.Scalar("SELECT ResourceValue FROM Resources WHERE ResourceKey = @p0 AND Country = @p1 AND Language = @p2", key, country, language);
        }

        [Fact]
        public void UploadInsertsNewTranslationsAndReportsExistingOnesUnchanged()
        {
            // The "batch_" prefix plus a fresh id gives a key that no earlier run inserted.
            var existing = "batch_" + NewId();
            var added = "batch_" + NewId();
            Data.Scalar("INSERT INTO Resources (ResourceKey, ResourceValue, Country, Language) VALUES (@p0, 'Old', 1, 1)", existing);
            var file = Spreadsheet(new[] { existing, "New", "1", "1" }, new[] { added, "Newydd", "1", "2" });
            var upload = Create<ResourceUploadService>();

            // With the second argument false, existing keys are left alone; the next test passes
            // true and expects replacement.
            var result = upload.UploadResources(file, false, false);
            File.Delete(file);

            Assert.False(result.Error);
            // Leaving an existing key unchanged does not set result.Error; it shows up instead as
            // an error detail message naming the key.
            Assert.Contains(upload.StatusDetailMessages, m => m.Error && m.Message.Contains(existing) && m.Message.Contains("has not been updated"));
            Assert.Equal("Old", Translation(existing, 1, 1));
            Assert.Equal("Newydd", Translation(added, 1, 2));
        }

        [Fact]
        public void UploadToldToUpdateReplacesExistingTranslation()
        {
            var existing = "batch_" + NewId();
            Data.Scalar("INSERT INTO Resources (ResourceKey, ResourceValue, Country, Language) VALUES (@p0, 'Old', 1, 1)", existing);
            var upload = Create<ResourceUploadService>();

            var file = Spreadsheet(new[] { existing, "New", "1", "1" });

            upload.UploadResources(file, true, false);
            File.Delete(file);

            Assert.False(upload.HasErrors);
            Assert.Equal("New", Translation(existing, 1, 1));
        }

        [Fact]
        public void DownloadZipsOneWorkbookPerCountryAndLanguage()
        {
            var key = "batch_" + NewId();
            // Country 1 and language 2 is the pair the assertions below expect in the Welsh
            // workbook.
            Data.Scalar("INSERT INTO Resources (ResourceKey, ResourceValue, Country, Language) VALUES (@p0, 'Gwerth', 1, 2)", key);
            WebRequest.Begin();
            // As Spitfire.Batch does: the service maps its folder through the web site's root, here the current folder.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Environment.CurrentDirectory);
            // A context over a SimpleWorkerRequest with empty page and query and discarded output
            // gives Server.MapPath a current request; the finally block clears it so other tests
            // see none.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest(string.Empty, string.Empty, TextWriter.Null));
            try
            {
                // Where its folder can't be made, the download fails and says so.
                var folder = HttpContext.Current.Server.MapPath("/ResourceFiles");
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                // A plain file at the folder's path stops a directory of that name from being
                // created.
                File.WriteAllText(folder, string.Empty);
                Assert.True(Create<ResourceDownloadService>().CreateAllResourcesZip().Error);
                // Removing the blocking file lets the next download create the folder.
                File.Delete(folder);

                var download = Create<ResourceDownloadService>();
                Assert.Equal("Zip file has been generated successfully", download.CreateAllResourcesZip().Message);

                // GeneratedZipFileUrl is a virtual path, mapped back to disk to open the zip.
                using (var zip = new ZipFile(HttpContext.Current.Server.MapPath(download.GeneratedZipFileUrl)))
                {
                    // Names are sorted so the check does not depend on entry order in the zip.
                    Assert.Equal(new[] { "resources_United Kingdom_English.xls", "resources_United Kingdom_Welsh.xls" },
                        zip.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n));
                    // DataSetHelper.CreateDataSet reads from a path, so the Welsh entry is first
                    // copied to a temp file.
                    var welsh = Path.GetTempFileName();
                    using (var entry = zip.GetInputStream(zip.GetEntry("resources_United Kingdom_Welsh.xls")))
                    using (var copy = File.Create(welsh))
                    {
                        entry.CopyTo(copy);
                    }
                    var rows = DataSetHelper.CreateDataSet(welsh).Tables[0].Rows.Cast<DataRow>();
                    // In the sheet, column 0 holds the key and column 1 the value.
                    Assert.Contains(rows, r => (string)r[0] == key && (string)r[1] == "Gwerth");
                    File.Delete(welsh);
                }
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
