namespace Spitfire.Services.Implementations
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;

    using ExcelLibrary;

    using Spitfire.Services.Contracts;
    using Spitfire.Services.Data;
    using Spitfire.Sql;

    /// <summary>
    /// Imports resource rows from a CSV file into the database. Problems are recorded through
    /// detail messages rather than thrown.
    /// </summary>
    public class ResourceUploadService : ResourceAdminServiceBase, IResourceUploadService
    {
        /// <summary>
        /// Always false, so rows that fail validation are skipped and the valid rows are still
        /// imported.
        /// </summary>
        public bool AbortImportOnError
        {
            get { return false; }
        }

        /// <summary>
        /// Error is true only when nothing could be imported: the file failed to load, there were
        /// too few columns, or an exception was thrown. Per-row problems still give Error = false.
        /// </summary>
        public ResourcesAdminMessage UploadResources(string csvFilePath, 
                                                     bool updateExistingResources,
                                                     bool deleteCsv)
        {
            try
            {
                // With deleteCsv set, the file is deleted once it has been read, before any rows
                // are validated or stored.
                var data = LoadCsv(csvFilePath, deleteCsv);

                if (data == null)
                {
                    return new ResourcesAdminMessage
                    {
                        Error = true,
                        Message = "CSV File could not be loaded"
                    };
                }

                var extractedResources = ExtractResources(data);

                if (extractedResources == null)
                {
                    return new ResourcesAdminMessage
                    {
                        Error = true,
                        Message = "No resources have been imported - see errors below"
                    };
                }

                // Each resource is written separately with no transaction, so an exception part
                // way through leaves the earlier rows stored.
                ImportResources(extractedResources, updateExistingResources);

                if (HasErrors)
                {
                    return new ResourcesAdminMessage
                    {
                        Error = false,
                        Message = "The import has completed, but with errors - see below for details"
                    };
                }
                else
                {
                    return new ResourcesAdminMessage
                    {
                        Error = false,
                        Message = "The import has completed successfully"
                    };
                }
            }
            catch(Exception ex)
            {
                AddDetailMessage(ex);

                return new ResourcesAdminMessage
                {
                    Error = true,
                    Message = "An error has occured when importing the resources - see below for details"
                };
            }
        }

        /// <summary>
        /// A resource counts as existing when the same key, country and language combination is
        /// found. That costs one lookup per row and then one write.
        /// </summary>
        private void ImportResources(IList<AdminResource> extractedResources, bool updateExistingResources)
        {
            foreach (var resource in extractedResources)
            {
                var checkResource = GetResource(resource.ResourceKey, resource.Country, resource.Language);

                if (checkResource == null)
                {
                    // The same procedure is called for new resources and for overwriting existing
                    // ones.
                    InsertUpdateResource(resource);
                }
                else
                {
                    if (updateExistingResources)
                    {
                        AddDetailMessage(false,
                                         "The resource with key {0}, country {1}, language {2} had the value '{3}' and has been updated with value '{4}'",
                                         resource.ResourceKey,
                                         resource.Country,
                                         resource.Language,
                                         checkResource.ResourceValue,
                                         resource.ResourceValue);
                        InsertUpdateResource(resource);
                    }
                    else
                    {
                        AddDetailMessage(true,
                                         "Resource with key {0} for Country {1}, Language {2} already exists and has the value '{3}'.  It has not been updated to '{4}'",
                                         checkResource.ResourceKey,
                                         checkResource.Country,
                                         checkResource.Language,
                                         checkResource.ResourceValue,
                                         resource.ResourceValue);
                    }                   
                }
            }
        }

        private void InsertUpdateResource(AdminResource resource)
        {
            SqlManager mgr = new SqlManager();
            SqlProcedure procInsert = mgr.GetProcedure("resources_Insert");

            procInsert["@ResourceKey"] = resource.ResourceKey;
            procInsert["@ResourceValue"] = resource.ResourceValue;
            procInsert["@Country"] = resource.Country;
            procInsert["@Language"] = resource.Language;

            procInsert.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the first matching row or null. A DBNull in Country or Language makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private AdminResource GetResource(string resourceKey, int country, int language)
        {
            SqlManager mgr = new SqlManager();
            SqlProcedure procSelect = mgr.GetProcedure("resources_GetResource");

            procSelect["@ResourceKey"] = resourceKey;
            procSelect["@Country"] = country;
            procSelect["@Language"] = language;

            var dataTable = procSelect.ExecuteTable();

            if (dataTable.Rows.Count > 0)
            {
                AdminResource resource = new AdminResource
                {
                    Country = Convert.ToInt32(dataTable.Rows[0]["Country"]),
                    Language = Convert.ToInt32(dataTable.Rows[0]["Language"]),
                    ResourceKey = dataTable.Rows[0]["ResourceKey"].ToString(),
                    ResourceValue = dataTable.Rows[0]["ResourceValue"].ToString()
                };

                return resource;
            }

            return null;
        }

        /// <summary>
        /// Needs at least four columns, and any extra columns are ignored. An empty table returns
        /// an empty list, which the caller reports as success.
        /// </summary>
        private IList<AdminResource> ExtractResources(DataTable data)
        {
            if (data.Columns.Count < 4)
            {
                AddDetailMessage(true, "Only {0} columns were found, 4 are expected", data.Columns.Count);
                return null;
            }

            var resources = new List<AdminResource>();

            bool hasError = false;

            for (int i = 0; i < data.Rows.Count; i++)
            {
                AdminResource resource = ExtractResource(data,i);

                if (resource != null)
                {
                    resources.Add(resource);                       
                }
                else
                {
                    hasError = true;
                }
            }

            // Returns the valid rows unless some row failed and aborting on error is switched on.
            if(!hasError || !AbortImportOnError)
            {
                return resources;
            }
            else
            {
                if (AbortImportOnError)
                {
                    AddDetailMessage(false, "Due to previous errors, no resources have been imported");
                }
                return null;
            }
        }

        private AdminResource ExtractResource(DataTable data, int rowIndex)
        {
            var row = data.Rows[rowIndex];

            // Columns are read by position: key, value, country, language. Header names are never
            // checked.
            var resourceKey= row[0].ToString();
            var resourceValue = row[1].ToString();
            // The -1 only remains when parsing fails, and then the row is rejected.
            int intCountry=-1;
            int intLanguage=-1;

            // IsNullOrEmpty lets whitespace-only keys and values through as supplied.
            var isResourceKeySupplied = !string.IsNullOrEmpty(resourceKey);
            var isResourceValueSupplied = !string.IsNullOrEmpty(resourceValue);

            bool isCountrySupplied=false;
            bool isLanguageSupplied=false;

            // Country and language must parse as integers. For example, "44" gives 44, while "gb"
            // or "1.0" rejects the row.
            if (!string.IsNullOrEmpty(row[2].ToString()))
            {
                isCountrySupplied = Int32.TryParse(row[2].ToString(), out intCountry);
            }

            if (!string.IsNullOrEmpty(row[3].ToString()))
            {
                isLanguageSupplied = Int32.TryParse(row[3].ToString(), out intLanguage);
            }

            if (isResourceKeySupplied && isResourceValueSupplied && isCountrySupplied && isLanguageSupplied)
            {
                AdminResource resource = new AdminResource
                {
                    ResourceKey = resourceKey,
                    ResourceValue = resourceValue,
                    Country = intCountry,
                    Language = intLanguage
                };

                return resource;
            }

            AddDetailMessage(true, "Line number {4} does not contain a valid resource and has been ignored (ResourceKey = '{0}' ResourceValue = '{1}' Country = '{2}' Language = '{3}')",
                row[0].ToString(),
                row[1].ToString(),
                row[2].ToString(),
                row[3].ToString(),
                rowIndex+2);
            return null;
        }

        /// <summary>
        /// Returns null on any exception and when the file yields no tables. If reading throws, the
        /// file is not deleted.
        /// </summary>
        private DataTable LoadCsv(string csvFilePath, bool deleteCsv)
        {
            try
            {
                DataTable dataTable = null;
                DataSet dataSet = ExcelLibrary.DataSetHelper.CreateDataSet(csvFilePath);
                if (dataSet.Tables.Count > 0)
                {
                    dataTable = dataSet.Tables[0];
                    if (dataTable.Rows.Count > 0)
                    {
                        // The first row is always dropped as a header, even if it holds data.
                        dataTable.Rows.RemoveAt(0); //Remove header row
                    }
                }

                if (deleteCsv)
                {
                    // If this delete throws, the catch below returns null even though the data was
                    // read.
                    File.Delete(csvFilePath);
                }
                return dataTable;
            }
            catch(Exception ex)
            {
                AddDetailMessage(ex);
                return null;
            }

        }
    }
}
