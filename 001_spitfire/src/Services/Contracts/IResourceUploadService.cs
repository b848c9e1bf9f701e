/*
 * Uploads resources from a CSV file path, optionally updating existing ones and deleting the CSV,
 * and exposes status messages and an error flag.
 */
using System.Collections.Generic;

namespace Spitfire.Services.Contracts
{
    public interface IResourceUploadService
    {
        Data.ResourcesAdminMessage UploadResources(string csvFilePath, bool updateExistingResources, bool deleteCsv);
        IList<Data.ResourcesAdminMessage> StatusDetailMessages { get; }
        bool HasErrors { get; }
    }
}
