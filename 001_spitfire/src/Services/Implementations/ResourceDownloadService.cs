/*
 * Exports the resources of every configured country and language from the database into one
 * spreadsheet per language, zips the spreadsheets, and publishes the zip's URL.
 * CreateAllResourcesZip drives the steps. It makes a uniquely named working folder, writes the
 * spreadsheets into it, zips them beside the folder, and deletes the folder. It then records the
 * URL and deletes zips whose name date is older than the new one's. Every later step reads the
 * folder kept in _csvDirectory, so the steps must run in that order.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using Spitfire.Components.Resources;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Sql;

using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;

#endregion

namespace Spitfire.Services.Implementations
{
    public class ResourceDownloadService : ResourceAdminServiceBase, IResourceDownloadService
    {
        #region Constants and Fields

        /// <summary>
        /// Working folder and zip names start with this prefix, followed by the current date in
        /// _dateFormat. GetDateFromFileName uses the lengths of both strings to find the date.
        /// </summary>
        private const string _filePrefix = "resourceFiles_";
        private const string _dateFormat = "dd_MM_yyyy";

        [Locator]
        protected IResourceLocalesComponent _resourceLocales;

        /// <summary>
        /// Set by CreateTempFolder and read by WriteResource, ZipUpCsvs and DeleteTemporaryFiles,
        /// so it stays null until CreateTempFolder runs.
        /// </summary>
        private DirectoryInfo _csvDirectory = null;

        private string _generatedZipFileUrl;

        #endregion

        #region Constructors and Destructors

        public ResourceDownloadService()
        {
            ComponentLocator.Get().Get<IDependencyInjector>().Decorate(this, GetType());
        }

        #endregion

        #region Properties

        /// <summary>
        /// Maps the UploadResources.ResourcesCsvFolder app setting through the current request's
        /// server, so it needs a live HttpContext.
        /// </summary>
        private string RootFolderPath
        {
            get
            {
                return HttpContext.Current.Server.MapPath(
                    ConfigurationManager.AppSettings["UploadResources.ResourcesCsvFolder"]);
            }
        }

        public string GeneratedZipFileUrl
        {
            get { return _generatedZipFileUrl; }
            private set { _generatedZipFileUrl = value; }
        }

        #endregion

        #region Public Methods

        public ResourcesAdminMessage CreateAllResourcesZip()
        {
            GeneratedZipFileUrl = string.Empty;

            try
            {
                // A false result means the folder couldn't be created and the error is already
                // recorded. Control then falls through to the failure message.
                if (CreateTempFolder())
                {
                    var csvFilePaths = CreateAllResourceCsvs();
                    var zipFileName = ZipUpCsvs(csvFilePaths);

                    // The working folder is removed before the zip is checked, so the spreadsheets
                    // are gone even when zipping failed.
                    DeleteTemporaryFiles();

                    // ZipUpCsvs returns a FileInfo even when writing failed, so the zip's
                    // existence decides between the success and failure messages.
                    if (zipFileName.Exists)
                    {
                        SetFileUrl(zipFileName);
                        CleanOldZipFiles(zipFileName);

                        // Errors recorded while writing single spreadsheets or zip entries still
                        // leave a usable zip. Error therefore stays false and only the wording
                        // changes.
                        if (HasErrors)
                            return new ResourcesAdminMessage
                                       {
                                           Error = false,
                                           Message = "Zip file has been generated, but with errors - see errors below"
                                       };

                        return new ResourcesAdminMessage
                                   {Error = false, Message = "Zip file has been generated successfully"};
                    }
                }
            }
            catch (Exception ex)
            {
                AddDetailMessage(ex);
            }

            return new ResourcesAdminMessage
                       {Error = true, Message = "Zip file could not be generated - see errors below"};
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deletes every zip in the same folder whose name date falls before the new zip's date.
        /// Zips from the same day, including those with a numeric suffix, are kept. Names that
        /// don't parse get DateTime.MaxValue and are kept as well. A file that can't be deleted is
        /// recorded, and the loop goes on.
        /// </summary>
        private void CleanOldZipFiles(FileInfo zipFileInfo)
        {
            try
            {
                var allZipFiles = zipFileInfo.Directory.GetFiles("*.zip");
                var createdDate = GetDateFromFileName(zipFileInfo.Name);

                foreach (var existingZipFile in allZipFiles)
                {
                        DateTime existingZipFileDate = GetDateFromFileName(existingZipFile.Name);

                    if (existingZipFileDate.Date.CompareTo(createdDate.Date) < 0)
                    {
                        try
                        {
                            File.Delete(existingZipFile.FullName);
                        }
                        catch (Exception innerEx)
                        {
                            AddDetailMessage(innerEx, "Cannot delete file {0}", existingZipFile.FullName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddDetailMessage(ex, "An exception occured when trying to delete old zip files");
            }
        }

        /// <summary>
        /// Reads the 10 characters after the 14-character prefix as a dd_MM_yyyy date, so a name
        /// must be longer than 24 characters. Shorter names, or text that doesn't parse, give
        /// DateTime.MaxValue. Only the prefix's length is used, not its text.
        /// </summary>
        private DateTime GetDateFromFileName(string zipFilePath)
        {
            if (zipFilePath.Length > _filePrefix.Length + _dateFormat.Length)
            {
                var dateString = zipFilePath.Substring(_filePrefix.Length, _dateFormat.Length);

                try
                {
                    return DateTime.ParseExact(dateString, _dateFormat, CultureInfo.CurrentCulture);
                }
                catch
                {
                    return DateTime.MaxValue;
                }
            }

            return DateTime.MaxValue;
        }

        /// <summary>
        /// Builds the URL from the configured setting rather than the mapped physical path.
        /// Trailing slashes are trimmed so exactly one slash joins it to the zip name.
        /// </summary>
        private void SetFileUrl(FileInfo zipFileInfo)
        {
            var filePath =
                ConfigurationManager.AppSettings["UploadResources.ResourcesCsvFolder"];

            GeneratedZipFileUrl = string.Format("{0}/{1}", filePath.TrimEnd(new[] {'/'}), zipFileInfo.Name);
        }

        private void DeleteTemporaryFiles()
        {
            // Directory.Exists queries the disk now, whereas a DirectoryInfo's Exists can hold an
            // earlier cached value.
            if (Directory.Exists(_csvDirectory.FullName))
            {
                try
                {
                    _csvDirectory.Delete(true);
                }
                catch (Exception innerEx)
                {
                    AddDetailMessage(innerEx, "Cannot deleted folder {0}", _csvDirectory.FullName);
                }
            }
        }

        /// <summary>
        /// Tries the prefixed name with today's date, then with -1, -2 and so on appended, until
        /// neither a folder nor a .zip of that name exists. It then creates that folder and keeps
        /// it in _csvDirectory. Checking for the zip too stops ZipUpCsvs, which names the zip after
        /// the folder, from reusing an existing zip's name. If any step throws, the error is
        /// recorded and the method returns false.
        /// </summary>
        private bool CreateTempFolder()
        {
            var generatedFolderName = Path.Combine("{0}", "{1}{2}");
            var trimmedRootFolderPath = RootFolderPath.Trim(new[] {'\\'});
            var generatedFolderNameWithoutNumber = string.Format(generatedFolderName, trimmedRootFolderPath, _filePrefix, DateTime.Now.ToString(_dateFormat));

            var generatedFolderNameWithNumber = generatedFolderNameWithoutNumber;

            try
            {
                var zipFile = new FileInfo(string.Format("{0}.zip", generatedFolderNameWithNumber));
                _csvDirectory = new DirectoryInfo(generatedFolderNameWithNumber);

                var index = 0;
                while (zipFile.Exists || _csvDirectory.Exists)
                {
                    index++;
                    generatedFolderNameWithNumber = string.Format("{0}-{1}", generatedFolderNameWithoutNumber, index);
                    _csvDirectory = new DirectoryInfo(generatedFolderNameWithNumber);
                    zipFile = new FileInfo(string.Format("{0}.zip", generatedFolderNameWithNumber));
                }

                _csvDirectory.Create();
                return true;
            }
            catch (Exception ex)
            {
                AddDetailMessage(ex, "Could not create temporary folder {0}", generatedFolderNameWithNumber);
                return false;
            }
        }

        /// <summary>
        /// Writes one spreadsheet per language from GetLanguages and returns the paths that were
        /// written. A language whose file fails is left out, so the list can be shorter than the
        /// language count, or empty.
        /// </summary>
        private List<string> CreateAllResourceCsvs()
        {
            var filePaths = new List<string>();

            foreach (var languageElement in GetLanguages())
            {
                var langResources = GetResources(languageElement.CountryID, languageElement.LanguageID);
                var filePath = WriteResource(languageElement.CountryName, languageElement.LanguageName, langResources);

                if (!string.IsNullOrEmpty(filePath))
                {
                    filePaths.Add(filePath);
                }
            }

            return filePaths;
        }

        /// <summary>
        /// Runs resources_GetAll for one country and language and copies each row's key and value
        /// as text. A database error isn't caught here and ends the whole export in
        /// CreateAllResourcesZip's catch.
        /// </summary>
        private List<AdminResource> GetResources(int countryId, int languageId)
        {
            var mgr = new SqlManager();
            var resourcesDataBaseProcedure = mgr.GetProcedure("resources_GetAll");

            resourcesDataBaseProcedure["@CountryId"] = countryId;
            resourcesDataBaseProcedure["@LanguageId"] = languageId;

            var resultset = resourcesDataBaseProcedure.ExecuteTable();

            var list = new List<AdminResource>();
            foreach (DataRow row in resultset.Rows)
            {
                var adminResource = new AdminResource
                                        {
                                            ResourceKey = row["ResourceKey"].ToString(),
                                            ResourceValue = row["ResourceValue"].ToString()
                                        };

                list.Add(adminResource);
            }

            return list;
        }

        /// <summary>
        /// Yields one entry for each configured language of each country. A country with no
        /// languages yields a single entry that uses the country's own LanguageId and its name as
        /// the language name. For example, a country with two languages gives two entries sharing
        /// its CountryId.
        /// </summary>
        private IEnumerable<AdminLanguage> GetLanguages()
        {
            var locales = _resourceLocales.Get();

            foreach (var country in locales.Countries)
            {
                if (country.Languages.Count() == 0)
                {
                    yield return
                        new AdminLanguage
                            {
                                CountryID = country.CountryId,
                                LanguageID = country.LanguageId,
                                CountryName = country.Name,
                                LanguageName = country.Name
                            };
                }
                else
                {
                    foreach (var language in country.Languages)
                    {
                        yield return
                            new AdminLanguage
                                {
                                    CountryID = country.CountryId,
                                    LanguageID = language.LanguageId,
                                    CountryName = country.Name,
                                    LanguageName = language.Name
                                };
                    }
                }
            }
        }

        /// <summary>
        /// Saves a two-column workbook with one row per resource, named after the country and the
        /// language. It returns the path, or records the error and returns null when the workbook
        /// can't be written.
        /// </summary>
        private string WriteResource(string countryName, string languageName, List<AdminResource> resources)
        {
            var fileName =
                Path.Combine(_csvDirectory.FullName,
                             string.Format("resources_{0}_{1}.xls", countryName, languageName));

            var ds = new DataSet();
            var dt = new DataTable();
            ds.Tables.Add(dt);
            dt.Columns.Add("Resource Key");
            dt.Columns.Add("Resource Value");

            foreach (var resource in resources)
            {
                DataRow newRow = dt.NewRow();
                newRow[0] = resource.ResourceKey;
                newRow[1] = resource.ResourceValue;
                dt.Rows.Add(newRow);
            }

            try
            {
                ExcelLibrary.DataSetHelper.CreateWorkbook(fileName, ds);
            }
            catch (Exception ex)
            {
                AddDetailMessage(ex, "Could not write file {0}", fileName);
                return null;
            }

            return fileName;
        }

        /// <summary>
        /// Creates the zip beside the working folder, named after the folder, and adds each file
        /// under its bare file name. Each entry is opened before its file is read, so a read
        /// failure is recorded and the loop moves on. If the zip can't be created, the error is
        /// recorded and a FileInfo for the path is still returned.
        /// </summary>
        private FileInfo ZipUpCsvs(List<string> csvFilePaths)
        {
            var zipFilePath = Path.Combine(_csvDirectory.Parent.FullName, string.Format("{0}.zip", _csvDirectory.Name));

            try
            {
                using (
                    var outputStream =
                        new ZipOutputStream(File.Create(zipFilePath)))
                {
                    foreach (var filePath in csvFilePaths)
                    {
                        var fileInfo = new FileInfo(filePath);

                        var newEntry = new ZipEntry(fileInfo.Name);
                        outputStream.PutNextEntry(newEntry);

                        try
                        {
                            using (var fs = File.OpenRead(fileInfo.FullName))
                            {
                                var data = new byte[fs.Length];
                                fs.Read(data, 0, data.Length);
                                outputStream.Write(data, 0, data.Length);
                            }
                        }
                        catch (Exception fsEx)
                        {
                            AddDetailMessage(fsEx, "Cannot add csv {0} to zip file {1}", filePath, zipFilePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddDetailMessage(ex, "Cannot write zip file {0}", zipFilePath);
            }

            return new FileInfo(zipFilePath);
        }

        #endregion
    }
}
